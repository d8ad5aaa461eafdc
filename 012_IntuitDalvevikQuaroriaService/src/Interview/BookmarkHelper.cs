namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    /// <summary>
    /// This class performs routines potentially shared between providers and web client.
    /// </summary>
    public class BookmarkHelper
    {
        /// <summary>
        /// Helper function to compute the hash code.
        /// </summary>
        /// <param name="useForHash">string used to compute hash code</param>
        /// <returns>computed hash code</returns>
        public static int GetHashFromString(string useForHash)
        {
            // Only the first and last characters and the length feed the hash, so "ABC" and "AXC"
            // collide; with the multiplier 89, "AB" gives 89*(65+2)+66+2 = 6031.
            int hashCode = 0;

            // An empty string yields 0; a null string throws here, so callers must pass a non-null
            // value.
            int len = useForHash.Length;
            if (len > 0)
            {
                char first = useForHash[0];
                char last = useForHash[len - 1];
                int temp = first + len;

                hashCode = (myMultiplier * temp) + last + len;
            }

            return hashCode;
        }

        /// <summary>
        /// Coeficient of the hash algorithm.
        /// </summary>
        private static readonly int myMultiplier = 89;

    }
}
