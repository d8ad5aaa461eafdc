namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Wpf.SmallBiz
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Binds the "No" of a yes/no choice to the view model's yes answer, turned over both ways.
    /// </summary>
    public class NotConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
