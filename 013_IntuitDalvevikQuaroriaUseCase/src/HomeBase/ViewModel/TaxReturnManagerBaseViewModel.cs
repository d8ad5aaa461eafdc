using System;
using System.Windows.Input;
using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Map.Mediator;
using Intuit.Dalvevik.Map.Base.Config;
using Intuit.Dalvevik.Quaroria.Kernel.Config;
using Intuit.Dalvevik.Quaroria.UseCase;
using Intuit.Dalvevik.Quaroria.Service.Help;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel
{
    /// <summary>
    /// The View Model for when the TRM is in the "Normal" View. It extends TaxReturnManagerCommonViewModel and is the base
    /// for the TaxReturnManagerIndividualViewModel and TaxReturnManagerSmallBizViewModel classes.
    /// </summary>
    public class TaxReturnManagerBaseViewModel: HomeBaseCommonViewModel
    {

        RelayCommand myNavigateToNormalViewCommand;

        /// <summary>
        /// The event invoked when a change of view is requested
        /// </summary>
        public event EventHandler<ActivateTRMViewEventArgs> ActivateTRMViewEvent = delegate { };

        /// <summary>
        /// Invokes the event triggering the parent application or taxReturnManager to validate and change or not the view in the UI
        /// </summary>
        public void ActivateTRMView(TaxReturnManagerBaseViewModel viewModel, ActivateTRMViewEventArgs args)
        {
            // The field starts as an empty delegate, so raising the event with no subscribers
            // never throws a null reference.
            ActivateTRMViewEvent(viewModel, args);
        }


        /// <summary>
        /// Command method to navigate to the normal view.
        /// </summary>
        public ICommand NavigateToNormalView
        {
            get
            {
                // The command is built on first read and then reused, so every binding to this
                // property shares one instance.
                if (myNavigateToNormalViewCommand == null)
                {
                    myNavigateToNormalViewCommand = new RelayCommand(() =>
                    {
                        ExecuteNavigateToNormalView();                           
                    });
                }
                return myNavigateToNormalViewCommand;
            }
        }

        private void ExecuteNavigateToNormalView()
        {
            Logger.Instance().Trace("ExecuteNavigateToNormalView");
            // Only a request is raised; whether the view actually changes is left to the
            // subscriber.
            var args = new ActivateTRMViewEventArgs(TRMView.Normal);
            ActivateTRMView(this, args);
        }


        RelayCommand<string> myHelpCommand;

        /// <summary>
        /// Command method for handling users selecting the Help command in the UI
        /// </summary>
        public ICommand HelpCommand
        {
            get
            {
                if(myHelpCommand == null)
                {
                    myHelpCommand = new RelayCommand<string>((o) =>
                    {
                        ExecuteProgramHelp(o);
                    });
                }
                return myHelpCommand;
            }
        }

        private void ExecuteProgramHelp(string param)
        {
            // The command parameter is passed through unchanged as the help topic to show.
            HelpService.Instance.DisplayHelp(HelpType.ProgramHelpType, param, false, false);
        }

        RelayCommand myStartNewReturnCommand=null;
        /// <summary>
        /// Commmand method for handling users starting new returns via the UI or keyboard shortcut command
        /// </summary>
        public ICommand StartNewReturnCommand
        {
            get
            {
                if (myStartNewReturnCommand == null)
                {
                    myStartNewReturnCommand = new RelayCommand(() =>
                    {
                        ExecuteStartNewReturnCommand();
                    });
                }
                return myStartNewReturnCommand;
            }
        }

        /// <summary>
        /// Execute the StartNewReturn Command, optionally to first navigate the user to a group return selection screen to allow the starting of
        /// multiple returns at once.
        /// </summary>
        virtual protected void ExecuteStartNewReturnCommand()
        {
            // Checking the trace level first avoids building the message when tracing is off.
            if (Logger.Instance().IsTraceEnabled())
                Logger.Instance().Trace($"ExecuteStartNewReturnCommand");

            var config = ConfigManager.GetConfiguration(ConfigConst.WntaConfiguration);
            // The setting defaults to false, so when it is absent the return is started at once
            // rather than via the group selection screen.
            if (config.GetBoolean("Intuit.Dalvevik.Quaroria.UseCase.HomeBase.TaxReturnManager.ShowGroupSelection", false))
            {
                ExecuteNavigateToGroupSelectView();
            }
            else
            {
                // The return mode comes from GetReturnMode, so subclasses choose which product the
                // new return uses without overriding this method.
                var args = new NewTaxReturnEventArgs(GetReturnMode());
                UseCaseMeditor.CommandMediator.Publish("Intuit.Dalvevik.Quaroria.UseCase.Commands.NewTaxReturn", this, args);
            }
        }

        /// <summary>
        /// Executes navigation to the GroupSelect View
        /// </summary>
        protected void ExecuteNavigateToGroupSelectView()
        {
            Logger.Instance().Trace("ExecuteNavigateToGroupSelectView");
            var args = new ActivateTRMViewEventArgs(TRMView.GroupSelect);
            ActivateTRMView(this, args);
        }

        /// <summary>
        /// Gets the TaxReturnMode (i.e. type of return product) used in processing new commands.
        /// </summary>
        protected virtual TaxReturnMode GetReturnMode()
        {
            // Ord is the default mode for any subclass that does not override this.
            return TaxReturnMode.Normal;
        }
    }

}
