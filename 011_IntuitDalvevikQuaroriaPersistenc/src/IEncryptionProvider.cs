namespace Intuit.Dalvevik.Quaroria.Persistence
{
    /// <summary>
    /// Key and IV come from the implementing class's constructor, not from these calls, so one
    /// instance encrypts and decrypts with one fixed pair.
    /// </summary>
    public interface IEncryptionProvider
    {
        /// <summary>
        /// Encrypt the byte array passed, using the key and initialization vector passed in the constructor
        /// </summary>
        /// <param name="byteArry">The byte array to encrypt</param>
        /// <returns>The encrypted byte array</returns>
        byte[] Encrypt(byte[] byteArry);

        /// <summary>
        /// Decrypt the byte array passed, using the key and initialization vector passed in the constructor
        /// </summary>
        /// <param name="byteArry">The byte array to decrypt</param>
        /// <returns>The decrypted byte array</returns>
        byte[] Decrypt(byte[] byteArry);
    }
}
