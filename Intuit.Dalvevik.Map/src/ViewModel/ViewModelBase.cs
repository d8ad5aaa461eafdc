namespace Intuit.Dalvevik.Map.ViewModel
{
    using System.ComponentModel;

    /// <summary>
    /// The base of the view models: tells bound views of changed properties.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Whether the view model is created by a designer, not the running program.
        /// </summary>
        protected bool IsInDesignMode
        {
            get { return LicenseManager.UsageMode == LicenseUsageMode.Designtime; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

namespace Intuit.Dalvevik.Map.ViewModel
{
    /// <summary>
    /// Where a view model is created: in the running program, or in a designer.
    /// </summary>
    public enum ViewExecutionContext
    {
        Runtime,
        Design,
    }
}
