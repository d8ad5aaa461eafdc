/*
 * Models one survey question with its text, identifier, candidate answers and chosen answer. A
 * bound control passes the picked item to SelectedItemChangedCommand, which stores it in
 * SelectedAnswer.
 */
using Intuit.Dalvevik.Map.ViewModel;
using Intuit.Dalvevik.Quaroria.Service.Interface;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using Intuit.Dalvevik.Map.Mediator;
using System.Windows.Input;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel
{
    public class SurveyItem
    {
        public string Question { get; set; }
        public string QuestionID { get; set; }
        public ObservableCollection<SimpleNameValue> Answers { get; set; }
        public SimpleNameValue SelectedAnswer { get; set; }

        private RelayCommand<object> mySelectedItemChangedCommand;
        public ICommand SelectedItemChangedCommand
        {
            get
            {
                // The command is created on first read and reused afterwards, so every binding
                // gets the same instance.
                if (mySelectedItemChangedCommand == null)
                {
                    mySelectedItemChangedCommand = new RelayCommand<object>(o =>
                    {
                        ExecuteSelectedItemChanged(o);
                    });
                }
                return mySelectedItemChangedCommand;
            }
        }

        private void ExecuteSelectedItemChanged(object param)
        {
            // A parameter that is not a SimpleNameValue, including null, sets SelectedAnswer to
            // null.
            this.SelectedAnswer = param as SimpleNameValue;
        }
    }
}
