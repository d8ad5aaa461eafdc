namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    using System.Collections.Generic;

    /// <summary>
    /// Defines the ITaxReturnStates interface.
    /// </summary>
    public interface ITaxReturnStates
    {
        /// <summary>
        /// Refresh method.
        /// </summary>
        void Refresh();

        /// <summary>
        /// Gets All States.
        /// </summary>
        List<IState> AllStates { get; }

        /// <summary>
        /// Gets Not supported states.
        /// </summary>
        List<IState> NotSupportedStates { get; }

        /// <summary>
        /// Gets states with no e-filing required.
        /// </summary>
        IList<IState> NoEFilingRequiredStates { get; }

        /// <summary>
        /// Gets installed states.
        /// </summary>
        List<IState> InstalledStates { get; }

        /// <summary>
        /// Gets part of return states.
        /// </summary>
        List<IState> PartOfReturnStates { get; }

        /// <summary>
        /// Gets states with income taxes.
        /// </summary>
        List<IState> IncomeTaxStates { get; }

        /// <summary>
        /// Gets user specified states.
        /// </summary>
        List<IState> UserSpecifiedStates { get; }

        /// <summary>
        /// Add a state to the return.
        /// </summary>
        /// <param name="formsetId">The return to add a state to.</param>
        /// <returns>Returns a boolean value, true if added, false if not.</returns>
        bool AddStateToReturnByFormsetId(string formsetId);

        /// <summary>
        /// Add a state to the return.
        /// </summary>
        /// <param name="postalCode">The return to add a state to.</param>
        /// <returns>Returns a boolean value, true if added, false if not.</returns>
        bool AddStateToReturnByPostalCode(string postalCode);

        /// <summary>
        /// Add a state to the return.
        /// </summary>
        /// <param name="mctCode">The return to add a state to.</param>
        /// <returns>Returns a boolean value, true if added, false if not.</returns>
        bool AddStateToReturnByMCTCode(string mctCode);
    }
}
