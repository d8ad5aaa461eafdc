// Stand-in for the forms renderer (the WPF views that draw tax forms from their render model and
// the lists around them, and the render and interaction models): plain windows and controls that
// hold what part 013's forms mode hands them and raise the requests it subscribes to; no form is
// drawn, no field is known.
namespace Intuit.Dalvevik.Quaroria.Service.Forms.Forms.WPF
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Intuit.Dalvevik.Map.Mediator;
    using Intuit.Dalvevik.Quaroria.Service.Forms.Forms.ViewModel;
    using Intuit.Dalvevik.Quaroria.Service.Forms.RenderModel;
    using Intuit.Dalvevik.Quaroria.Service.Help;
    using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

    /// <summary>
    /// One form copy, shown from its render model; its requests go to forms mode.
    /// </summary>
    public class WpfFormView : UserControl, IDisposable
    {
        public WpfFormView(string formCopyAddress, int fieldIndex, int elementIndex, IFormRenderModel renderModel, IFormInteractionModel interactionModel, string displayName)
        {
            this.FormCopyAddress = formCopyAddress;
            this.InteractionModel = interactionModel;
            this.ViewModel = new FormViewModel();
            this.FormCommandsVM = new FormCommandsViewModel();
            this.Content = new TextBlock { Text = displayName };
            this.SetActiveFieldElementFocus(fieldIndex, elementIndex);
        }

        public event EventHandler<FormsDisplayEventArgs> RequestCloseForm;
        public event EventHandler<FormsDisplayEventArgs> RequestDisplayForm;
        public event EventHandler<DisplayHelpEventArgs> RequestDisplayHelp;
        public event EventHandler<ItemizationDisplayEventArgs> RequestDisplayItemization;
        public event EventHandler<FormsDisplayEventArgs> RequestLinkForm;
        public event EventHandler<FormsDisplayEventArgs> RequestNextFormError;
        public event EventHandler<FormsDisplayEventArgs> RequestNextFormField;
        public event EventHandler<FormsDisplayEventArgs> RequestPreviousFormError;
        public event EventHandler<EventArgs> RequestPrintForm;
        public event EventHandler<FormsDisplayEventArgs> RequestRemoveForm;

        public string FormCopyAddress { get; private set; }

        public IFormInteractionModel InteractionModel { get; private set; }

        public FormViewModel ViewModel { get; private set; }

        public FormCommandsViewModel FormCommandsVM { get; private set; }

        public ContextMenu FieldContextMenu { get; set; }

        public bool ShowAddressToolTips { get; set; }

        public bool ShowBottomBar { get; set; }

        public bool SetFocusFirstTextBox { get; set; }

        public int ActiveFieldIndex { get; private set; }

        public int ActiveElementIndex { get; private set; }

        public void SetActiveFieldElementFocus(int fieldIndex, int elementIndex)
        {
            this.ActiveFieldIndex = fieldIndex;
            this.ActiveElementIndex = elementIndex;
        }

        /// <summary>
        /// Asks forms mode to close this form.
        /// </summary>
        public void Close()
        {
            this.RequestCloseForm?.Invoke(this, new FormsDisplayEventArgs { FormCopyAddress = this.FormCopyAddress });
        }

        public void Dispose()
        {
            this.Content = null;
        }
    }

    /// <summary>The errors of the open return, with the selected one.</summary>
    public class FormErrorView : UserControl
    {
        public FormErrorView(TaxForms taxForms)
        {
            this.ViewModel = new FormErrorViewModel(taxForms);
            this.DataContext = this.ViewModel;
        }

        public FormErrorViewModel ViewModel { get; private set; }
    }

    /// <summary>The errors of the open return in a window of their own.</summary>
    public class FormErrorWindow : Window
    {
        public FormErrorWindow(TaxForms taxForms)
        {
            this.ViewModel = new FormErrorViewModel(taxForms);
            this.DataContext = this.ViewModel;
            this.Title = "Form errors";
        }

        public FormErrorViewModel ViewModel { get; private set; }
    }

    /// <summary>The supporting details (itemization) of a field, over a form view in ContentPanel.</summary>
    public class ItemizationWindow : Window
    {
        public ItemizationWindow(string formAddress, IFormInteractionModel interactionModel, ICommand estimateCommand)
        {
            this.ViewModel = new ItemizationViewModel { FormAddress = formAddress, EstimateCommand = estimateCommand };
            this.ContentPanel = new Border();
            this.Content = this.ContentPanel;
            this.Title = "Supporting Details";
        }

        public Border ContentPanel { get; private set; }

        public ItemizationViewModel ViewModel { get; private set; }
    }

    /// <summary>A window that shows one summary form in ContentPanel.</summary>
    public class StateTaxSummaryView : Window
    {
        public StateTaxSummaryView()
        {
            this.ContentPanel = new Border();
            this.Content = this.ContentPanel;
            this.Title = "State Tax Summary";
        }

        public Border ContentPanel { get; private set; }
    }

    public class TaxSummaryView : Window
    {
        public TaxSummaryView()
        {
            this.Title = "Tax Summary";
        }
    }

    /// <summary>The tax history of the return, in a form view.</summary>
    public class TaxHistoryView : Window
    {
        public TaxHistoryView(TaxHistoryData history, bool useLegacyForm, WpfFormView formView)
        {
            this.History = history;
            this.Content = formView;
            this.Title = "Tax History";
        }

        public TaxHistoryData History { get; private set; }
    }

    /// <summary>The return's data as a list; an entry opens its form.</summary>
    public class TaxDataView : Window
    {
        public TaxDataView(ITaxDataService taxDataService)
        {
            this.ViewModel = new TaxDataViewModel { TaxDataService = taxDataService };
            this.DataContext = this.ViewModel;
            this.Title = "My Tax Data";
        }

        public TaxDataViewModel ViewModel { get; private set; }
    }

    /// <summary>Lists the forms that can be added; the chosen one is shown.</summary>
    public class AddFormNavigationWindow : Window
    {
        public AddFormNavigationWindow()
        {
            this.ViewModel = new FormListViewModel();
            this.DataContext = this.ViewModel;
            ListBox forms = new ListBox { DisplayMemberPath = "ShortName" };
            forms.SetBinding(ItemsControl.ItemsSourceProperty, "Forms");
            forms.SelectionChanged += (sender, e) =>
            {
                this.ViewModel.ChooseForm(((ContainerTemplate)forms.SelectedItem).Id);
                this.Close();
            };
            this.Content = forms;
            this.Title = "Add a form";
        }

        public FormListViewModel ViewModel { get; private set; }
    }

    /// <summary>Lists every form of the return; the chosen one is shown.</summary>
    public class OpenAnyFormWindow : Window
    {
        public OpenAnyFormWindow()
        {
            this.ViewModel = new FormListViewModel();
            this.DataContext = this.ViewModel;
            ListBox forms = new ListBox { DisplayMemberPath = "ShortName" };
            forms.SetBinding(ItemsControl.ItemsSourceProperty, "Copies");
            forms.SelectionChanged += (sender, e) =>
            {
                this.ViewModel.Choose(((ContainerCopy)forms.SelectedItem).Address);
                this.Close();
            };
            this.Content = forms;
            this.Title = "Open a form";
        }

        public FormListViewModel ViewModel { get; private set; }
    }

    /// <summary>The forms of the open return, listed by name.</summary>
    public class OpenFormsView : UserControl
    {
        public OpenFormsView()
        {
            this.ViewModel = new OpenFormsViewModel();
            this.DataContext = this.ViewModel;
            ListBox forms = new ListBox { DisplayMemberPath = "ShortName" };
            forms.SetBinding(ItemsControl.ItemsSourceProperty, "Forms");
            this.Content = forms;
        }

        public OpenFormsViewModel ViewModel { get; private set; }
    }
}

