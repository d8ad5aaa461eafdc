using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal
{
    /// <summary>
    /// Adds nothing to its base beyond passing the navigation object through.
    /// </summary>
    public class RegistrationIndividualViewModel : RegistrationBaseViewModel
    {
        /// <summary>
        /// Initializes an instance of the RegistrationIndividualViewModel class.
        /// </summary>
        /// <param name="navigation">Page navigation interface object</param>
        public RegistrationIndividualViewModel(IUserControlNavigation navigation)
            : base(navigation)
        {
        }
    }
}
