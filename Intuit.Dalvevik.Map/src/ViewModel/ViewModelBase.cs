namespace Intuit.Dalvevik.Map.ViewModel
{
    using System.ComponentModel;

    /// <summary>
    /// The base of the view models: tells bound views of changed properties.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
