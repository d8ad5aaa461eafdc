namespace Intuit.Jalrato.Esd.Client.Common.Utilities
{
    public static class ProgressUtilities
    {
        /// <summary>
        /// The whole percentage that part is of total, rounded down: 1 of 3 gives 33; 0 of a
        /// total of 0.
        /// </summary>
        public static int CalculatePercentage(long part, long total)
        {
            return total == 0 ? 0 : (int) (part * 100 / total);
        }
    }
}
