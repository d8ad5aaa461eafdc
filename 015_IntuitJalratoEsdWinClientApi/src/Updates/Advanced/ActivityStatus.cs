namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
    /// <summary>
    ///   Specifies the outcome of an activity.
    /// </summary>
    public enum ActivityStatus
    {
        /// <summary>
        /// No member has the value 1. The numbers are explicit, so the gap stays as it is.
        /// </summary>
        Successful = 0,
        UserCanceled = 2,
        DeclinedLicenseAgreement = 3
    }
}
