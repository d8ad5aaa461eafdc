namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    using Intuit.Dalvevik.Quaroria.Service.Authentication;

    /// <summary>
    /// Defines the ITransferReturnService interface.
    /// </summary>
    public interface ITransferReturnService
    {
        /// <summary>
        /// Gets the formset ID of the state version corresponding to the source federal return
        /// </summary>
        /// <param name="context">The tax return context to convert</param>
        /// <returns>Returns formset ID of the state version corresponding to the source federal return</returns>
        string GetFederalSourceConversionFormsetId(TaxReturnProjectContext context);

        /// <summary>
        /// Transfers the state return.
        /// </summary>
        /// <param name="context">The prior return file name.</param>
        /// <returns>Returns true if transfer was successful.</returns>
        bool TransferReturn(TransferTaxReturnProjectContext context);

        /// <summary>
        /// Completes the current state return calculations.
        /// </summary>
        void CompleteCalculations();

        /// <summary>
        /// Gets the form field value.
        /// </summary>
        /// <param name="context">The field context.</param>
        /// <param name="formField">The formatted form field.</param>
        /// <returns>Returns the form field value.</returns>
        string GetFormFieldValue(TaxReturnProjectContext context, string formField);

        /// <summary>
        /// Gets whether the return has fields enough to be considered "named".
        /// </summary>
        /// <param name="context">The return containing the fields to be tested.</param>
        /// <returns>Returns whether the return has fields enough to be considered "named".</returns>
        bool IsUnnamedTaxFile(TaxReturnProjectContext context);

        /// <summary>
        /// Gets the formset if for the taxDocument file using the passed in Helper class.
        /// </summary>
        /// <param name="filename">The file name.</param>
        /// <param name="credentials">The current credentials.</param>
        /// <param name="helper">ITransferHelper.</param>
        /// <returns>Returns formsetId.</returns>
        string GetFormsetIDFromFile(string filename, AuthenticationCredentialsData credentials, ITransferHelper helper);
    }
}