namespace Intuit.Dalvevik.Quaroria.Service.Forms.Forms.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Intuit.Dalvevik.Map.ViewModel;
    using Intuit.Dalvevik.Quaroria.Service.Forms;
    using Intuit.Dalvevik.Quaroria.Service.Forms.Forms.WPF;
    using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

    public class FormViewModel : ViewModelBase
    {
        public bool UseDefaultZoom { get; set; }
    }

    public class FormCommandsViewModel : ViewModelBase
    {
        public FormCommandsViewModel()
        {
            this.ItemizationContextMenu = new ContextMenu();
        }

        public bool AllowItemization { get; set; }

        public ICommand EstimateCommand { get; set; }

        public ContextMenu ItemizationContextMenu { get; private set; }
    }

    /// <summary>The errors of the return (from TaxForms) and the field selected among them.</summary>
    public class FormErrorViewModel : ViewModelBase
    {
        private readonly TaxForms taxForms;

        public FormErrorViewModel(TaxForms taxForms)
        {
            this.taxForms = taxForms;
        }

        public event EventHandler<FormsDisplayEventArgs> ShowForm;
        public event EventHandler<FormsDisplayEventArgs> RequestNextFormError;
        public event EventHandler<FormsDisplayEventArgs> RequestPreviousFormError;

        public bool IsExpanded { get; set; }

        public ValueAddress SelectedFormField { get; set; }

        public void ForceRefresh()
        {
            this.OnPropertyChanged(null);
        }
    }

    public class ItemizationViewModel : ViewModelBase
    {
        public event EventHandler<Intuit.Dalvevik.Quaroria.Service.Help.DisplayHelpEventArgs> RequestItemizationHelp;
        public event EventHandler<EventArgs> RequestPrintItemization;

        public string FormAddress { get; set; }

        public ICommand EstimateCommand { get; set; }
    }

    public class TaxDataViewModel : ViewModelBase
    {
        public event EventHandler<FormsDisplayEventArgs> ShowForm;
        public event EventHandler SwitchToInterviewMode;

        public ITaxDataService TaxDataService { get; set; }

        public bool FormsModeActive { get; set; }
    }

    /// <summary>A list of forms to choose from; the choice is raised as ShowForm.</summary>
    public class FormListViewModel : ViewModelBase
    {
        public event EventHandler<FormsDisplayEventArgs> ShowForm;

        public CreateContainerCopyContext ContainerCopyContext { get; set; }

        /// <summary>The forms of the open return's form set, as the engine lists them.</summary>
        public IList<ContainerTemplate> Forms
        {
            get
            {
                ITaxDataModelService engine = Intuit.Dalvevik.Map.Factory.Ioc.Resolve<ITaxDataModelService>();
                return engine.EnumerateContainerTemplates(new EnumerateContainerTemplatesContext(engine.ActiveTaxReturnProject.RuntimeId)).SelectMany(list => list.Templates).ToList();
            }
        }

        /// <summary>The form copies of the open return.</summary>
        public IList<ContainerCopy> Copies
        {
            get { return new OpenFormsViewModel().Forms; }
        }

        public void Choose(string formCopyAddress)
        {
            this.ShowForm?.Invoke(this, new FormsDisplayEventArgs { FormCopyAddress = formCopyAddress });
        }

        /// <summary>Asks for a form: forms mode makes or finds its copy.</summary>
        public void ChooseForm(string formTemplateAddress)
        {
            this.ShowForm?.Invoke(this, new FormsDisplayEventArgs { FormTemplateAddress = formTemplateAddress });
        }
    }

    /// <summary>The open return's forms; errors are found through the interaction model.</summary>
    public class OpenFormsViewModel : ViewModelBase, IDisposable
    {
        public event EventHandler<FormsDisplayEventArgs> ShowForm;
        public event EventHandler ShowFormErrors;

        public ValueAddress ActiveCopyContext { get; private set; }

        /// <summary>The form copies of the open return, as the engine lists them.</summary>
        public IList<ContainerCopy> Forms
        {
            get
            {
                ITaxDataModelService engine = Intuit.Dalvevik.Map.Factory.Ioc.Resolve<ITaxDataModelService>();
                return engine.ActiveTaxReturnProject == null ? new List<ContainerCopy>()
                    : engine.EnumerateContainerCopies(new EnumerateContainerCopiesContext(engine.ActiveTaxReturnProject)).SelectMany(list => list.Containers).ToList();
            }
        }

        /// <summary>Selects a form; the list is read again (a form may have been added).</summary>
        public void SetActiveCopyContext(ValueAddress address)
        {
            this.ActiveCopyContext = address;
            this.OnPropertyChanged(null);
        }

        /// <summary>Lists the forms of the form set; the chosen one is shown through ShowForm.</summary>
        public void ShowAddFormDialog()
        {
            AddFormNavigationWindow formWindow = new AddFormNavigationWindow();
            formWindow.ViewModel.ShowForm += (sender, e) => this.ShowForm?.Invoke(this, e);
            formWindow.ShowDialog();
        }

        /// <summary>
        /// The next field in error after the start (or before it), in this copy or the next ones;
        /// the renderer knows no errors, so there is none.
        /// </summary>
        public FieldDescriptor FindNextCopyWithErrors(FieldDescriptor start, bool wrap, bool forward)
        {
            return null;
        }

        public void ForceRefresh()
        {
            this.OnPropertyChanged(null);
        }

        public void Dispose()
        {
            this.ShowForm = null;
        }
    }
}

