namespace Intuit.Dalvevik.Quaroria.Service.Authentication
{
    using System;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using Intuit.Dalvevik.Quaroria.Persistence;

    /// <summary>
    /// The password of the open tax container. A password protects a container through its
    /// SecurityData: a random salt (Pad) and the password's check value (HashedPassword), both from
    /// PBKDF2, which also gives the documents' AES key and IV. A container without a password is
    /// encrypted with the key of the empty password and a fixed salt.
    /// </summary>
    public class TaxContainerAuthenticationManager
    {
        /// <summary>The lowest security data version read; a return that has it is asked to upgrade its password.</summary>
        public const string MIN_SUPPORTED_VERSION = "1.0";

        /// <summary>The security data version written by this manager.</summary>
        public const string CURRENT_VERSION = "2.0";

        private const int Iterations = 10000;
        private static readonly byte[] UnprotectedSalt = Encoding.UTF8.GetBytes("Quaroria.TaxContainer");
        private static readonly TaxContainerAuthenticationManager instance = new TaxContainerAuthenticationManager();

        public static TaxContainerAuthenticationManager Instance
        {
            get { return instance; }
        }

        /// <summary>The security data of the open container; null when it has no password.</summary>
        public SecurityData SecurityData { get; set; }

        /// <summary>The password that the user gave for the container (to open or to protect it).</summary>
        public string Password { get; set; }

        public void ResetTaxContainerAuthenticationProperties()
        {
            this.SecurityData = null;
            this.Password = null;
        }

        /// <summary>
        /// Security data that protects a container with the password.
        /// </summary>
        public static SecurityData CreateSecurityData(string password)
        {
            byte[] salt = new byte[16];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }

            SecurityData data = new SecurityData { Version = CURRENT_VERSION, Type = "PBKDF2", Pad = Convert.ToBase64String(salt) };
            data.HashedPassword = Convert.ToBase64String(Derive(password, salt).Take(16).ToArray());
            return data;
        }

        /// <summary>
        /// Sets the container's document key and IV: from the password for protected containers,
        /// or the key for unprotected ones. Returns false when the password does not match.
        /// </summary>
        public bool SetDocumentKey(ZipContainer container, SecurityData data, string password)
        {
            byte[] derived = data == null ? Derive(string.Empty, UnprotectedSalt) : Derive(password ?? string.Empty, Convert.FromBase64String(data.Pad));
            if (data != null && Convert.ToBase64String(derived.Take(16).ToArray()) != data.HashedPassword)
            {
                return false;
            }

            container.AesEncryptionKeyDocument = derived.Skip(16).Take(16).ToArray();
            container.AesEncryptionIVDocument = derived.Skip(32).Take(16).ToArray();
            return true;
        }

        private static byte[] Derive(string password, byte[] salt)
        {
            using (Rfc2898DeriveBytes pbkdf2 = new Rfc2898DeriveBytes(password, salt, Iterations))
            {
                return pbkdf2.GetBytes(48);
            }
        }
    }
}
