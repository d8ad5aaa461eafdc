/*
 * Holds the control shown as the home view and notifies bindings when it changes; SimpleNameValue
 * pairs a display name with any value.
 */
using Intuit.Dalvevik.Map.ViewModel;
using System.Windows.Controls;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel
{
    public class HomeBaseViewModel : ViewModelBase
    {
        public HomeBaseViewModel()
        {

        }

        private UserControl myViewContent;
        public UserControl ViewContent
        {
            get
            {
                return myViewContent;
            }
            set
            {
                myViewContent = value;
                // The string must match the property name exactly for bindings to refresh.
                OnPropertyChanged("ViewContent");
            }
        }
    }

    public class SimpleNameValue
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }
}
