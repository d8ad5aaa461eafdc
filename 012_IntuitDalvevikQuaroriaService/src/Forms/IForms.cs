/*
 * Gives access to tax history data, to the names of the summary and history forms and to form ids,
 * plus debug fill-all hooks. It raises events that ask views to display, close or refresh forms
 * and itemizations.
 */
using System;

namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    public interface IForms
    {
        TaxHistoryData TaxHistory { get; set; }
 
        //Property to enable/disable Debug->FillAll menu item
        bool EnableDebugMenuFillAll(string FormAddress);

        //Debug_Menu FillAll(Just the Fields not PrintCheckboxes)
        void DebugMenuFillAllFields(bool PrintCheckboxFlag, string FormAddress);
        
        string GetStateTaxSummaryForm();
        string GetTaxHistoryForm();
        string GetFormId(string formCopyAddress);

        event EventHandler<FormsDisplayEventArgs> DisplayForm;
        event EventHandler<System.EventArgs> CloseAllOpenedForms;
        event EventHandler<ItemizationDisplayEventArgs> DisplayItemization;
        event EventHandler<System.EventArgs> RefreshFormErrors;
        event EventHandler<System.EventArgs> DebugMenuPromptUser;
    }
}
