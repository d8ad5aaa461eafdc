/*
 * Event arguments carrying a list of state strings. The constructor starts it as an empty list,
 * and the setter can replace it with any list or with null.
 */
using System;
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
  public class PredictedStateEventArgs : EventArgs
    {
      private IList<string> myPredictedStatesList;
      public PredictedStateEventArgs()
      {
          myPredictedStatesList = new List<string>();
      }
     
      public IList<string> PredictedStatesList
      {
          get { return myPredictedStatesList; }
          set { myPredictedStatesList = value; }
      }
    }
}
