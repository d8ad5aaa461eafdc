using System;
using System.Runtime.Serialization;

namespace Intuit.Tax.Installers.Setup
{
	/// <summary>
	/// Exceptions raised from inside Installer
	/// </summary>
	public class InstallerException : ApplicationException
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public InstallerException() : base()
		{
		}

		/// <summary>
		/// Constructor for typical message
		/// </summary>
		/// <param name="s"></param>
		public InstallerException(string s) : base(s)
		{
		}

		/// <summary>
		/// Exception built purely to carry an "InnerException".
		/// </summary>
		/// <param name="s"></param>
		/// <param name="e"></param>
		public InstallerException(string s, Exception e) : base(s, e)
		{
		}

		/// <summary>
		/// Constructor used during deserialization.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="ctxt"></param>
		protected InstallerException(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt)
		{
		}

	}
}
