namespace Intuit.Dalvevik.Quaroria.UseCase
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// The plain layout of the dialogs written in code: a body over a right-aligned row of buttons.
    /// </summary>
    internal static class DialogLayout
    {
        public static void Build(Window window, string title, UIElement body, params Button[] buttons)
        {
            window.Title = title;
            window.SizeToContent = SizeToContent.WidthAndHeight;
            StackPanel row = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            foreach (Button button in buttons)
            {
                row.Children.Add(button);
            }

            DockPanel panel = new DockPanel { Margin = new Thickness(8) };
            DockPanel.SetDock(row, Dock.Bottom);
            panel.Children.Add(row);
            panel.Children.Add(body);
            window.Content = panel;
        }

        /// <summary>A button that runs the action and then closes the window with the result.</summary>
        public static Button Button(Window window, string text, bool? result, Action action = null)
        {
            Button button = new Button { Content = text, IsDefault = result == true, IsCancel = result == false, MinWidth = 75 };
            button.Click += (sender, e) =>
            {
                action?.Invoke();
                window.DialogResult = result;
            };
            return button;
        }
    }
}
