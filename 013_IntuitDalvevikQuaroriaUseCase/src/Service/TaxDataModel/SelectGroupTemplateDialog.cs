namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel.TaxDataModel
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Intuit.Dalvevik.Map.ViewModel;
    using Intuit.Dalvevik.Quaroria.UseCase;

    /// <summary>
    /// The templates a new return may be made from, and the one chosen.
    /// </summary>
    public class SelectGroupTemplateViewModel : ViewModelBase
    {
        public SelectGroupTemplateViewModel(TaxReturnPresenter presenter)
        {
            this.GroupTemplates = presenter.GroupTemplates;
        }

        public IList<GroupTemplate> GroupTemplates { get; private set; }

        public string SelectedGroupTemplateId { get; set; }

        /// <summary>Whether one of the templates is chosen.</summary>
        public bool hasValidSelectedGroupTemplate
        {
            get { return this.GroupTemplates.Any(template => template.Id == this.SelectedGroupTemplateId); }
        }
    }

    /// <summary>
    /// Asks which template a new return is made from.
    /// </summary>
    public class SelectGroupTemplateDialog : Window
    {
        public SelectGroupTemplateDialog(TaxReturnPresenter presenter)
        {
            this.ViewModel = new SelectGroupTemplateViewModel(presenter);
            this.DataContext = this.ViewModel;
            ListBox list = new ListBox { ItemsSource = this.ViewModel.GroupTemplates, DisplayMemberPath = "Title" };
            list.SelectionChanged += (sender, e) => this.ViewModel.SelectedGroupTemplateId = (list.SelectedItem as GroupTemplate)?.Id;
            DialogLayout.Build(this, "Choose a return", list, DialogLayout.Button(this, "OK", true), DialogLayout.Button(this, "Cancel", false, () => this.ViewModel.SelectedGroupTemplateId = null));
        }

        public SelectGroupTemplateViewModel ViewModel { get; private set; }
    }
}
