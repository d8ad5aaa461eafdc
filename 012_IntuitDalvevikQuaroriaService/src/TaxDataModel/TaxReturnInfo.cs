using System;

namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    /// <summary>
    /// This holds metadata only. All strings start null and LastModifiedDate starts at
    /// DateTime.MinValue until set.
    /// </summary>
    public class TaxReturnInfo
    {

        /// <summary>
        /// Gets/Sets the Key
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Gets/sets the Tax return name
        /// </summary>
        public string Name { get; set; }
       
        /// <summary>
        /// Gets/sets the Taxyear
        /// </summary>
        public string TaxYear { get; set; }
        
        /// <summary>
        /// Gets/Sets the Version
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Gets/sets the Format
        /// </summary>
        public TaxDocumentFormat Format { get; set; }

        /// <summary>
        /// Gets/Sets the last modified date
        /// </summary>
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets/Sets the application id which generates corresponding tax return file
        /// </summary>
        public ApplicationID ApplicationID { get; set; }

        /// <summary>
        /// Gets/Sets the device id on which the return is generated
        /// </summary>
        public string DeviceID { get; set; }
       
        /// <summary>
        /// Gets/Sets the device name on which the return is generated
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// Gets/Sets the FormsetID
        /// </summary>
        public string FormsetID { get; set; }

    }
}
