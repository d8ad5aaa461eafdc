using System;
using System.IO;

namespace Intuit.Jalrato.Esd.Client.DataAccess.Specific.Exceptions
{
    /// <summary>
    /// Thrown when an accessor is used on a folder whose store has not been installed
    /// (PersistenceManager.InstallOrUpgradePersistentStore).
    /// </summary>
    [Serializable]
    public class PersistentStoreNotFoundException : FileNotFoundException
    {
        public PersistentStoreNotFoundException(string file)
            : base("The persistent store has not been installed: " + file, file)
        {
        }
    }
}
