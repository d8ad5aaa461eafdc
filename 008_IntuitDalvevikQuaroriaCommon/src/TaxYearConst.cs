using System.IO;

namespace Intuit.Dalvevik.Quaroria.Common
{
    /// <summary>
    /// Groups the year labels the product keys on, so they must move together at each new season.
    /// CyInt, Cy4Digit, Cy2Digit, Cy1Digit and CyTynn name one year; the Ly values are one less and
    /// the Ny values one more, e.g. 2018, "2018", "18", "8", "TY18" beside 2017 and 2019. The data
    /// folder paths read CyTynn and LyTynn, which are constants, so field order does not matter. On
    /// Windows CyAppDataDir becomes "\Intuit\TurboTax\TY18" and has a leading separator.
    /// FilingDueDate holds only the day that FilingDueDateFull and TaxSeasonEndDate also spell out.
    /// </summary>
    public static class TaxYearConst
    {
        /// <summary>
        /// The cy application data directory (\Intuit\TurboTax\TY18)
        /// </summary>
        public static readonly string CyAppDataDir = string.Concat(new string[] { Path.DirectorySeparatorChar.ToString(), "Intuit", Path.DirectorySeparatorChar.ToString(), "TurboTax", Path.DirectorySeparatorChar.ToString(), CyTynn });

        /// <summary>
        /// The ly application data directory (\Intuit\TurboTax\TY17)
        /// </summary>
        public static readonly string LyAppDataDir = string.Concat(new string[] { Path.DirectorySeparatorChar.ToString(), "Intuit", Path.DirectorySeparatorChar.ToString(), "TurboTax", Path.DirectorySeparatorChar.ToString(), LyTynn });

        /// <summary>
        /// The cy tynn
        /// </summary>
        public const string CyTynn = "TY18";
        /// <summary>
        /// The ly tynn
        /// </summary>
        public const string LyTynn = "TY17";

        /// <summary>
        /// The cy4 digit label
        /// </summary>
        public const string Cy4Digit = "2018";
        /// <summary>
        /// The cy2 digit label
        /// </summary>
        public const string Cy2Digit = "18";
        /// <summary>
        /// The cy1 digit label
        /// </summary>
        public const string Cy1Digit = "8";

        /// <summary>
        /// The ly4 digit label
        /// </summary>
        public const string Ly4Digit = "2017";
        /// <summary>
        /// The ly2 digit label
        /// </summary>
        public const string Ly2Digit = "17";
        /// <summary>
        /// The ly1 digit label
        /// </summary>
        public const string Ly1Digit = "7";

        /// <summary>
        /// The cy int 
        /// </summary>
        public const int CyInt = 2018;
        /// <summary>
        /// The ly int
        /// </summary>
        public const int LyInt = 2017;
        /// <summary>
        /// The ny int
        /// </summary>
        public const int NyInt = 2019;

        /// <summary>
        /// The ny4 digit
        /// </summary>
        public const string Ny4Digit = "2019";

        /// <summary>
        /// The filing due date
        /// </summary>
        public const string FilingDueDate = "17";

        /// <summary>
        /// the annual filing due date label
        /// </summary>
        public const string FilingDueDateFull = "April 17, 2019";

        /// <summary>
        /// The tax season end date label
        /// </summary>
        public const string TaxSeasonEndDate = "April 17";
    }
}
