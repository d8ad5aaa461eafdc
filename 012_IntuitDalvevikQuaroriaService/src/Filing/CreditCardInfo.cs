/*
 * Pairs a credit card string with a token string; nothing here validates either.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Filing
{
   public class CreditCardInfo
   {
      public string CreditCard
      {
         get;
         set;
      }

      public string Token
      {
         get;
         set;
      }
   }
}
