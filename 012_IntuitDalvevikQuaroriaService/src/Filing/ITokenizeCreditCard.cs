using System.Security;

namespace Intuit.Dalvevik.Quaroria.Service.Filing
{
    /// <summary>
    /// Interface to setup, validate, tokenize, and clean up credit card data.
    /// </summary>
    public interface ITokenizeCreditCard
    {
        /// <summary>
        /// The card number is passed as a SecureString rather than a plain string.
        /// </summary>
        TokenResult TokenizeCard(SecureString creditCardNumber);
        /// <summary>
        /// Tells apart a value that is already a token from a raw card number.
        /// </summary>
        bool IsToken(SecureString number);
    }
}
