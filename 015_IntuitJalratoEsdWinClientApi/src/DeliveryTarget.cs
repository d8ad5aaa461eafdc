/*
 * Holds the identity of a delivery target (domain, parent name, name, version and a fixed
 * "Windows" platform) and joins those parts into the channel ID strings sent to and received from
 * the server. The public Domain, Name and Version setters check non-null, non-empty input against
 * a length limit and a character set, then store it. The display-name setters pass through
 * overridable internal Set methods. Every public setter logs a failure, rethrows a BaseException
 * unchanged and wraps any other exception in a GeneralException. A concrete subclass supplies
 * instances, since the only constructor is protected.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using Intuit.Jalrato.Esd.Client.Common;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;

namespace Intuit.Jalrato.Esd.WinClient.Api
{
	/// <summary>
	/// Delivery target class.
	/// </summary>
	public abstract class DeliveryTarget
	{
		/// <summary>
		/// Domain, Name and Version may not contain '~', because the identifier check rejects it,
		/// so those three parts never add extra separators to a channel ID.
		/// </summary>
		private const char SEPARATOR = '~';
		private string mDomain;
		private string mName;
		private string mDisplayName;
		private string mShortDisplayName;
		private string mVersion;
		/// <summary>
		/// Platform has no setter, so every channel ID built here carries "Windows" in its fifth
		/// field.
		/// </summary>
		private string mPlatform = "Windows";

		/// <summary>
		/// Initializes a DeliveryTarget object.
		/// </summary>
		protected DeliveryTarget()
		{
		}

		/// <summary>
		/// Gets the channel ID from the server.
		/// </summary>
		/// <value>
		/// Example: "JALRATO_TESTING~H1_Testing_Group~Delivery_API_TEST_Subgroup~111~Windows~F".
		/// </value>
		internal string ChannelIdFromServer
		{
			// Joins five parts and a direction flag with '~'; Domain "D", ParentName "P", Name "N"
			// and Version "1" give "D~P~N~1~Windows~F". A part that was never set is null and
			// concatenates as empty, as in "~~~~Windows~F".
			get
			{
				return 
					mDomain 
					+ SEPARATOR 
					+ ParentName
					+ SEPARATOR 
					+ mName 
					+ SEPARATOR 
					+ mVersion 
					+ SEPARATOR 
					+ mPlatform
					+ SEPARATOR 
					+ "F";
			}
		}

		/// <summary>
		/// Gets the channel id to server.
		/// </summary>
		/// <value>The channel id to server.</value>
		internal string ChannelIdToServer
		{
			// Same layout as ChannelIdFromServer; only the last field differs, "T" instead of "F".
			get
			{
				return 
					mDomain 
					+ SEPARATOR 
					+ ParentName
					+ SEPARATOR 
					+ mName 
					+ SEPARATOR 
					+ mVersion 
					+ SEPARATOR 
					+ mPlatform
					+ SEPARATOR 
					+ "T";
			}
		}

		
		/// <summary>
		/// The domain in which the delivery target is located.
		/// </summary>
		public string Domain
		{
			get
			{
				
				return mDomain;
			}
			set
			{
				// The field is assigned only after CheckIsDomain passes, so a rejected value
				// leaves the old Domain in place. The ArgumentException thrown by the check
				// reaches callers wrapped in a GeneralException.
				try
				{
					CheckIsDomain(value, "Domain");

					mDomain = value;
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

		/// <summary>
		/// Goes into the second channel ID field with no validation or logging, unlike the
		/// neighbouring public properties.
		/// </summary>
		internal string ParentName { get; set; }

		/// <summary>
		/// The name of the delivery target.
		/// </summary>
		public string Name
		{
			get
			{
				
				return mName;
			}
			set
			{
				try
				{
					CheckIsName(value, "Name");

					mName = value;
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

		/// <summary>
		/// Gets the name to to be used when displaying delivery target information to the user.
		/// </summary>
		public virtual string DisplayName
		{
			get
			{
				
				return mDisplayName;
			}
			set
			{
				try
				{
					mLog.Method( MethodInfo.GetCurrentMethod(), value );
					
					// SetDisplayName is internal virtual, so a subclass can change or bypass the
					// non-empty check while the public setter still logs the call and wraps the
					// failure.
					SetDisplayName(value);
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

		internal virtual void SetDisplayName(string value)
		{
			ParamValidator.CheckIsNotNullOrEmptyString(value, "DisplayName");
			
			mDisplayName = value;
		}

		/// <summary>
		/// Gets the short name to be used when displaying delivery target information to the user.
		/// </summary>
		public virtual string ShortDisplayName
		{
			get
			{
				
				return mShortDisplayName;
			}
			set
			{
				try
				{
					mLog.Method( MethodInfo.GetCurrentMethod(), value );
					
					SetShortDisplayName(value);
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

		internal virtual void SetShortDisplayName(string value)
		{
			ParamValidator.CheckIsNotNullOrEmptyString(value, "ShortDisplayName");
			
			mShortDisplayName = value;
		}

		/// <summary>
		/// The version of the distribution channel.
		/// </summary>
		public string Version
		{
			get
			{
				
				return mVersion;
			}
			set
			{
				try
				{
					CheckIsVersion(value, "Version");

					mVersion = value;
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

		/// <summary>
		/// The platform to which the distribution channel is
		/// delivering.
		/// </summary>
		public string Platform
		{
			get
			{
				return mPlatform;
			}
		}


		private static void CheckIsDomain(string variable, string variableName)
		{
			ParamValidator.CheckIsNotNullOrEmptyString(variable, variableName);
			
			const int MAX_DOMAIN_LENGTH = 16;

			// The length is tested first; a 17-character domain fails even when all its characters
			// are valid. The message embeds the rejected value.
			if (variable.Length > MAX_DOMAIN_LENGTH || !IsDeliveryTargetIdentifier(variable))
			{
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid domain: '{0}'.", variable), variableName);
			}
		}

		private static void CheckIsName(string variable, string variableName)
		{
			ParamValidator.CheckIsNotNullOrEmptyString(variable, variableName);
			
			const int MAX_NAME_LENGTH = 40;

			if (variable.Length > MAX_NAME_LENGTH || !IsDeliveryTargetIdentifier(variable))
			{
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid name: '{0}'.", variable), variableName);
			}
		}

		private static void CheckIsVersion(string variable, string variableName)
		{
			ParamValidator.CheckIsNotNullOrEmptyString(variable, variableName);
			
			const int MAX_VERSION_LENGTH = 16;

			if (variable.Length > MAX_VERSION_LENGTH || !IsDeliveryTargetIdentifier(variable))
			{
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid version: '{0}'.", variable), variableName);
			}
		}

		/// <summary>
		/// Matches any single character outside letters, digits, underscore, dot and hyphen, so a
		/// single match makes the whole value invalid. For example, "my app" fails because of its
		/// space.
		/// </summary>
		private static readonly Regex sInvalidDeliveryTargetIdentifierRegex = new Regex(@"[^a-zA-Z0-9_\.-]");

		private static bool IsDeliveryTargetIdentifier(string value)
		{
			return !sInvalidDeliveryTargetIdentifierRegex.IsMatch(value);
		}
		
		/// <summary>
		/// GetCurrentMethod runs inside the static initializer, so DeclaringType resolves to this
		/// class and the logger is shared by all instances.
		/// </summary>
		private static readonly ApiLogger mLog = ApiLogger.GetInstance(MethodInfo.GetCurrentMethod().DeclaringType);
	}
}
