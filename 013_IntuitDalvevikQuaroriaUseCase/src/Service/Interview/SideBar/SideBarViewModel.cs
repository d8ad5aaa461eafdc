/*
 * Keeps the side bar's current topic in step with interview navigation. The constructor subscribes
 * to a named mediator event, and each event stores the sender's text and raises a change
 * notification. Unload removes the subscription and should be called once the bar is done with it.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Interview.Interview.ViewModel
{
    using System;
    using Intuit.Dalvevik.Map.ViewModel;
    using Intuit.Dalvevik.Quaroria.Kernel;

    /// <summary>
    /// The side bar's state: it follows the interview's navigation while loaded.
    /// </summary>
    public class SideBarViewModel : ViewModelBase
    {
        private const string NavigationChanged = "Intuit.Dalvevik.Quaroria.Service.Interview.NavigationChanged";

        public SideBarViewModel()
        {
            ServiceMediator.EventMediator.Subscribe(NavigationChanged, this.OnNavigationChanged);
        }

        public string CurrentTopic { get; private set; }

        /// <summary>
        /// Stops following the interview.
        /// </summary>
        public void Unload()
        {
            ServiceMediator.EventMediator.Unsubscribe(NavigationChanged, this.OnNavigationChanged);
        }

        private void OnNavigationChanged(object sender, EventArgs e)
        {
            // The topic comes from the sender, not the event args. A null sender gives an empty
            // string through Convert.ToString.
            this.CurrentTopic = Convert.ToString(sender);
            this.OnPropertyChanged("CurrentTopic");
        }
    }
}
