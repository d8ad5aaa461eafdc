namespace Intuit.Dalvevik.Quaroria.Common
{
    /// <summary>
    /// Class CommonConst.
    /// </summary>
    public static class CommonConst
    {
        /// <summary>
        /// The tt win_ app_ guid const
        /// </summary>
        public const string TTWin_App_GuidConst = "2DC773A7-2504-4942-8178-C325E10BC6DB";

        #region DNSQuery constants
        /// <summary>
        /// The intuit root domain
        /// </summary>
        public const string IntuitRootDomain = "www.intuit.example";

        /// <summary>
        /// The DNS query event domain
        /// </summary>
        public const string DNSQueryEventDomain = "DNSQuery.Domain";

        /// <summary>
        /// The DNS query event return value
        /// </summary>
        public const string DNSQueryEventReturnValue = "DNSQuery.ErrorCode";

        /// <summary>
        /// The DNS query event
        /// </summary>
        public const string DNSQueryEvent = "DNSQueryEvent";
        #endregion

        #region Unique system ID constants
        /// <summary>
        /// The unique ID generation event
        /// </summary>
        public const string UniqueIDGenerationEvent = "UniqueIDGenerationEvent";

        /// <summary>
        /// The unique system ID
        /// </summary>
        public const string UniqueSystemID = "USID.UniqueSystemID";

        /// <summary>
        /// The USID error code
        /// </summary>
        public const string USIDErrorCode = "USID.ErrorCode";

        /// <summary>
        /// The USID biosuu id error
        /// </summary>
        public const string USIDBiosUUIDError = "USID.BiosUUIDError";

        /// <summary>
        /// The USID HDD serial error
        /// </summary>
        public const string USIDHDDSerialError = "USID.HDDSerialError";

        /// <summary>
        /// The USID hashing error
        /// </summary>
        public const string USIDHashingError = "USID.HashingError";

        /// <summary>
        /// The USID unknown error
        /// </summary>
        public const string USIDUnknownError = "USID.UnknownError";
        #endregion
    }
}
