namespace Intuit.Dalvevik.Quaroria.UseCase
{
    using System;

    /// <summary>
    /// The header text of the password dialog.
    /// </summary>
    public enum PasswordHeaderTextEnum
    {
        SavePasswordHeaderText,
        ChangePasswordHeaderText,
    }

    /// <summary>
    /// Tells that the return's password is to be set (the PasswordChanged command).
    /// </summary>
    public class PasswordChangeArgs : EventArgs
    {
        public PasswordHeaderTextEnum PasswordText { get; set; }
    }
}
