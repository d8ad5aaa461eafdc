namespace Intuit.Dalvevik.Map.UI.Wpf
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using Intuit.Dalvevik.Map.Mediator;

    /// <summary>
    /// Shows documents (forms) as tabs of its DockContainer; items torn off into their own windows
    /// are the container's PopupItems.
    /// </summary>
    public class DockManagerControl : ContentControl
    {
        public DockManagerControl()
        {
            this.DockContainer = new DockContainer();
            this.Content = this.DockContainer;
        }

        public DockContainer DockContainer { get; private set; }
    }

    /// <summary>
    /// The tabs of a DockManagerControl.
    /// </summary>
    public class DockContainer : TabControl
    {
        public DockContainer()
        {
            this.PopupItems = new List<Window>();
        }

        /// <summary>The windows that hold items torn off the tabs, each with the item as Content.</summary>
        public List<Window> PopupItems { get; private set; }

        public new DockManagerItem SelectedItem
        {
            get { return base.SelectedItem as DockManagerItem; }
        }
    }

    /// <summary>
    /// One tab; its commands go to its content when that is an ICommandTarget.
    /// </summary>
    public class DockManagerItem : TabItem
    {
        public string Key { get; set; }

        public bool IsDragEnabled { get; set; }

        public bool IsTabSelected { get; set; }

        public int TabItemIndex { get; set; }

        /// <summary>Raised when the tab becomes the selected one.</summary>
        public event RoutedEventHandler Selected
        {
            add { this.AddHandler(System.Windows.Controls.Primitives.Selector.SelectedEvent, value); }
            remove { this.RemoveHandler(System.Windows.Controls.Primitives.Selector.SelectedEvent, value); }
        }

        public bool CanExecute(string messageKey)
        {
            ICommandTarget target = this.Content as ICommandTarget;
            return target != null && target.CanExecute(messageKey, EventArgs.Empty);
        }

        public bool Execute(string messageKey)
        {
            ICommandTarget target = this.Content as ICommandTarget;
            return target != null && target.Execute(messageKey, EventArgs.Empty);
        }
    }
}
