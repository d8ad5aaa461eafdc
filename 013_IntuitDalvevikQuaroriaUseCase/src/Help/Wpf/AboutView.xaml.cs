using System;
using System.Windows;
using System.Windows.Controls;
using Intuit.Dalvevik.Quaroria.Kernel;
using System.Windows.Documents;
using System.Windows.Navigation;

namespace Intuit.Dalvevik.Quaroria.UseCase.Help.Wpf
{
    /// <summary>
    /// Interaction logic for AboutView.xaml
    /// </summary>
    public partial class AboutView : Window
    {
        /// <summary>
        /// the view model shown by this view
        /// </summary>
        private AboutViewModel myViewModel;

        /// <summary>
        /// Creates the view for the given view model
        /// </summary>
        /// <param name="avm"></param>
        internal AboutView(AboutViewModel avm)
        {
            InitializeComponent();
            myViewModel = avm;

            // Handlers on both documents send hyperlinks in the license and privacy texts to the
            // desktop browser instead of navigating inside this window.
            myPrivacyRichTextBox.Document.AddHandler(Hyperlink.RequestNavigateEvent, new RequestNavigateEventHandler(HandleHyperlinkClick));
            myLicenseRichTextBox.Document.AddHandler(Hyperlink.RequestNavigateEvent, new RequestNavigateEventHandler(HandleHyperlinkClick));
            

            // trivial as this only has simple databinding
            this.DataContext = myViewModel;
        }
        /// <summary>
        /// default constructor
        /// </summary>
        public AboutView()
            : this(new AboutViewModel())
        {
        }

        /// <summary>
        /// Resizes the columns in the list view so that they always evenly fill the list view.
        /// </summary>
        internal void listView_Loaded(object sender, RoutedEventArgs e)
        {
            ListView listView = sender as ListView;
            if (listView == null)
            {
                return;
            }
            GridView gridView = listView.View as GridView;
            if ( (gridView != null) && (gridView.Columns.Count >= 2) )
            {
                // Each column gets half the width minus the left border. For example, a 400-wide
                // list with a 1 px border gives two 199-wide columns.
                double width = listView.ActualWidth * 0.5 - listView.BorderThickness.Left;
                // Before layout, ActualWidth can be 0, so the default column widths are kept.
                if (width > 0)
                {
                    gridView.Columns[0].Width = width;
                    gridView.Columns[1].Width = width;
                }
            }
        }

        /// <summary>
        /// Override of the Window in the HelpPreload that will intercept requests for Navigation on Hyperlinks
        /// (arising in the WPF context) and delegate them to the regular Browser infrastructure. The result of
        /// this is that URLs will open in the desktop browser instead of an ill-conceived Pop-UP Window, and all
        /// of the Browser Navigation, Tabs, Instrumentation, etc. infrastructure will work as it always has for
        /// all HTML help content.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void HandleHyperlinkClick(object sender, RequestNavigateEventArgs args)
        {
            // Absolute URIs are passed in their full form, and relative ones are passed as
            // written.
            if (args.Uri.IsAbsoluteUri)
            {
                JumpToUrl.StartBrowserAtUrl(args.Uri.AbsoluteUri);
            }
            else
            {
                JumpToUrl.StartBrowserAtUrl(args.Uri.ToString());
            }
            // Marking the event handled stops the hyperlink from navigating on its own as well.
            args.Handled = true;
            return;
        }

	}
}
