using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;
using Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced;

namespace Intuit.Jalrato.Esd.WinClient.Api.Updates
{
	/// <summary>User experience update manager.</summary>
	public class UpdateManagerUX
	{
		#region ===== static members =====

		/// <summary>Log object.</summary> 
		private static ApiLogger mLog = ApiLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>Static constructor.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		static UpdateManagerUX()
		{
			// Runs once per AppDomain, before the first instance or static member is used, so the
			// trusted-list entries are in place before any dialog can load web content.
			InternetSecurityManager issm = new InternetSecurityManager();

			if (issm.IsInternetExplorerEnhancedSecurityEnabled())
			{
				// The host process and the updater executable are both listed because either may
				// show update content while Internet Explorer enhanced security is on.
				List<string> list = new List<string>();
				list.Add(Process.GetCurrentProcess().ProcessName + ".exe");
				list.Add("AlsaRior.exe");
				issm.AddExecutablesToInternetExplorerTrustedList(list.ToArray());
			}
		}

		#endregion

		#region ===== private members =====

		/// <summary>update model</summary>
		UpdateManagerModel mModel = null;

		/// <summary>Application settings.</summary>
		private ApplicationSettings mSettings = null;

		/// <summary>
		/// Stays empty only until a constructor succeeds; both constructors reject a null or empty
		/// id before assigning it.
		/// </summary>
		string mApplicationId = string.Empty;
		/// <summary>
		/// Null and empty mean different things downstream, so null is kept as null rather than
		/// turned into an empty collection.
		/// </summary>
		StringCollection mComponentIds = null;
		bool mExcludeApplication = false;

		#endregion

		#region ===== constructors =====

		/// <summary>User experience update manager constructor.</summary>
		/// <param name="applicationId">The application id.</param>
		/// <exception cref="ArgumentNullException"><paramref name="applicationId" /> is <b>null</b> or an empty string.</exception>
		public UpdateManagerUX(string applicationId)
		{
			// Every public member follows the same pattern: log the error, pass BaseException
			// through unchanged, and wrap anything else in GeneralException so callers see one
			// exception family.
			try
			{
				mLog.Method(MethodBase.GetCurrentMethod(), new object[] { applicationId });

				ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
				this.mApplicationId = applicationId;
			}
			catch (Exception e)
			{
				mLog.Error(e);
				if (!(e is BaseException))
				{
					throw new GeneralException(e.Message, e);
				}
				else
				{
					throw;
				}
			}
		}

		/// <summary>User experience update manager constructor.</summary>
		/// <param name="applicationId">The application id.
		///  <para>This parameter must not be <b>null</b> or an empty string.</para></param>
		/// <param name="componentIds">The component Ids.
		///  <para>This parameter can be <b>null</b>, in which case if <see cref="ExcludeApplication" /> == true, no components are included**, if
		///  <see cref="ExcludeApplication" /> == false, only the application installer itself is included.</para>
		///  <para>This parameter can be an empty collection, in which case only the application installer itself is included.</para>
		///  <para>This parameter can have one or more component ids.</para></param>
		/// <param name="excludeApplication">If <b>true</b>, excludes the application installer from the list of updates and it is assumed to be self-updating.
		///  <para>If <b>false</b>, includes the application installer in the list of updates and by default is included in the list of updates to be performed.</para></param>
		/// <exception cref="ArgumentNullException"><paramref name="applicationId" /> is <b>null</b> or an empty string.</exception>
		/// <exception cref="ArgumentException">One of the ids in <paramref name="componentIds" /> is <b>null</b> or an empty string.</exception>
		public UpdateManagerUX(string applicationId, StringCollection componentIds, bool excludeApplication)
		{
			try
			{
				mLog.Method(MethodBase.GetCurrentMethod(), new object[] { applicationId, componentIds, excludeApplication });

				ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
				this.mApplicationId = applicationId;

				// The caller's collection is copied, so later changes to it do not reach this
				// manager; a null argument stays null.
				if (componentIds != null)
				{
					this.mComponentIds = new StringCollection();
					foreach (string s in componentIds)
					{
						this.mComponentIds.Add(s);
					}
				}

				this.mExcludeApplication = excludeApplication;
			}
			catch (Exception e)
			{
				mLog.Error(e);
				if (!(e is BaseException))
				{
					throw new GeneralException(e.Message, e);
				}
				else
				{
					throw;
				}
			}
		}

