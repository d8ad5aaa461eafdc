namespace Intuit.Dalvevik.Quaroria.Service.Filing
{
   /// <summary>
   /// Class written for JSON parsing
   /// </summary>
   public class TokenResult
   {
      /// <summary>
      /// Property names follow the JSON keys; Error is filled instead of Token when the request
      /// fails.
      /// </summary>
      public string CreditCard { get; set; }

      public string Token { get; set; }

      public string Error { get; set; }
   }
}
