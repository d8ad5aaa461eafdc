/*
 * Event data for a sign-in dialog: scope and user name are fixed at construction, while Result
 * stays publicly settable so a handler can set it.
 */
using System;

namespace Intuit.Dalvevik.Quaroria.Service.Authentication
{
    public class LoginDialogEventArgs : EventArgs
    {
        public LoginDialogEventArgs(ScopeType type, String userName)
        {
            ScopeType = type;
            UserName = userName;
        }

        public ScopeType ScopeType { get; private set; }
        public string UserName { get; private set; }
        public bool Result { get; set; }
    }
}