		#endregion

		#region ===== properties =====

		private UpdateManagerModel Model
		{
			get
			{
				if (mModel == null)
				{
					// Built lazily from the id and component settings fixed at construction, so
					// creating a manager does no update work until a model-backed property is
					// read.
					mModel = new UpdateManagerModel(mApplicationId, mComponentIds, mExcludeApplication);
				}

				return mModel;
			}
		}

		private ApplicationSettings Settings
		{
			get
			{
				if (mSettings == null)
				{
					// Loaded on first use and then cached; later changes to the stored settings
					// are not seen by this instance.
					mSettings = ConfigurationManager.GetSettings(mApplicationId);
				}

				return mSettings;
			}
		}

		/// <summary>Gets the application id.</summary>
		public string ApplicationId
		{
			get
			{
				try
				{
					// Returning a field cannot throw, so the catch block here never runs; it keeps
					// the pattern uniform with the other members.
					return mApplicationId;
				}
				catch (Exception e)
				{
					mLog.Error(e);
					if (!(e is BaseException))
					{
						throw new GeneralException(e.Message, e);
					}
					else
					{
						throw;
					}
				}
			}
		}
		/// <summary>Gets the collection of component ids to update. If <b>null</b>, the component collection defaults to the collection contained
		///  within the application's whitelist XML file. If an empty collection, the collection to update will be empty and the application
		///  installer will be treated as if every not yet installed component were not present in the source device, expect if <see cref="ExcludeApplication" />
		///  is <b>false</b>, which case the application installer management software will be treated as the only component.</summary>
		public ReadOnlyCollection<string> ComponentIds
		{
			get
			{
				try
				{
					mLog.Method(MethodBase.GetCurrentMethod());

					// A new read-only copy is returned on each call, so callers cannot change the
					// ids this manager passes on; null is returned unchanged so callers can tell
					// "not given" from "empty".
					if (mComponentIds != null)
					{
						Collection<string> ids = new Collection<string>();

						foreach (string s in mComponentIds)
						{
							ids.Add(s);
						}

						return new ReadOnlyCollection<string>(ids);
					}
					else
					{
						return null;
					}
				}
				catch (Exception e)
				{
					mLog.Error(e);
					if (!(e is BaseException))
					{
						throw new GeneralException(e.Message, e);
					}
					else
					{
						throw;
					}
				}
			}
		}
		/// <summary>Gets a value indicating whether to exclude the application installer itself from the update.</summary>
		public bool ExcludeApplication
		{
			get
			{
				mLog.Method(MethodBase.GetCurrentMethod());

				return mExcludeApplication;
			}
		}

		#endregion

		#region ===== methods =====

		/// <summary>Checks for availability of application updated.</summary>
		/// <returns>An <see cref="AskUserCheckForUpdatesDialog" /> object.</returns>
		public AskUserCheckForUpdatesDialog CreateAskUserCheckForUpdatesDialog()
		{
			try
			{
				mLog.Method(MethodBase.GetCurrentMethod());

				// Only the application id is passed; component ids and the exclude flag do not
				// affect this dialog.
				return AskUserCheckForUpdatesDialog.CreateInstance(mApplicationId);
			}
			catch (Exception e)
			{
				mLog.Error(e);
				if (!(e is BaseException))
				{
					throw new GeneralException(e.Message, e);
				}
				else
				{
					throw;
				}
			}
		}
		/// <summary>Checks for availability of application updated.</summary>
		/// <returns>A <see cref="RemindUserCheckForUpdatesDialog" /> object.</returns>
		public RemindUserCheckForUpdatesDialog CreateRemindUserCheckForUpdatesDialog()
		{
			try
			{
				mLog.Method(MethodBase.GetCurrentMethod());

				return RemindUserCheckForUpdatesDialog.CreateInstance(mApplicationId);
			}
			catch (Exception e)
			{
				mLog.Error(e);
				if (!(e is BaseException))
				{
					throw new GeneralException(e.Message, e);
				}
				else
				{
					throw;
				}
			}
		}

