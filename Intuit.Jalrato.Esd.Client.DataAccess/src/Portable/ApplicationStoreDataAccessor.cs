/*
 * Holds a data folder and a helper bound to the application store file in that folder. Subclasses
 * use it to read or write one named column of the Application row whose ApplicationId matches.
 * Each call opens and closes its own connection.
 */
using System;
using System.Collections.Generic;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Client.DataAccess.Common;

namespace Intuit.Jalrato.Esd.Client.DataAccess.Portable
{
    /// <summary>
    /// An accessor of the application store in a data folder (ApplicationPersistenceManager).
    /// </summary>
    public abstract class ApplicationStoreDataAccessor
    {
        protected string mDirectory;
        protected PersistenceHelper mPersistenceHelper;

        protected ApplicationStoreDataAccessor(string directory)
        {
            mDirectory = directory;
            // Only a connection string is built here; a folder without an installed store fails on
            // the first query with PersistentStoreNotFoundException.
            mPersistenceHelper = new PersistenceHelper(ApplicationPersistenceManager.Instance.GetPersistentStoreFile(directory));
        }

        /// <summary>
        /// A column of the application's row.
        /// </summary>
        /// <exception cref="ArgumentException">The application is not in the store.</exception>
        protected object GetApplicationValue(string applicationId, string column)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            // The column name goes into the SQL text as given, so it must name a real Application
            // column; only the id is bound, as @p0.
            List<object[]> rows = mPersistenceHelper.ExecuteNonTransactedReader("SELECT " + column + " FROM Application WHERE ApplicationId = @p0;", applicationId);
            // A missing row throws, while a row whose column is NULL returns null.
            if (rows.Count == 0)
                throw new ArgumentException("The application is not registered: " + applicationId, "applicationId");
            return rows[0][0];
        }

        protected void SetApplicationValue(string applicationId, string column, object value)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            // An id with no row updates nothing and raises no error, unlike the read.
            mPersistenceHelper.ExecuteNonQuery("UPDATE Application SET " + column + " = @p1 WHERE ApplicationId = @p0;", applicationId, value);
        }
    }
}
