using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
using Intuit.Dalvevik.Quaroria.Service.Authentication;

namespace Intuit.Dalvevik.Quaroria.Service.CloudStore
{
    /// <summary>
    /// Says what to backup as backup: either as deafult user or as specified user.
    /// When <c>AsDifferentUser</c> signInUserID must never be null or empty.
    /// </summary>
    public enum BackupMode
    {
        /// <summary>
        /// When AsDifferentUser is used, a non-empty sign-in user ID is required.
        /// </summary>
        AsCurrentUser,
        AsDifferentUser
    }

    /// <summary>
    /// Backup is offered in two forms. The overload that takes a BackupMode runs without
    /// authentication, and the overload without arguments authenticates first.
    /// </summary>
    public interface ICloudStoreService
    {
		/// <summary>
		/// Checkes whether there is any tax return to restore from cloud.
		/// </summary>
		/// <returns>
		/// Returns <c>true</c> if restorable items were found.
		/// </returns>
		bool CanRestoreTaxReturn();

        /// <summary>
        /// Restores tax returns from cloud
        /// </summary>
        Task RestoreTaxReturnAsync();

        /// <summary>
        /// Checkes whether the current tax return can be backed up to cloud.
        /// </summary>
        /// <returns>
        /// Returns <c>true</c> if the tax return can be backed up. This means that the file exists.
        /// </returns>
        bool CanBackupTaxReturn();

        /// <summary>
        /// Backs up a tax return to cloud async without authentication
        /// </summary>
        /// <param name="backupMode">Inficated whether the backup is performed under default user ID or user-specific.</param>
        Task BackupTaxReturnAsync(BackupMode backupMode);

        /// <summary>
        /// Backs up a tax return to cloud async with authentication
        /// </summary>
        Task BackupTaxReturnAsync();

        /// <summary>
        /// Removes the history of cloud backups for a given tax return
        /// </summary>
        void UnlinkCloudBackup(string localTaxReturnFile);

        /// <summary>
        /// Determines whether backup to cloud is enabled for current customer profile
        /// </summary>
        /// <returns><c>true</c> if backup is enabled for current customer profile otherwise <c>false</c>.</returns>
        bool IsBackupToCloudEnabled();

		/// <summary>
		/// Gets the last datetime when last backup of the current tax return file took place
		/// </summary>
		/// <param name="localTaxReturnFilePath"></param>
		/// <returns></returns>
		DateTime GetLastBackupDateTime(string localTaxReturnFilePath);

        /// <summary>
        /// Loads the list of tax returns stored in the cloud. It runs asynchronously, like the
        /// restore and backup operations.
        /// </summary>
        Task<ICollection<TaxReturnInfo>> LoadTaxReturnsListAsync();
    }
}
