/*
 * Lists debug menu item names and goes to the item chosen by an integer index.
 */
using System;
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    public interface IDebugMenu
    {
        ICollection<String> DebugMenuItemList { get; }
        void GotoDebugMenuItem(int index);
    }
}
