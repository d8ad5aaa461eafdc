namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Defines the ITaxReturnSync interface.
    /// </summary>
    public interface ITaxReturnSync
    {
        /// <summary>
        /// Lists the tax returns async.
        /// </summary>
        /// <returns>T:System.Threading.Tasks.Task`1.</returns>
        Task<IList<TaxReturnInfo>> ListTaxReturnsAsync();

        /// <summary>
        /// Opens the tax return async.
        /// </summary>
        /// <param name="taxReturnKey">The tax return key taken from TaxReturnInfo (ModelId:VersionId).</param>
        /// <returns>The created document.</returns>
        Task<TaxReturnDocument> OpenTaxReturnAsync(string taxReturnKey);

        /// <summary>
        /// Gets the tax return async.
        /// </summary>
        /// <param name="taxReturnKey">The tax return key taken from TaxReturnInfo (ModelId:VersionId).</param>
        /// <returns>The created document.</returns>
        Task<TaxReturnDocument> GetTaxReturnAsync(string taxReturnKey);

        /// <summary>
        /// Saves the tax return async.
        /// </summary>
        /// <param name="taxReturnDoc">The tax return document.</param>
        /// <returns><see cref="TaxReturnInfo"/> object.</returns>
        Task<TaxReturnInfo> SaveTaxReturnAsync(TaxReturnDocument taxReturnDoc);

        /// <summary>
        /// Saves the current tax return with cloud sync.
        /// </summary>
        /// <returns><see cref="TaxReturnInfo"/> object.</returns>
        Task<TaxReturnInfo> SaveCurrentTaxReturnAsync();

        /// <summary>
        /// Deletes the local and cloud tax return async.
        /// </summary>
        /// <param name="taxReturnInfo">The tax return key taken from TaxReturnInfo (ModelId:VersionId).</param>
        /// <returns><see cref="T:System.Threading.Tasks.Task`1" />true if successful otherwise false.</returns>
        Task<bool> DeleteTaxReturnAsync(TaxReturnInfo taxReturnInfo);

        /// <summary>
        /// Syncs the open tax return's local copy with the cloud copy. Updates local copy if cloud copy is a newer version. Does nothing if no newer cloud copy or no cloud copy.
        /// </summary>
        /// <param name="taxReturnProject">The tax return project.</param>
        /// <returns><see cref="T:System.Threading.Tasks.Task`1" />true if successful otherwise false.</returns>
        Task<bool> SyncWithCloudCopyAsync(TaxReturnProject taxReturnProject);

        /// <summary>
        /// Checks if a cloud backup exists for a current document.
        /// </summary>
        /// <param name="taxReturnProject">The tax return project.</param>
        /// <returns>true of cloud copy for the document exists; otherwise false.</returns>
        bool HasCloudCopy(TaxReturnProject taxReturnProject);

        /// <summary>
        /// Gets the ID for the cloud copy for the open document.
        /// </summary>
        /// <param name="taxReturnProject">The tax return project.</param>
        /// <returns>The cloud id or a null if not in the cloud or not a valid document.</returns>
        string GetCloudBackupID(TaxReturnProject taxReturnProject);

        /// <summary>
        /// Gets the ID for the local copy that is linked to the cloud copy
        /// </summary>
        /// <param name="taxReturnInfo">The tax return info</param>
        /// <returns>The linked local copy ID</returns>
        string GetLocalCopyID(TaxReturnInfo taxReturnInfo);

        /// <summary>
        /// Unlinks the cloud backup copy from the local copy.
        /// </summary>
        /// <param name="localTaxReturnFile">The local file to unlink.</param>
        void UnlinkCloudBackup(string localTaxReturnFile);

        /// <summary>
        /// Gets the date time of when the file was last backed up to the cloud.
        /// </summary>
        /// <param name="localTaxReturnFilePath">Filename of the return.</param>
        /// <returns>
        /// The date of locally stored copy.
        /// </returns>
        DateTime GetLastBackupDateTime(string localTaxReturnFilePath);
    }
}
