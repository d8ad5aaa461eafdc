/*
 * Collects the user's business name and position through a RegistrationPresenter and writes them
 * to the preferences when DoneCommand runs. It then raises RegistrationDone so the home screen can
 * go on.
 */
namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel
{
    using System;
    using Intuit.Dalvevik.Map.Mediator;
    using Intuit.Dalvevik.Map.ViewModel;

    /// <summary>
    /// The registration screen: the user's details are stored, then RegistrationDone tells the home
    /// screen to go on.
    /// </summary>
    public abstract class RegistrationBaseViewModel : ViewModelBase
    {
        /// <summary>
        /// Created with the view model, so each registration screen edits its own fresh
        /// RegistrationUserData.
        /// </summary>
        protected readonly RegistrationPresenter mRegPresenter = new RegistrationPresenter();

        protected RegistrationBaseViewModel(IUserControlNavigation navigation)
        {
            this.Navigation = navigation;
        }

        public event EventHandler RegistrationDone;

        public IUserControlNavigation Navigation { get; private set; }

        /// <summary>
        /// Returns the presenter's own object, so the values bound here are the ones Store later
        /// writes.
        /// </summary>
        public RegistrationUserData RegUserData
        {
            get { return this.mRegPresenter.RegUserData; }
        }

        public RelayCommand DoneCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Stores first, so handlers of RegistrationDone find the preferences already
                    // written; the event is skipped when nobody has subscribed.
                    this.StoreRegData();
                    this.RegistrationDone?.Invoke(this, EventArgs.Empty);
                });
            }
        }

        /// <summary>
        /// Derived view models can override this to change or extend the write.
        /// </summary>
        internal virtual void StoreRegData()
        {
            this.mRegPresenter.Store();
        }
    }
}

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel
{
    using Intuit.Dalvevik.Map;
    using Intuit.Dalvevik.Quaroria.Kernel.Config;

    /// <summary>
    /// What the user registers.
    /// </summary>
    public class RegistrationUserData
    {
        public string BusinessNameValue { get; set; }

        public string PositionValue { get; set; }
    }

    /// <summary>
    /// Keeps the registration in the user's preferences.
    /// </summary>
    public class RegistrationPresenter
    {
        public RegistrationPresenter()
        {
            this.RegUserData = new RegistrationUserData();
        }

        public RegistrationUserData RegUserData { get; private set; }

        public void Store()
        {
            // A value never entered is saved as an empty string rather than skipped, so any name
            // stored earlier is overwritten.
            ConfigManager.SetString(ConfigConst.WntaPreferences, "Registration.BusinessName", this.RegUserData.BusinessNameValue ?? string.Empty);
            ConfigManager.SetString(ConfigConst.WntaPreferences, "Registration.Position", this.RegUserData.PositionValue ?? string.Empty);
        }
    }
}
