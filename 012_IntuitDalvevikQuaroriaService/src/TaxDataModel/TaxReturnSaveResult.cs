namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    /// <summary>Defines the TaxReturnSaveResult enum.</summary>
    public enum TaxReturnSaveResult
    {
        /// <summary>Specifies the Success.</summary>
        Success,

        /// <summary>Specifies the Error.</summary>
        Error,

        /// <summary>Specifies the VersionConflict.</summary>
        VersionConflict
    }
}
