using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Intuit.Jalrato.Esd.Client.Common;

namespace Intuit.Jalrato.Esd.WinClient.Api {
    /// <summary>
    /// This class provides the technical details of exceptions.
    /// </summary>
    [Serializable]
    public class GeneralException : BaseException
	{
		#region Constructors
		/// <summary>
		/// Serialization constructor needed for the exception to cross remoting or binary
		/// serialization boundaries. Derived classes chain to it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected GeneralException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// Only forwards to the base. A field added to this class would also have to be written
		/// here and read back in the serialization constructor, or it is lost.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

		}

		#endregion


		/// <summary>
		/// Initializes a new instance of the <see cref="GeneralException"/> class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public GeneralException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GeneralException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public GeneralException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GeneralException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="ex">The ex.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public GeneralException(string message, Exception ex)
			: base(message, ex)
		{
		}
	}
}