		/// <summary>Creats a view update history dialog.</summary>
		/// <returns>A <see cref="ViewUpdateHistoryDialog" /> object.</returns>
		public ViewUpdateHistoryDialog CreateViewUpdateHistoryDialog()
		{
			try
			{
				mLog.Method(MethodBase.GetCurrentMethod());

				return ViewUpdateHistoryDialog.CreateInstance(mApplicationId);
			}
			catch (Exception e)
			{
				mLog.Error(e);
				if (!(e is BaseException))
				{
					throw new GeneralException(e.Message, e);
				}
				else
				{
					throw;
				}
			}
		}

		/// <summary>Gets a value indicating whether setup is required.</summary>
		public bool IsSetupRequired
		{
			get
			{
				try
				{
					mLog.Method(MethodBase.GetCurrentMethod());

					bool setupRequired = Settings.IsSetupRequired;
					mLog.Debug("IsSetupRequired = " + setupRequired.ToString());

					return setupRequired;
				}
				catch (Exception e)
				{
					mLog.Error(e);
					if (!(e is BaseException))
					{
						throw new GeneralException(e.Message, e);
					}
					else
					{
						throw;
					}
				}
			}
		}

		/// <summary>Creates a startup setup dialog.</summary>
		/// <returns>A <see cref="SetupDialog" /> object.</returns>
		public SetupDialog CreateSetupDialog()
		{
			try
			{
				mLog.Method(MethodBase.GetCurrentMethod());

				return SetupDialog.CreateInstance(mApplicationId);
			}
			catch (Exception e)
			{
				mLog.Error(e);
				if (!(e is BaseException))
				{
					throw new GeneralException(e.Message, e);
				}
				else
				{
					throw;
				}
			}
		}

		/// <summary>Gets a value indicating whether any updates are available for download and/or installation which are more important
		/// than regular updates.</summary>
		public bool AreStartupUpdatesAvailable
		{
			get
			{
				try
				{
					mLog.Method(MethodBase.GetCurrentMethod());

					return Model.AreStartupUpdatesAvailable;
				}
				catch (Exception e)
				{
					mLog.Error(e);
					if (!(e is BaseException))
					{
						throw new GeneralException(e.Message, e);
					}
					else
					{
						throw;
					}
				}
			}
		}

		/// <summary>Creates an update dialog.</summary>
		/// <returns>An <see cref="UpdateDialog" /> object.</returns>
		public UpdateDialog CreateUpdateDialog()
		{
			try
			{
				mLog.Method(MethodBase.GetCurrentMethod());

				// This is the only dialog that receives the component ids and exclude flag,
				// because they decide which installers are updated.
				return UpdateDialog.CreateInstance(mApplicationId, this.mComponentIds, this.mExcludeApplication);
			}
			catch (Exception e)
			{
				mLog.Error(e);
				if (!(e is BaseException))
				{
					throw new GeneralException(e.Message, e);
				}
				else
				{
					throw;
				}
			}
		}

		/// <summary>Gets a value indicating whether there are any updates in history.</summary>
		public bool AreRecentUpdateActivitiesAvailable
		{
			get
			{
				try
				{
					mLog.Method(MethodBase.GetCurrentMethod());

					return Model.AreRecentUpdateActivitiesAvailable;
				}
				catch (Exception e)
				{
					mLog.Error(e);
					if (!(e is BaseException))
					{
						throw new GeneralException(e.Message, e);
					}
					else
					{
						throw;
					}
				}
			}
		}

		/// <summary>Creates an Recent Update Activities Dialog.</summary>
		/// <returns>A <see cref="RecentUpdateActivitiesDialog" /> object.</returns>
		public RecentUpdateActivitiesDialog CreateRecentUpdateActivitiesDialog()
		{
			try
			{
				mLog.Method(MethodBase.GetCurrentMethod());

				return RecentUpdateActivitiesDialog.CreateInstance(mApplicationId);
			}
			catch (Exception e)
			{
				mLog.Error(e);
				if (!(e is BaseException))
				{
					throw new GeneralException(e.Message, e);
				}
				else
				{
					throw;
				}
			}
		}

		#endregion
	}
}
