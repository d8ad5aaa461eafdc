/*
 * Tears down a sidebar control so it releases its data. The view model is unloaded first, while it
 * can still be reached through DataContext. Then the expanded child, the collapsed child and
 * finally the outer control each have their bindings cleared and their DataContext and Content set
 * to null. A null argument does nothing.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Ink;
using Intuit.Dalvevik.Quaroria.Persistence;
using Intuit.Dalvevik.Quaroria.Service.Interview.Interview.ViewModel;
using Intuit.Dalvevik.Quaroria.Service.Interview.Interview.WPF.SideBar;

namespace Intuit.Dalvevik.Quaroria.UseCase
{
    public static class UseCaseControllerUtility
    {
        public static void CleanUpSideBarUserControl(SideBarUC sideBarUserControl)
        {
            if (sideBarUserControl != null)
            {
                // Unload has to run before DataContext is set to null further down, because after
                // that the view model can no longer be reached through the control.
                if (sideBarUserControl.DataContext is SideBarViewModel)
                {
                    SideBarViewModel sideBarViewModel = sideBarUserControl.DataContext as SideBarViewModel;
                    if (sideBarViewModel != null)                    
                        sideBarViewModel.Unload();
                }

                // FindName searches the control's name scope and returns null when no element has
                // that name, so a missing child is simply skipped.
                var sideBarExpandedUC = sideBarUserControl.FindName("sideBarExpandedUC") as SideBarExpandedUC;
                if (sideBarExpandedUC != null)
                {
                    // Bindings are cleared only while the control is visible; a hidden control
                    // keeps its bindings but still loses its DataContext and Content.
                    if (sideBarExpandedUC.IsVisible)
                          BindingOperations.ClearAllBindings(sideBarExpandedUC);
                    sideBarExpandedUC.DataContext = null;
                    sideBarExpandedUC.Content = null;
                    sideBarExpandedUC = null;
                }

                var sideBarCollapsedUC = sideBarUserControl.FindName("sideBarCollapsedUC") as SideBarCollapsedUC;
                if (sideBarCollapsedUC != null)
                {
                    if (sideBarCollapsedUC.IsVisible)
                        BindingOperations.ClearAllBindings(sideBarCollapsedUC);
                    sideBarCollapsedUC.DataContext = null;
                    sideBarCollapsedUC.Content = null;
                    sideBarCollapsedUC = null;
                }

                // The same visibility rule applies to the outer control, after both of its
                // children have been handled.
                if (sideBarUserControl.IsVisible)
                    BindingOperations.ClearAllBindings(sideBarUserControl);

                sideBarUserControl.DataContext = null;
                sideBarUserControl.Content = null;
                sideBarUserControl = null;                
            }
        }
    }
}
