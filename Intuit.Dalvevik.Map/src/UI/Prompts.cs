namespace Intuit.Dalvevik.Map.UI
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Progress to show (a message under a key) or, with no arguments, the end of progress.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs()
        {
            this.Complete = true;
        }

        public ProgressEventArgs(string key, string message)
            : this(key, message, false)
        {
        }

        public ProgressEventArgs(string key, string message, bool manual)
        {
            this.Key = key;
            this.Message = message;
            this.Manual = manual;
        }

        public string Key { get; set; }

        public string Message { get; set; }

        /// <summary>Whether the sender ends the progress itself.</summary>
        public bool Manual { get; set; }

        public bool Complete { get; set; }
    }

    /// <summary>
    /// A message box to show; the handler sets the user's answer in Result.
    /// </summary>
    public class AlertEventArgs : EventArgs
    {
        public AlertEventArgs(string prompt)
            : this(prompt, MessageBoxButtons.OK)
        {
        }

        public AlertEventArgs(string prompt, MessageBoxButtons buttons)
            : this(prompt, buttons, MessageBoxIcon.None)
        {
        }

        public AlertEventArgs(string prompt, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            this.Prompt = prompt;
            this.Buttons = buttons;
            this.Icon = icon;
            this.Result = DialogResult.None;
        }

        public string Prompt { get; set; }

        public string Caption { get; set; }

        public MessageBoxButtons Buttons { get; set; }

        public MessageBoxIcon Icon { get; set; }

        public DialogResult Result { get; set; }

        /// <summary>The error's code in the old numbering (shown with the message), 0 when none.</summary>
        public int LegacyError { get; set; }

        public string OkButtonTextOverride { get; set; }

        public string CancelButtonTextOverride { get; set; }
    }

    /// <summary>
    /// A dialog that the DialogPrompt command handler shows over Parent; Prompt shows it and returns
    /// its result.
    /// </summary>
    public interface IDialogPrompt
    {
        object Parent { get; set; }

        object Prompt();
    }

    public interface IDialogPromptProxy : IDialogPrompt
    {
    }

    /// <summary>
    /// The application's workspace, which tells when a control is removed from it.
    /// </summary>
    public interface IWorkspace
    {
        void RegisterWorkspaceControlRemoved(EventHandler handler);

        void UnregisterWorkspaceControlRemoved(EventHandler handler);
    }

    /// <summary>
    /// A menu item, whatever the menu's toolkit.
    /// </summary>
    public interface IMenuItem
    {
        string Text { set; }

        bool Enabled { set; }

        object Tag { get; set; }

        int MergeIndex { get; set; }

        IMenuItem NewMenuItem();

        void InsertMenuItem(int index, IMenuItem item);

        /// <summary>Removes the items after the index in this item's menu.</summary>
        void RemoveSiblings(int index);

        void RegisterClick(EventHandler handler);
    }

    /// <summary>
    /// A Windows Forms menu item as an IMenuItem.
    /// </summary>
    public class ToolStripMenuItemProxy : IMenuItem
    {
        private readonly ToolStripMenuItem item;

        public ToolStripMenuItemProxy(object item)
        {
            this.item = (ToolStripMenuItem)item;
        }

        public string Text
        {
            set { this.item.Text = value; }
        }

        public bool Enabled
        {
            set { this.item.Enabled = value; }
        }

        public object Tag
        {
            get { return this.item.Tag; }
            set { this.item.Tag = value; }
        }

        public int MergeIndex
        {
            get { return this.item.MergeIndex; }
            set { this.item.MergeIndex = value; }
        }

        public IMenuItem NewMenuItem()
        {
            return new ToolStripMenuItemProxy(new ToolStripMenuItem());
        }

        /// <summary>Inserts after the item at the index and the items inserted there before, in their order.</summary>
        public void InsertMenuItem(int index, IMenuItem item)
        {
            ToolStripItemCollection items = this.item.Owner.Items;
            int at = index + 1;
            while (at < items.Count && items[at].MergeIndex == index)
            {
                at++;
            }

            items.Insert(at, ((ToolStripMenuItemProxy)item).item);
        }

        public void RemoveSiblings(int index)
        {
            ToolStripItemCollection items = this.item.Owner.Items;
            while (items.Count > index + 1 && !(items[index + 1] is ToolStripSeparator))
            {
                items.RemoveAt(index + 1);
            }
        }

        public void RegisterClick(EventHandler handler)
        {
            this.item.Click += handler;
        }
    }
}
