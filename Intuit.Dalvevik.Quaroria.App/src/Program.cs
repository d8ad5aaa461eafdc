/*
 * Builds the desktop window in code and drives the application through the use-case controllers.
 * Services are registered first, then startup runs through the life-cycle controller, whose
 * callback builds the window's contents and returns the use cases that the shutdown manager is
 * given. Window events and menu items publish commands on the mediators or call controllers
 * directly. The home and forms views take turns in one Workspace panel as a return opens and
 * closes, and the panel reports each removed control to the handlers registered with it.
 */
namespace Intuit.Dalvevik.Quaroria.App
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Intuit.Dalvevik.Map;
    using Intuit.Dalvevik.Map.Mediator;
    using Intuit.Dalvevik.Map.UI;
    using Intuit.Dalvevik.Quaroria.Kernel;
    using Intuit.Dalvevik.Quaroria.Service.Forms.RenderModel;
    using Intuit.Dalvevik.Quaroria.Service.Interview;
    using Intuit.Dalvevik.Quaroria.Service.Reporter;
    using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
    using Intuit.Dalvevik.Quaroria.UseCase;
    using Intuit.Dalvevik.Quaroria.UseCase.Forms;
    using Intuit.Dalvevik.Quaroria.UseCase.Help;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase;
    using Intuit.Dalvevik.Quaroria.UseCase.Startup;

    /// <summary>
    /// The desktop program: starts the application through the life-cycle controller, shows the
    /// return manager in the main window's workspace, the return's forms once one is open, and shuts
    /// down through the shutdown manager when the window closes.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Command key executed on whichever of the home or forms controllers is active when More
        /// about this screen is chosen.
        /// </summary>
        private const string MoreAboutThisScreen = "Intuit.Dalvevik.Map.Mediator.Commands.MoreAboutThisScreen";

        [STAThread]
        public static int Main()
        {
            Application application = new Application();
            Window window = new Window { Title = "Tax return", Width = 1024, Height = 768 };
            StackPanel openForms = new StackPanel { Width = 180 };
            Workspace workspace = new Workspace();
            LifeCycleUseCaseController lifeCycle = new LifeCycleUseCaseController();
            UseCases useCases = null;

            // Registration comes before PerformStartup so that whatever the startup callback
            // creates finds the services and prompt handlers in place.
            UseCases.RegisterServices();
            try
            {
                // The callback stores the use cases it builds in useCases, which is read right
                // after; the variable is still null unless PerformStartup has called the callback.
                lifeCycle.PerformStartup((sender, e) => useCases = Show(window, openForms, workspace), null, null);
            }
            catch (ApplicationException e)
            {
                // The licence was declined.
                Logger.Instance().Error(e);
                // A non-zero exit code, returned before any window has run.
                return 1;
            }

            // Hands the use cases, which implement IShutdownAware, to the shutdown manager; this
            // relies on startup having set them.
            lifeCycle.InitializeShutdownManager(useCases);

            // The engine's runtime is made in the background once the window runs, so that its
            // completion comes back on the window's thread.
            window.Loaded += (sender, e) => useCases.TaxReturn.StartRuntimeCreation();
            // Closing passes its cancel arguments along with RequestShutdown, so a subscriber can
            // set Cancel and keep the window open.
            window.Closing += (sender, e) => UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.RequestShutdown, window, e);
            window.Closed += (sender, e) =>
            {
                // Once the window is gone, ShutdownApplication is published first and only then is
                // the life-cycle controller told that shutdown has completed.
                UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.ShutdownApplication, window, EventArgs.Empty);
                lifeCycle.ShutdownCompleted();
            };
            // Run blocks until the application shuts down, and its exit code becomes Main's
            // result.
            return application.Run(window);
        }

        /// <summary>
        /// Creates the use cases on the window: the return manager until a return is open, then its
        /// forms; the menu publishes the use-case commands.
        /// </summary>
        private static UseCases Show(Window window, Panel openForms, Workspace workspace)
        {
            // These controllers are added after the return's controller that UseCases adds itself,
            // so Shutdown, which disposes in reverse, disposes help, forms and home before it.
            UseCases useCases = new UseCases();
            HomeBaseUseCaseController home = new HomeBaseUseCaseController();
            FormsUseCaseController forms = new FormsUseCaseController();
            HelpUseCaseController help = new HelpUseCaseController();
            useCases.Add(home);
            useCases.Add(forms);
            useCases.Add(help);

            // Tracks which view holds the workspace; the Forms menu and More about this screen
            // read it.
            bool formsMode = false;
            useCases.TaxReturn.TaxReturnCreated += (sender, e) =>
            {
                // When a new return replaces an open one, that return's forms are stopped first;
                // then the home view gives way to the forms view.
                if (e.OldTaxReturn != null)
                {
                    forms.StopOpenForms();
                }

                home.Stop();
                forms.StartOpenForms(openForms, workspace, new FormRenderModel(), new FormInteractionModel());
                formsMode = true;
            };
            useCases.TaxReturn.TaxReturnClosed += (sender, e) =>
            {
                // A close while the application exits leaves the views as they are; any other
                // close, including one with null arguments, goes back to the home view.
                if (e == null || !e.IsExitingApplication)
                {
                    forms.StopOpenForms();
                    home.Start(workspace);
                    formsMode = false;
                }
            };

            Menu menu = new Menu();
            MenuItem file = new MenuItem { Header = "_File" };
            file.Items.Add(Item("_Open...", () => UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.OpenTaxReturn, window, new OpenTaxReturnEventArgs())));
            file.Items.Add(Item("_Save", () => UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.SaveTaxReturn, window, new SaveTaxReturnEventArgs())));
            file.Items.Add(Item("Save _As...", () => UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.SaveTaxReturn, window, new SaveTaxReturnEventArgs { SaveAs = true })));
            file.Items.Add(Item("_Password...", () => useCases.TaxReturn.ModifyCredentials()));
            file.Items.Add(Item("_Print...", () => UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.PrintTaxReturn, window, EventArgs.Empty)));
            file.Items.Add(Item("Save as P_DF...", () => UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.SaveTaxReturnPDF, window, EventArgs.Empty)));
            file.Items.Add(Item("_Close", () => ServiceMediator.CommandMediator.Publish(ServiceCommands.CloseCurrentTaxReturn, window, new CloseTaxReturnDocumentEventArgs())));
            file.Items.Add(Item("E_xit", () => window.Close()));
            MenuItem formsMenu = new MenuItem { Header = "F_orms" };
            formsMenu.Items.Add(Item("_Open form...", () => forms.ShowAddFormDialog()));
            formsMenu.Items.Add(Item("Open _any form...", () => forms.OpenAnyForm(useCases.TaxReturn.ActiveTaxReturn)));
            formsMenu.Items.Add(Item("_Remove form", () => forms.RemoveForm()));
            formsMenu.Items.Add(Item("_Form errors", () => forms.ShowAllFormErrorsDialog(null)));
            formsMenu.Items.Add(Item("Tax _summary", () => forms.ShowTaxSummary()));
            formsMenu.Items.Add(Item("Tax _history", () => forms.ShowTaxHistory()));
            formsMenu.Items.Add(Item("_Calculator", () => forms.ShowCalculator(null)));
            MenuItem helpMenu = new MenuItem { Header = "_Help" };
            helpMenu.Items.Add(Item("_Help", () => help.GoToMoreAboutThisScreen()));
            // Routes the command to the forms controller in forms mode and to the home controller
            // otherwise.
            helpMenu.Items.Add(Item("_More about this screen", () => (formsMode ? (ICommandTarget)forms : home).Execute(MoreAboutThisScreen, EventArgs.Empty)));
            helpMenu.Items.Add(Item("_Feedback...", () => UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.Feedback, window, new FeedbackEventArgs { StartContext = FeedbackStartContext.Help, HelpContext = home.myCurrentView.ToString() })));
            helpMenu.Items.Add(Item("_About", () => help.InvokeAboutDialog()));
            // The return's commands need an open return (Open, the first, and Exit, the last, do
            // not); the forms' need forms mode.
            file.SubmenuOpened += (sender, e) =>
            {
                // With the eight File items, i runs from 1 to 6, covering Save through Close; the
                // state is checked each time the submenu opens rather than when the return
                // changes.
                for (int i = 1; i < file.Items.Count - 1; i++)
                {
                    ((MenuItem)file.Items[i]).IsEnabled = useCases.TaxReturn.ActiveTaxReturn != null;
                }
            };
            formsMenu.SubmenuOpened += (sender, e) =>
            {
                foreach (MenuItem item in formsMenu.Items)
                {
                    // Every Forms item shares one state, refreshed on each opening.
                    item.IsEnabled = formsMode;
                }
            };
            // The recent files: the controller fills and opens them through a Windows Forms menu.
            System.Windows.Forms.ToolStripMenuItem recentFiles = new System.Windows.Forms.ToolStripMenuItem("&Recent files");
            // A hidden item at merge index 0 is the only drop-down entry created here; each time
            // the drop-down opens it is wrapped in a proxy and passed to the controller.
            System.Windows.Forms.ToolStripMenuItem recentFilesStart = new System.Windows.Forms.ToolStripMenuItem { Visible = false, MergeIndex = 0 };
            recentFiles.DropDownItems.Add(recentFilesStart);
            recentFiles.DropDownOpening += (sender, e) => useCases.TaxReturn.UpdateRecentFilesMenuItem(new ToolStripMenuItemProxy(recentFilesStart), false);
            menu.Items.Add(file);
            // The Windows Forms menu strip sits inside the WPF menu through a host, between File
            // and Forms.
            menu.Items.Add(new System.Windows.Forms.Integration.WindowsFormsHost { Child = new System.Windows.Forms.MenuStrip { Items = { recentFiles } } });
            menu.Items.Add(formsMenu);
            menu.Items.Add(helpMenu);

            // The menu docks at the top and the open-forms list on the left; the workspace, added
            // last, fills the rest because a DockPanel's last child fills by default.
            DockPanel root = new DockPanel();
            DockPanel.SetDock(menu, Dock.Top);
            DockPanel.SetDock(openForms, Dock.Left);
            root.Children.Add(menu);
            root.Children.Add(openForms);
            root.Children.Add(workspace);
            window.Content = root;

            // Help and then home start only after the layout exists, and the interview service is
            // given the same workspace.
            help.Start(workspace);
            home.Start(workspace);
            InterviewService.Instance.Workspace = workspace;
            return useCases;
        }

        private static MenuItem Item(string header, Action action)
        {
            MenuItem item = new MenuItem { Header = header };
            // Wraps an action as a click handler so that each menu entry above is one line.
            item.Click += (sender, e) => action();
            return item;
        }
    }

    /// <summary>
    /// The main window's workspace: tells when a control is removed from it.
    /// </summary>
    public class Workspace : DockPanel, IWorkspace
    {
        /// <summary>
        /// Handlers added and removed through the two methods below; null while none is registered.
        /// </summary>
        private EventHandler controlRemoved;

        public void RegisterWorkspaceControlRemoved(EventHandler handler)
        {
            this.controlRemoved += handler;
        }

        public void UnregisterWorkspaceControlRemoved(EventHandler handler)
        {
            this.controlRemoved -= handler;
        }

        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);
            // Raised only when a visual child is removed, with that child as sender, after the
            // base handling has run.
            if (visualRemoved != null && this.controlRemoved != null)
            {
                this.controlRemoved(visualRemoved, EventArgs.Empty);
            }
        }
    }
}
