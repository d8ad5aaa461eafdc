using System;

namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
	/// <summary>
	/// Specifies the exception that is thrown on a calculation shutdown.
	/// </summary>
	public class CalcShutdownException : Exception
	{
		/// <summary>
		/// Initialize a new instance of the CalcShutdownException class.
		/// </summary>
		/// <param name="message">
		/// A message that describes the error.
		/// </param>
		public CalcShutdownException(string message) : base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the CalcShutdownException class using the specified error message
		/// and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">
		/// The error message that explains the reason for the exception.
		/// </param>
		/// <param name="innerException">
		/// The exception that is the cause of the current exception, or a null reference if no inner exception is specified.
		/// </param>
		public CalcShutdownException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
