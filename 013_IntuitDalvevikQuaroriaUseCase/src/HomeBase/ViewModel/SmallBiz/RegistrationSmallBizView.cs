/*
 * Extends registration with small-business fields. RegistrationSmallBizData holds the business
 * name and position. RegistrationSmallBizViewModel fills a fixed list of positions for selection.
 * When registration data is stored, it copies both fields into the presenter's user data after the
 * base class has stored its own.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Map.Logging;
using Intuit.Dalvevik.Map.Mediator;
using Intuit.Dalvevik.Map.Notification;
using Intuit.Dalvevik.Quaroria.Common.Exceptions;
using Intuit.Dalvevik.Quaroria.Common.Resources;
using Intuit.Dalvevik.Quaroria.Presentation;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz
{
    public class RegistrationSmallBizData
    {
        public RegistrationSmallBizData()
        {
            // Both fields start empty rather than null, so StoreRegData copies empty strings when
            // nothing was entered.
            BusinessName = string.Empty;
            Position = string.Empty;
        }

        public string BusinessName { get; set; }

        public string Position { get; set; }
    }

    class RegistrationSmallBizViewModel : RegistrationBaseViewModel
    {
        public RegistrationSmallBizViewModel(IUserControlNavigation navigation) : base(navigation)
        {
            RegSmallBizData = new RegistrationSmallBizData();

            LoadPositions();
        }

        private void LoadPositions()
        {
            // The first entry has an empty Value and acts as the no-choice placeholder; every
            // other entry uses the same text for Name and Value.
            ObservableCollection<SimpleNameValue> positions = new ObservableCollection<SimpleNameValue>
            {
                new SimpleNameValue() { Name = "Choose...", Value = "" },
                new SimpleNameValue() { Name = "Owner", Value = "Owner" },
                new SimpleNameValue() { Name = "Co-Owner", Value = "Co-Owner" },
                new SimpleNameValue() { Name = "Partner", Value = "Partner" },
                new SimpleNameValue() { Name = "Manager", Value = "Manager" },
                new SimpleNameValue() { Name = "Office Manager", Value = "Office Manager" },
                new SimpleNameValue() { Name = "Accountant", Value = "Accountant" },
                new SimpleNameValue() { Name = "Bookkeeper", Value = "Bookkeeper" },
                new SimpleNameValue() { Name = "Admin. Assistant", Value = "Admin. Assistant" },
                new SimpleNameValue() { Name = "Secretary", Value = "Secretary" },
                new SimpleNameValue() { Name = "Other", Value = "Other" }
            };
            Positions = positions;
        }

        internal override void StoreRegData()
        {
            // Base data is stored first, then the small-business values are written into the same
            // RegUserData.
            base.StoreRegData();

            // update registration data with SmallBiz data
            mRegPresenter.RegUserData.BusinessNameValue = RegSmallBizData.BusinessName;
            mRegPresenter.RegUserData.PositionValue = RegSmallBizData.Position;
        }

        public ObservableCollection<SimpleNameValue> Positions { get; set; }

        public RegistrationSmallBizData RegSmallBizData { get; set; }
    }
}
