using System;
using System.Collections.Generic;
using System.Globalization;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;
using Intuit.Jalrato.Esd.Core.Portable.Xml;

namespace Intuit.Jalrato.Esd.Client.DataAccess.Portable
{
    /// <summary>
    /// The delivery packages of one application store, kept as their XML with the columns the
    /// client's queries select on.
    /// </summary>
    public class DeliveryPackageBaseDataAccessor : ApplicationStoreDataAccessor
    {
        public DeliveryPackageBaseDataAccessor(string directory)
            : base(directory)
        {
        }

        /// <summary>
        /// Stores a package under its unique id, for the registered delivery target it names; a
        /// package already stored gets the new data and is enabled again.
        /// </summary>
        /// <exception cref="ArgumentException">No registered delivery target matches.</exception>
        public void AddDeliveryPackage(DeliveryPackageData package)
        {
            ParamValidator.CheckIsNotNull(package, "package");
            DeliveryTargetData target = package.DeliveryTarget;
            object deliveryTargetId = mPersistenceHelper.ExecuteNonTransactedScalar(
                "SELECT Id FROM DeliveryTarget WHERE Domain = @p0 AND ParentName = @p1 AND Name = @p2 " +
                "AND Version = @p3 AND Unregistered = 0;",
                target.Domain, target.ParentName ?? "", target.Name, target.Version);
            if (deliveryTargetId == null)
                throw new ArgumentException("No registered delivery target for " + package.GetUniqueId(), "package");

            object[] values =
            {
                package.GetUniqueId(), deliveryTargetId, package.DeliveryPackageType.ToString(), package.Domain,
                package.InternalName, package.MajorVersion, package.MinorVersion,
                ToDateTime(package.ValidFromDateTime), ToDateTime(package.ValidToDateTime), XmlSerializer.ToXml(package)
            };
            int rows = mPersistenceHelper.ExecuteNonQuery(
                "UPDATE DeliveryPackage SET DeliveryTargetId = @p1, DeliveryPackageType = @p2, Domain = @p3, " +
                "InternalName = @p4, MajorVersion = @p5, MinorVersion = @p6, ValidFromDateTime = @p7, " +
                "ValidToDateTime = @p8, Xml = @p9, Enabled = 1 WHERE UniqueId = @p0;", values);
            if (rows == 0)
                mPersistenceHelper.ExecuteNonQuery(
                    "INSERT INTO DeliveryPackage (UniqueId, DeliveryTargetId, DeliveryPackageType, Domain, InternalName, " +
                    "MajorVersion, MinorVersion, ValidFromDateTime, ValidToDateTime, Xml) " +
                    "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9);", values);
        }

        /// <summary>
        /// The enabled packages of the given delivery targets, or of all when null.
        /// </summary>
        public DeliveryPackageData[] GetDeliveryPackages(DeliveryTargetData[] deliveryTargets)
        {
            List<object[]> rows = mPersistenceHelper.ExecuteNonTransactedReader(
                "SELECT dp.Xml, dt.Domain, dt.ParentName, dt.Name, dt.Version " +
                "FROM DeliveryPackage AS dp, DeliveryTarget AS dt " +
                "WHERE dp.DeliveryTargetId = dt.Id AND dp.Enabled = 1 ORDER BY dp.Id;");
            var packages = new List<DeliveryPackageData>();
            foreach (object[] row in rows)
            {
                if (deliveryTargets == null || Array.Exists(deliveryTargets, t => t.Domain == (string) row[1] &&
                        (t.ParentName ?? "") == (string) row[2] && t.Name == (string) row[3] && t.Version == (string) row[4]))
                    packages.Add((DeliveryPackageData) XmlSerializer.FromXml(new DeliveryPackageData(), (string) row[0]));
            }
            return packages.ToArray();
        }

        /// <summary>
        /// A package's ISO 8601 time ("yyyy-MM-ddTHH:mm:sszzz") as a DateTime, null for none.
        /// </summary>
        private static DateTime? ToDateTime(string value)
        {
            return value == null ? (DateTime?) null : DateTimeOffset.Parse(value, CultureInfo.InvariantCulture).UtcDateTime;
        }
    }
}