namespace Intuit.Dalvevik.Quaroria.Service.Forms.Forms.WPF
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Intuit.Dalvevik.Map.ViewModel;

    /// <summary>The documents attached to the return; its button goes back to the interview.</summary>
    public class AttachmentsView : Window
    {
        public AttachmentsView()
        {
            this.ViewModel = new AttachmentsViewModel();
            this.DataContext = this.ViewModel;
            Button back = new Button { Content = "Back to the interview" };
            back.Click += (sender, e) =>
            {
                this.ViewModel.GoToInterview();
                this.Close();
            };
            this.Content = back;
            this.Title = "Attachments";
        }

        public AttachmentsViewModel ViewModel { get; private set; }
    }

    public class AttachmentsViewModel : ViewModelBase
    {
        public event EventHandler SwitchToInterviewMode;

        public void GoToInterview()
        {
            this.SwitchToInterviewMode?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Intuit.Dalvevik.Quaroria.Service.Forms.RenderModel
{
    using System;
    using System.Collections.Generic;
    using System.Windows;

    /// <summary>The render model of a form: no form is drawn, so it has no primitives.</summary>
    public class FormRenderModel : IFormRenderModel
    {
        public event EventHandler<UpdateRenderModelEventArgs> RenderModelUpdated { add { } remove { } }

        public List<UIElement> Primitives { get; } = new List<UIElement>();

        public void UpdateRenderModel() { }

        public bool IsTableHorizontal(int tableIndex) { return false; }

        public void DisposeResources() { }

        public List<List<UIElement>> GetTableControls(int tableIndex) { return new List<List<UIElement>>(); }

        public List<UIElement> GetTableControls(int tableIndex, int iRow) { return new List<UIElement>(); }
    }

    /// <summary>
    /// The interaction model of the forms: a form's help address is its form ("form:copy" gives
    /// "form"); no field is drawn or in error, so none is found in any direction.
    /// </summary>
    public class FormInteractionModel : IFormInteractionModel
    {
        public event EventHandler<FormFieldValueEventArgs> FieldValueChanged { add { } remove { } }

        public string GetHelpAddress(string formAddress) { return (formAddress ?? string.Empty).Split(':')[0]; }

        public FieldDescriptor GetFieldInDirection(string formAddress, FieldDescriptor startingPoint, int fieldDirection, bool bOnlyErrors, bool bWraps) { return null; }

        public void PushFinalValue(string formAddress, int fieldIndex, int elementIndex, string finalValue) { }

        public void PushFinalValue(string formAddress, int fieldIndex, int elementIndex, bool finalValue) { }

        public void RequestValueUpdate(FormFieldValueEventArgs valueArgs) { }

        public void SetActiveContext(string formAddress, int fieldIndex, int elementIndex) { }

        public string GetActiveContext() { return string.Empty; }

        public bool CanInsertTableRow(string formAddress, int tableIndex, int rowIndex) { return false; }

        public bool InsertTableRow(string formAddress, int tableIndex, int rowIndex) { return false; }

        public int GetNumberTableRows(string formAddress, int tableIndex) { return 0; }

        public bool InsertTableRow(string formAddress, int tableIndex) { return false; }

        public void DeleteTableRow(string formAddress, int tableIndex, int rowIndex) { }

        public bool CanDeleteTableRow(string formAddress, int tableIndex, int rowIndex) { return false; }

        public void SortTable(string formAddress, int tableIndex) { }

        public bool CanSortTable(string formAddress, int tableIndex) { return false; }

        public FieldCopyContextAttributes GetEditFieldAttributes(string formAddress, int fieldIndex, int elementIndex) { return null; }

        public void SetEditFieldAttributes(FieldCopyContextAttributes copyAttributes, string formAddress, int fieldIndex, int elementIndex) { }

        public List<FieldDescriptor> GetFormFields(string formAddress) { return new List<FieldDescriptor>(); }

        public FieldDescriptor GetFirstField(string formAddress) { return null; }

        public FieldDescriptor GetFirstAssociatedField(string formAddress, FieldDescriptor startingPoint) { return null; }

        public FieldDescriptor GetNextField(string formAddress, FieldDescriptor startingPoint) { return null; }

        public FieldDescriptor GetPreviousField(string formAddress, FieldDescriptor startingPoint) { return null; }

        public bool CanExecuteGuideMe() { return false; }

        public void ExecuteGuideMe() { }
    }
}
