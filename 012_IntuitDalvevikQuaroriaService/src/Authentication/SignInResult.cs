/*
 * Sign-in outcome: a success flag and an error message, both settable after construction.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Authentication
{
	public class SignInResult
	{
		public SignInResult()
		{}

		public bool Success { get; set; }
		public string ErrorMessage { get; set; }
	}
}
