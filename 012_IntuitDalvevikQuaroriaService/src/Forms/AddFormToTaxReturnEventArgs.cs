/*
 * Event arguments that carry one ContainerTemplate to handlers; the property only reads and writes
 * a private field with no checks, so it can hold null.
 */
using System;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    public class AddFormToTaxReturnEventArgs : EventArgs
    {
        #region public properties

        public Intuit.Dalvevik.Quaroria.Service.TaxDataModel.ContainerTemplate TemplateToCreate
        {
            get { return myTemplatetoCreate; }
            set { myTemplatetoCreate = value; }
        }
        #endregion

        #region private members

        private Intuit.Dalvevik.Quaroria.Service.TaxDataModel.ContainerTemplate myTemplatetoCreate;
        #endregion
    }
}
