namespace Intuit.Dalvevik.Quaroria.Service.TaxPersistence
{
    using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

    /// <summary>
    /// Defines the ITaxContainerPersistenceService interface.
    /// </summary>
    public interface ITaxContainerPersistenceService
    {
        /// <summary>
        /// Gets or sets PswdReminderCount.
        /// </summary>
        int PswdReminderCount { get; set; }

        /// <summary>
        /// Persists a tax return project.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>Returns the tax return project.</returns>
        TaxReturnProject PersistTaxReturnProject(PersistTaxReturnProjectContext context);

        /// <summary>
        /// Persists a diagnostic tax return project.
        /// </summary>
        /// <param name="context">The context.</param>
        void PersistDiagnosticTaxReturnProject(PersistTaxReturnProjectContext context);

        /// <summary>
        /// Creates a tax return project.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>Returns the tax return project.</returns>
        TaxReturnProject CreateTaxReturnProject(CreateTaxReturnProjectContext context);

        /// <summary>Initializes this instance.</summary>
        void InitializeTaxContainerPersistence();

        /// <summary>
        /// Passwords the protect container with IAM account.
        /// </summary>
        /// <param name="iamAccountUserName">Name of the iam account user.</param>
        void PasswordProtectContainerWithIAMAccount(string iamAccountUserName);

        /// <summary>
        /// Gets the name of the iam account.
        /// </summary>
        /// <returns>Returns the IAM account name.</returns>
        string GetIamAccountName();

        /// <summary>
        /// Gets cached encrypted password data.
        /// </summary>
        /// <returns>Returns encrypted string.</returns>
        string GetPasswordData();

        /// <summary>
        /// Gets cached encrypted question data.
        /// </summary>
        /// <returns>Returns encrypted string.</returns>
        string GetQuestionData();

        /// <summary>Sets the tax return dirty.</summary>
        /// <param name="context">Persist the tax return project context.</param>
        /// <param name="dirty">if set to <c>true</c> [dirty].</param>
        void SetTaxReturnDirty(PersistTaxReturnProjectContext context, bool dirty);

        /// <summary>
        /// Adds or removes intuit identity to tax container return.
        /// </summary>
        /// <param name="activeTaxReturn">The active tax return.</param>
        void AddOrRemoveIntuitIdentityToTaxContainerReturn(TaxReturnProject activeTaxReturn);

        /// <summary>
        /// Adds the password to tax container return.
        /// </summary>
        /// <param name="activeTaxReturn">The active tax return.</param>
        /// <returns>Whether the password was added to tax container return.</returns>
        bool AddPasswordToTaxContainerReturn(TaxReturnProject activeTaxReturn);

        /// <summary>
        /// Removes the password from tax container return.
        /// </summary>
        void RemovePasswordFromTaxContainerReturn();

        /// <summary>
        /// Shows the password dialog.
        /// </summary>
        /// <returns>Whether the dialog has opened.</returns>
        bool ShowPasswordDialog();
    }
}
