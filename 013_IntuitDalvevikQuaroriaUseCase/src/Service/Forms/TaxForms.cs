namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    using System;

    /// <summary>
    /// Reaches the forms of the calculation engine.
    /// </summary>
    public interface IFormsAccessor
    {
        IForms Forms { get; }
    }

    /// <summary>
    /// The control that hosts a shown form.
    /// </summary>
    public interface IFormsViewControlAccessor
    {
    }

    /// <summary>
    /// The forms of the engine registered as IForms.
    /// </summary>
    public class CoreFormsAccessor : IFormsAccessor
    {
        public IForms Forms
        {
            get { return Intuit.Dalvevik.Map.Factory.Ioc.Resolve<IForms>(); }
        }
    }

    /// <summary>
    /// The forms of the open return: asks forms mode to show a form or an itemization, to close all
    /// forms or to refresh their errors.
    /// </summary>
    public class TaxForms
    {
        public TaxForms(IFormsAccessor formsAccessor)
        {
            this.FormsAccessor = formsAccessor ?? new CoreFormsAccessor();
        }

        public static TaxForms Instance { get; set; }

        public event EventHandler<FormsDisplayEventArgs> DisplayForm;
        public event EventHandler<ItemizationDisplayEventArgs> DisplayItemization;
        public event EventHandler CloseAllOpenedForms;
        public event EventHandler RefreshFormErrors;

        public IFormsAccessor FormsAccessor { get; private set; }

        public TaxHistoryData TaxHistory
        {
            get { return this.FormsAccessor.Forms.TaxHistory; }
        }

        public string GetFormId(string formCopyAddress)
        {
            return this.FormsAccessor.Forms.GetFormId(formCopyAddress);
        }

        public void ShowForm(FormsDisplayEventArgs args)
        {
            this.DisplayForm?.Invoke(this, args);
        }

        public void ShowItemization(ItemizationDisplayEventArgs args)
        {
            this.DisplayItemization?.Invoke(this, args);
        }

        public void CloseAllForms()
        {
            this.CloseAllOpenedForms?.Invoke(this, EventArgs.Empty);
        }

        public void RefreshErrors()
        {
            this.RefreshFormErrors?.Invoke(this, EventArgs.Empty);
        }
    }
}
