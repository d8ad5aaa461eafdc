/*
 * Holds the Problem Reporter's required destination and optional alternate destination, which are
 * filled in either through the public constructors and setters or by InitializeFromXml. Validation
 * sits in the internal Set methods. The constructors and property setters route their input
 * through those methods, log the call and turn non-BaseException failures into GeneralException.
 * Clone builds its copy through the two-argument constructor, so a copy is validated again.
 * Getters log each read as well.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Xml;
using System.Globalization;
using Intuit.Jalrato.Esd.Client.Common;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;

namespace Intuit.Jalrato.Esd.WinClient.Api
{
	/// <summary>
	/// Represents the settings used by the Problem Reporter.
	/// </summary>
	[Serializable]
	public class ProblemReporterSettingsDescriptor : 
		ICloneable
	{
		/// <summary>
		/// Used only by InitializeFromXml; it skips validation, so Destination stays null unless
		/// the XML supplies it.
		/// </summary>
		private ProblemReporterSettingsDescriptor()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ProblemReporterSettingsDescriptor"/> class.
		/// </summary>
		/// <param name="destination">The destination.</param>
		public ProblemReporterSettingsDescriptor(string destination)
		{
			try
			{
				mLog.Method( MethodInfo.GetCurrentMethod(), destination );

				
				SetDestination(destination);
			}
			catch(Exception ex)
			{
				mLog.Error(ex);
				if (ex is BaseException)
				{
					throw;
				}
				else
				{
					throw new GeneralException(ex.Message, ex);
				}
			}
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ProblemReporterSettingsDescriptor"/> class.
		/// </summary>
		/// <param name="destination">The destination.</param>
		/// <param name="alternateDestination">The alternate destination.</param>
		public ProblemReporterSettingsDescriptor(
			string destination,
			string alternateDestination )
		{
			try
			{
				mLog.Method( MethodInfo.GetCurrentMethod(), destination, alternateDestination );

				
				SetDestination(destination);
				// Destination is set first, so an invalid destination throws before the alternate
				// is checked.
				SetAlternateDestination(alternateDestination);
			}
			catch(Exception ex)
			{
				mLog.Error(ex);
				if (ex is BaseException)
				{
					throw;
				}
				else
				{
					throw new GeneralException(ex.Message, ex);
				}
			}
		}
		
		/// <summary>
		/// Gets the destination.
		/// </summary>
		/// <value>The destination.</value>
		public string Destination
		{
			get
			{
				// Every read is logged, not only writes.
				mLog.Method( MethodInfo.GetCurrentMethod() );
				
				return mDestination;
			}
			set
			{
				try
				{
					mLog.Method( MethodInfo.GetCurrentMethod(), value );
					
					SetDestination(value);
				}
				catch(Exception ex)
				{
					mLog.Error(ex);
					if (ex is BaseException)
					{
						throw;
					}
					else
					{
						throw new GeneralException(ex.Message, ex);
					}
				}
			}
		}

		internal void SetDestination(string value)
		{
			// Only null and empty are rejected; any other text is stored as given.
			ParamValidator.CheckIsNotNullOrEmptyString(value, "Destination");

			mDestination = value;
		}

		private string mDestination;

		/// <summary>
		/// Gets the alternate destination.
		/// </summary>
		/// <value>The alternate destination.</value>
		public string AlternateDestination
		{
			get
			{
				mLog.Method( MethodInfo.GetCurrentMethod() );
				
				return mAlternateDestination;
			}
			set
			{
				try
				{
					mLog.Method( MethodInfo.GetCurrentMethod(), value );
					
					SetAlternateDestination(value);
				}
				catch(Exception ex)
				{
					mLog.Error(ex);
					if (ex is BaseException)
					{
						throw;
					}
					else
					{
						throw new GeneralException(ex.Message, ex);
					}
				}
			}
		}

		internal void SetAlternateDestination(string value)
		{
			// Only the empty string is rejected; null passes, so the alternate destination can be
			// left unset or cleared. The ArgumentOutOfRangeException is wrapped as
			// GeneralException by the public callers.
			if (value == "")
			{
				throw new ArgumentOutOfRangeException("value", "AlternateDestination can not be an empty string.");
			}

			mAlternateDestination = value;
		}

		private string mAlternateDestination;
		
		
		internal static ProblemReporterSettingsDescriptor InitializeFromXml(XmlNode root)
		{
			
			ProblemReporterSettingsDescriptor prsd = new ProblemReporterSettingsDescriptor();

			// Each child node is handled in document order, so a repeated element overwrites the
			// earlier value. Comment nodes are skipped.
			foreach (XmlNode childNode in root.ChildNodes)
			{
				if (childNode.NodeType == XmlNodeType.Comment)
				{
					mLog.Debug(string.Format(CultureInfo.InvariantCulture, "Ignoring comment: '{0}'", childNode.InnerText));
					continue;
				}

				// Known elements go through the public setters, so an empty Destination or
				// AlternateDestination element throws out of this method. Any other node,
				// including a whitespace text node named "#text", is only logged as an error.
				switch(childNode.Name)
				{
					case "Destination":
						prsd.Destination = childNode.InnerText;
						break;
					case "AlternateDestination":
						prsd.AlternateDestination = childNode.InnerText;
						break;
					default:
						mLog.Error(string.Format(CultureInfo.InvariantCulture, "Invalid node: '{0}', value: '{1}'.", childNode.Name, childNode.InnerText));
						break;
				}
			}

			return prsd;
		}
		
		#region ICloneable Members
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object Clone()
		{
			try
			{
				mLog.Method( MethodInfo.GetCurrentMethod() );
				
				// The copy shares the same immutable string values; a null mDestination makes the
				// constructor throw a wrapped exception instead of returning a copy.
				ProblemReporterSettingsDescriptor result = new ProblemReporterSettingsDescriptor(mDestination, mAlternateDestination);
				
				return result;
			}
			catch(Exception ex)
			{
				mLog.Error(ex);
				if (ex is BaseException)
				{
					throw;
				}
				else
				{
					throw new GeneralException(ex.Message, ex);
				}
			}
		}
		
		#endregion

		private static readonly ApiLogger mLog = ApiLogger.GetInstance(MethodInfo.GetCurrentMethod().DeclaringType);
	}
}
