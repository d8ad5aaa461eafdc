/*
 * Two public string constants, named for the manifest's AES IV and key.
 */
namespace Intuit.Dalvevik.Quaroria.Persistence
{
    public class AESEncryptionConstants
    {
        public const string Manifest_IV = "IV_PLACEHOLDER__";
        public const string Manifest_Key = "KEY_PLACEHOLDER_";
    }
}
