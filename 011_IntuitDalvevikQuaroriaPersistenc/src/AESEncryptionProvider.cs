/*
 * Encrypts and decrypts whole byte arrays in one shot with AES in CBC mode and PKCS7 padding,
 * implementing IEncryptionProvider. The constructor fixes the IV and key on one
 * AesCryptoServiceProvider held for the object's lifetime. Each Encrypt or Decrypt call creates
 * and disposes its own transform from that provider, so no cipher state carries over between
 * calls.
 */
using System;
using System.Security.Cryptography;

namespace Intuit.Dalvevik.Quaroria.Persistence
{
    public class AESEncryptionProvider : IEncryptionProvider
    {
        private AesCryptoServiceProvider _aes;

        public AESEncryptionProvider(byte[] aesIV, byte[] aesKey)
        {
            _aes = new AesCryptoServiceProvider();
            // BlockSize 128 means the IV must be 16 bytes. The IV and Key setters throw
            // CryptographicException for lengths AES rejects, and assigning Key resets KeySize to
            // that key's length.
            _aes.BlockSize = 128;
            _aes.KeySize = 128;
            _aes.Mode = CipherMode.CBC;
            _aes.Padding = PaddingMode.PKCS7;

            _aes.IV = aesIV;
            _aes.Key = aesKey;
        }

      /// <summary>
      /// Encrypts the given byte array with the configured AES key and IV.
      /// </summary>
      /// <param name="byteArry">input ByteArry</param>
      /// <returns>byte[] containing Transformed ByteArry</returns> 
    public byte[] Encrypt(byte[] byteArry)
        {
            Map.Logger.Instance().Info("FileIO.AESEncryptionProvider.Encrypt.Start");
            byte[] encrypted = null;
            using (ICryptoTransform encryptor = _aes.CreateEncryptor())
            {
                Map.Logger.Instance().Info("FileIO.AESEncryptionProvider.Encrypt.TransformingByteArray");
                // PKCS7 always appends 1 to 16 padding bytes, so the output is the input rounded
                // up to the next multiple of 16: 20 bytes give 32, and 32 give 48. A null array
                // throws NullReferenceException here, and it is not wrapped.
                encrypted = encryptor.TransformFinalBlock(byteArry, 0, byteArry.Length);
            }
           
            Map.Logger.Instance().Info("FileIO.AESEncryptionProvider.Encrypt.End");
            return encrypted;

        }

      /// <summary>
      /// Decrypts the given byte array with the configured AES key and IV.
      /// </summary>
      /// <param name="byteArry">input ByteArry</param>
      /// <returns>byte[] containing Transformed ByteArry</returns> 
        public byte[] Decrypt(byte[] byteArry)
        {
            Map.Logger.Instance().Info("FileIO.AESEncryptionProvider.Decrypt.Start");
            byte[] decrypted = null;
            using (ICryptoTransform decryptor = _aes.CreateDecryptor())
            {
                try
                {
                    Map.Logger.Instance().Info("FileIO.AESEncryptionProvider.Decrypt.TransformingByteArray");
                    // A wrong key usually surfaces as a padding error, and input whose length is
                    // not a multiple of 16 also throws. Because this sits inside the try, every
                    // failure, including null input, is logged and rethrown as
                    // EncryptionProviderException with the original as the inner exception.
                    decrypted = decryptor.TransformFinalBlock(byteArry, 0, byteArry.Length);
                }
                catch (Exception ex)
                {
                    Map.Logger.Instance().Info(string.Format("FileIO.AESEncryptionProvider.Decrypt.Exception - {0}", ex.Message));
                    throw new EncryptionProviderException("Issue in Decrypting.", ex);
                }

            }
           
            Map.Logger.Instance().Info("FileIO.AESEncryptionProvider.Decrypt.End");
            return decrypted;
        }
    }
}
