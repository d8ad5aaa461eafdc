/*
 * Restores scroll positions inside an element after WPF has laid it out. It queues a recursive
 * walk of the element's logical tree on its dispatcher, and the walk applies the same offsets to
 * each scroll viewer it meets.
 */
namespace Intuit.Dalvevik.Map.Utilities
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

    public static class WpfHelpers
    {
        /// <summary>
        /// Once the element is laid out, scrolls every scroll viewer inside it to the offsets.
        /// </summary>
        public static void DelayedResetScrollPosition(DependencyObject element, double horizontalOffset, double verticalOffset)
        {
            if (element == null)
            {
                return;
            }

            // Loaded priority runs the walk after pending layout and rendering, so that scroll
            // viewers created for the element exist and can take the offsets.
            element.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, (Action)(() => ResetScrollPosition(element, horizontalOffset, verticalOffset)));
        }

        private static void ResetScrollPosition(DependencyObject element, double horizontalOffset, double verticalOffset)
        {
            ScrollViewer viewer = element as ScrollViewer;
            if (viewer != null)
            {
                viewer.ScrollToHorizontalOffset(horizontalOffset);
                viewer.ScrollToVerticalOffset(verticalOffset);
            }

            // The walk follows the logical tree only, so viewers that exist only inside control
            // templates are not reached, while a viewer's own content is still searched for nested
            // viewers.
            foreach (object child in LogicalTreeHelper.GetChildren(element))
            {
                DependencyObject childElement = child as DependencyObject;
                if (childElement != null)
                {
                    ResetScrollPosition(childElement, horizontalOffset, verticalOffset);
                }
            }
        }
    }
}
