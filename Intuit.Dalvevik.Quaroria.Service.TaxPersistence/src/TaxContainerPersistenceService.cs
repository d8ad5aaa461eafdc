namespace Intuit.Dalvevik.Quaroria.Service.TaxPersistence
{
    using System.IO;
    using System.Text;
    using Intuit.Dalvevik.Map;
    using Intuit.Dalvevik.Map.Factory;
    using Intuit.Dalvevik.Quaroria.Persistence;
    using Intuit.Dalvevik.Quaroria.Service.Authentication;
    using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

    /// <summary>
    /// Keeps tax returns in tax containers (part 011's ZipContainer): the return's TaxML, from the
    /// registered ITaxDocument, is the container's TAXML document, encrypted with the key of the
    /// return's password (TaxContainerAuthenticationManager); opening hands the TaxML to the
    /// registered ITaxDataModelService, which builds the return.
    /// </summary>
    public class TaxContainerPersistenceService : ITaxContainerPersistenceService
    {
        private static readonly TaxContainerPersistenceService instance = new TaxContainerPersistenceService();

        private string iamAccountName;

        public static TaxContainerPersistenceService Instance
        {
            get { return instance; }
        }

        public int PswdReminderCount { get; set; }

        private static TaxContainerAuthenticationManager Authentication
        {
            get { return TaxContainerAuthenticationManager.Instance; }
        }

        public void InitializeTaxContainerPersistence()
        {
            Authentication.ResetTaxContainerAuthenticationProperties();
            this.iamAccountName = null;
            this.PswdReminderCount = 0;
        }

        /// <summary>
        /// Opens the container named by the context with the password that the user gave (the
        /// context's credentials, else the current password). When that does not open it, an
        /// AuthenticationServiceOperationException tells why (CredentialsRequired, InvalidPassword),
        /// and the caller asks the user for the password.
        /// </summary>
        public TaxReturnProject CreateTaxReturnProject(CreateTaxReturnProjectContext context)
        {
            string taxML;
            using (ZipContainer container = new ZipContainer())
            {
                container.OpenContainerAndPrepareManifest(context.PersistenceName);
                SecurityData security = container.SecurityData;
                string password = context.Credentials != null && !string.IsNullOrEmpty(context.Credentials.Password) ? context.Credentials.Password : Authentication.Password;
                if (!Authentication.SetDocumentKey(container, security, password))
                {
                    Logger.Instance().Warn("FileIO.TaxContainerPersistenceService.WrongPassword");
                    container.CloseContainer();
                    AuthenticationResultCode code = string.IsNullOrEmpty(password) ? AuthenticationResultCode.CredentialsRequired : AuthenticationResultCode.InvalidPassword;
                    throw AuthenticationServiceOperationException.BuildAuthenticationServiceOperationException((int)code, "The return's password does not open it", "TaxContainerPersistenceService", "CreateTaxReturnProject", this.GetType().FullName);
                }

                // The next save keeps the return's password.
                Authentication.SecurityData = security;
                if (security != null)
                {
                    Authentication.Password = password;
                }

                this.iamAccountName = container.IAMUserNameForPasswordProtectedContainer;
                taxML = Encoding.UTF8.GetString(container.GetDocument(EntityType.TAXML).DocumentContent);
                container.CloseContainer();
            }

            context.TaxMLData = taxML;
            context.IsTaxMLFile = true;
            TaxReturnProject project = Ioc.Resolve<ITaxDataModelService>().CreateTaxReturnProject(context);
            if (project != null)
            {
                project.PersistenceName = context.PersistenceName;
                project.Dirty = false;
            }

            return project;
        }

        /// <summary>
        /// Writes the return to the container named by the context, with the current password.
        /// </summary>
        public TaxReturnProject PersistTaxReturnProject(PersistTaxReturnProjectContext context)
        {
            this.Write(context.PersistenceName);
            ITaxDataModelService taxService = Ioc.TryResolve<ITaxDataModelService>();
            TaxReturnProject project = taxService == null ? null : taxService.ActiveTaxReturnProject;
            if (project == null || project.Id != context.TaxReturnProjectId)
            {
                project = new TaxReturnProject(context.RuntimeId, context.TaxReturnProjectId);
            }

            project.PersistenceName = context.PersistenceName;
            project.Name = Path.GetFileNameWithoutExtension(context.PersistenceName);
            project.Dirty = false;
            return project;
        }

        /// <summary>
        /// Writes a copy of the return (for a problem report) without changing the open return.
        /// </summary>
        public void PersistDiagnosticTaxReturnProject(PersistTaxReturnProjectContext context)
        {
            this.Write(context.PersistenceName);
        }

        public void SetTaxReturnDirty(PersistTaxReturnProjectContext context, bool dirty)
        {
            ITaxDataModelService taxService = Ioc.TryResolve<ITaxDataModelService>();
            TaxReturnProject project = taxService == null ? null : taxService.ActiveTaxReturnProject;
            if (project != null && project.Id == context.TaxReturnProjectId)
            {
                project.Dirty = dirty;
            }
        }

        /// <summary>
        /// Takes the password that the user has given (Authentication.Password) for the return; true
        /// when this changes the return's protection, which then needs saving.
        /// </summary>
        public bool AddPasswordToTaxContainerReturn(TaxReturnProject activeTaxReturn)
        {
            string password = Authentication.Password;
            if (string.IsNullOrEmpty(password))
            {
                return false;
            }

            SecurityData current = Authentication.SecurityData;
            if (current != null && Authentication.SetDocumentKey(new ZipContainer(), current, password))
            {
                return false;
            }

            Authentication.SecurityData = TaxContainerAuthenticationManager.CreateSecurityData(password);
            activeTaxReturn.Dirty = true;
            return true;
        }

        public void RemovePasswordFromTaxContainerReturn()
        {
            Authentication.ResetTaxContainerAuthenticationProperties();
        }

        /// <summary>
        /// Whether to offer the user a password: only for returns that have none.
        /// </summary>
        public bool ShowPasswordDialog()
        {
            return Authentication.SecurityData == null;
        }

        public void PasswordProtectContainerWithIAMAccount(string iamAccountUserName)
        {
            this.iamAccountName = iamAccountUserName;
        }

        public string GetIamAccountName()
        {
            return this.iamAccountName;
        }

        public string GetPasswordData()
        {
            return Authentication.SecurityData == null ? null : Authentication.SecurityData.HashedPassword;
        }

        public string GetQuestionData()
        {
            return Authentication.SecurityData == null ? null : Authentication.SecurityData.SecurityQuestion;
        }

        /// <summary>
        /// Ties the return to the signed-in account when it has a password, and unties it when not.
        /// </summary>
        public void AddOrRemoveIntuitIdentityToTaxContainerReturn(TaxReturnProject activeTaxReturn)
        {
            if (Authentication.SecurityData == null)
            {
                this.iamAccountName = null;
            }

            activeTaxReturn.Dirty = true;
        }

        private void Write(string path)
        {
            string taxML = Ioc.Resolve<ITaxDocument>().GetTaxML();
            using (ZipContainer container = new ZipContainer())
            {
                SecurityData security = Authentication.SecurityData;
                Authentication.SetDocumentKey(container, security, Authentication.Password);
                container.OpenContainerToPutDocuments(path);
                container.SecurityData = security;
                container.IAMUserNameForPasswordProtectedContainer = this.iamAccountName;
                container.PutDocument(new DocumentContext { DocumentType = EntityType.TAXML, DocumentContent = Encoding.UTF8.GetBytes(taxML) });
                container.SaveContainer();
            }
        }
    }
}
