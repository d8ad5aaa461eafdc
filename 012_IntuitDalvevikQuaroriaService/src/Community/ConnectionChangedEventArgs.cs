/*
 * Connection-state event data; IsConnected keeps a public setter, so it can change after
 * construction.
 */
using System;

namespace Intuit.Dalvevik.Quaroria.Service.Community
{
   public class ConnectionChangedEventArgs : EventArgs
    {
      public ConnectionChangedEventArgs(bool isConnected)
        {
           IsConnected = isConnected;
        }

      public bool IsConnected
      {
         get;
         set;
      }
    }
}
