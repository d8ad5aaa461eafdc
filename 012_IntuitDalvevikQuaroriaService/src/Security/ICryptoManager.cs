namespace Intuit.Dalvevik.Quaroria.Service.Security
{
    /// <summary>
    /// A Service object to access cryptographically secure pseudo-random number and crypto functions.
    /// <example>
    /// //Encrypt a given set of bytes (by XOR-ing with the bytes from the crypto library)
    /// ICryptoManager cryptoManager       = 
    ///    ProcessContext.Get(ProcessIdConstants.Intercom).Container.Resolve &lt;ICryptoManager&gt;();
    ///  byte[] inputBytes                  = GetInputBytes();
    ///  byte[] salt                        = CalculateSaltSomeHow();
    ///  byte[] encrypted                   = 
    ///     cryptoManager.GetCryptoBytes(inputBytes, salt, inputBytes.Length, 10000); //Generate pseudo-random byte arrays using the singleton crypto context in the sandbox.
    /// </example>
    /// </summary>
    public interface ICryptoManager
    {
        /// <summary>
        /// Generates a byte array which is encrypted using the singleton RNG Crypto Class.
        /// </summary>
        /// <param name="input">A sequence of bytes to be used as a seed value for encryption.</param>
        /// <param name="salt">A sequence of bytes to be used as a salt value for encryption.</param>
        /// <param name="outputLenght">Expected output length.</param>
        /// <param name="iteration">Number of times to scramble the cryptographic seed.</param>
        /// <returns>The randomly generated output buffer.</returns>
        byte[] GetCryptoBytes(byte[] input, byte[] salt, int outputLenght, int iteration);
    }
}
