/*
 * On load, reads the application's settings and offers one radio button for each setting the
 * dialog data supports, with the current setting checked. Unless hidden, the shared downloads
 * check box is added to the same flow panel. OK's click handler writes the checked choice and the
 * check box state back into the settings object loaded in OnLoad.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Intuit.Jalrato.Esd.WinClient.Api;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;

namespace Intuit.Jalrato.Esd.WinClient.Application.UX
{
    /// <summary>
    /// Sets how the application updates itself: one choice a supported automatic update setting,
    /// and whether to share downloads with the other computers. OK stores them.
    /// </summary>
    public class SetAutomaticUpdateSettingForm : BaseForm
    {
        /// <summary>
        /// Supplies the text of each choice. A setting missing from this table is never offered,
        /// and the buttons appear in the dictionary's enumeration order.
        /// </summary>
        private static readonly Dictionary<AutomaticUpdateSetting, string> sTexts = new Dictionary<AutomaticUpdateSetting, string>
        {
            { AutomaticUpdateSetting.AutoInstall, "Download and install updates automatically" },
            { AutomaticUpdateSetting.AutoDownload, "Download updates automatically, and ask before installing them" },
            { AutomaticUpdateSetting.AutoCheck, "Check for updates automatically, and ask before downloading them" },
            { AutomaticUpdateSetting.AskUserToCheck, "Remind me to check for updates" },
            { AutomaticUpdateSetting.Disabled, "Never check for updates" },
        };

        private readonly FlowLayoutPanel mChoices;
        private readonly CheckBox mSharedDownloads = new CheckBox { Text = "Share downloaded updates with other computers", AutoSize = true };
        /// <summary>
        /// Set in OnLoad. Save uses it, so OK depends on the form having loaded.
        /// </summary>
        private ApplicationSettings mSettings;

        public SetAutomaticUpdateSettingForm()
        {
            Message = "How should updates be handled?";
            mChoices = AddContent(new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, Padding = new Padding(8) });
            AddButton("Cancel", DialogResult.Cancel);
            AddButton("OK", DialogResult.OK).Click += (sender, e) => Save();
        }

        protected override string Caption
        {
            get { return "Update Settings"; }
        }

        /// <summary>
        /// Must be set before load to hide the check box. Save reads it too, so while it is true
        /// the stored shared downloads setting is never touched.
        /// </summary>
        public bool SharedDownloadsSettingsHidden { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            mSettings = ConfigurationManager.GetSettings(DialogData.ApplicationId);
            var current = mSettings.AutoUpdateSetting;
            var uxSettings = DialogData.UXSettings;
            foreach (var setting in sTexts)
            {
                // With no UX settings, every choice in the table is offered. If the current
                // setting is not offered, no button starts checked.
                if (uxSettings == null || uxSettings.IsAutomaticUpdateSettingSupported(setting.Key))
                    mChoices.Controls.Add(new RadioButton { Text = setting.Value, Tag = setting.Key, AutoSize = true, Checked = setting.Key == current });
            }
            if (!SharedDownloadsSettingsHidden)
            {
                mSharedDownloads.Checked = mSettings.SharedDownloadsClient;
                mChoices.Controls.Add(mSharedDownloads);
            }
        }

        private void Save()
        {
            // Radio buttons in one container exclude each other, so at most one is checked. If
            // none is checked, the stored setting stays unchanged. The type test skips the check
            // box.
            foreach (Control control in mChoices.Controls)
            {
                var choice = control as RadioButton;
                if (choice != null && choice.Checked)
                    mSettings.AutoUpdateSetting = (AutomaticUpdateSetting) choice.Tag;
            }
            // The shared downloads setting is written only when its value changed.
            if (!SharedDownloadsSettingsHidden && mSharedDownloads.Checked != mSettings.SharedDownloadsClient)
                mSettings.SharedDownloadsClient = mSharedDownloads.Checked;
        }
    }
}
