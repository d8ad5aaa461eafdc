namespace Intuit.Dalvevik.Quaroria.Service.Authentication.Authentication.WPF
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Intuit.Dalvevik.Map.ViewModel;
    using Intuit.Dalvevik.Quaroria.UseCase;

    /// <summary>
    /// The password of a return file to open, asked of the user.
    /// </summary>
    public class PromptForCredentialsViewModel : ViewModelBase
    {
        public PromptForCredentialsViewModel(string fileName, AuthenticationCredentialsData credentials)
        {
            this.FileName = fileName;
            this.Credentials = credentials ?? new AuthenticationCredentialsData();
        }

        public string FileName { get; private set; }

        public AuthenticationCredentialsData Credentials { get; private set; }
    }

    /// <summary>
    /// Asks the password of a return: OK (true) with the password in the view model's Credentials.
    /// </summary>
    public class PromptForCredentialsView : Window
    {
        public PromptForCredentialsView(PromptForCredentialsViewModel viewModel)
        {
            this.DataContext = viewModel;
            PasswordBox password = new PasswordBox { MinWidth = 200 };
            StackPanel body = new StackPanel();
            body.Children.Add(new TextBlock { Text = "Enter the password of " + System.IO.Path.GetFileName(viewModel.FileName) });
            body.Children.Add(password);
            DialogLayout.Build(this, "Password", body,
                DialogLayout.Button(this, "OK", true, () => viewModel.Credentials.Password = password.Password),
                DialogLayout.Button(this, "Cancel", false));
        }
    }

    /// <summary>
    /// Sets (twice the same) or removes the password of the open return; the password goes to
    /// TaxContainerAuthenticationManager for the next save.
    /// </summary>
    public class ModifyCredentialsView : Window
    {
        public ModifyCredentialsView(bool isForced)
        {
            PasswordBox password = new PasswordBox { MinWidth = 200 };
            PasswordBox again = new PasswordBox { MinWidth = 200 };
            TextBlock message = new TextBlock();
            StackPanel body = new StackPanel();
            body.Children.Add(new TextBlock { Text = isForced ? "Your return's password must be set again." : "Password" });
            body.Children.Add(password);
            body.Children.Add(new TextBlock { Text = "Confirm password" });
            body.Children.Add(again);
            body.Children.Add(message);
            Button ok = new Button { Content = "OK", IsDefault = true, MinWidth = 75 };
            ok.Click += (sender, e) =>
            {
                if (password.Password.Length == 0 || password.Password != again.Password)
                {
                    message.Text = "The passwords don't match.";
                    return;
                }

                TaxContainerAuthenticationManager.Instance.Password = password.Password;
                this.DialogResult = true;
            };
            Button remove = DialogLayout.Button(this, "Remove Password", true, () =>
            {
                TaxContainerAuthenticationManager.Instance.ResetTaxContainerAuthenticationProperties();
                this.OnRemovePasswordPressed?.Invoke();
            });

            // Only the forced dialog offers password removal (the controller hears it only there).
            remove.Visibility = isForced ? Visibility.Visible : Visibility.Collapsed;
            DialogLayout.Build(this, "Password", body, ok, remove, DialogLayout.Button(this, "Cancel", false));
        }

        public event Action OnRemovePasswordPressed;
    }

    /// <summary>
    /// Tells that the return's password protection must be renewed: Update (true) or Not now (false).
    /// </summary>
    public class SecurityEnhancement : Window
    {
        public SecurityEnhancement()
        {
            TextBlock text = new TextBlock { Text = "This return uses an older password protection. Set its password again to renew it.", TextWrapping = TextWrapping.Wrap, MaxWidth = 360 };
            DialogLayout.Build(this, "Password protection", text, DialogLayout.Button(this, "Update", true), DialogLayout.Button(this, "Not now", false));
        }
    }
}
