/*
 * Models an update delivered as a set of MSI products: it keeps the product list that AddProduct
 * fills, and when UseApplicableContentOnly is true it narrows that list, the file content and the
 * size to products whose IsApplicable is true. Install, InstallableContentSizeInBytes and
 * CalculateTimeEstimate all read the same list through GetProductsToInstall, so they agree on what
 * will be installed. Install hands a product to an MsiInstallProvider rooted at the package's
 * files subdirectory and runs it through DoInstall; with nothing to install it raises the
 * completion event itself.
 */
namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.Content
{
    using Intuit.Jalrato.Esd.Core.Portable.Definitions;
    using Intuit.Jalrato.Esd.Core.Specific.Installation;
    using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;
    using Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced;
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Windows.Forms;

    internal class MicrosoftInstallerSetUpdatePackage : UpdatePackage
    {
        /// <summary>
        /// Backing list for Products and AddProduct; Products returns this same instance, so items
        /// added by either path are seen by every reader.
        /// </summary>
        internal List<MsiInfo> mProducts = new List<MsiInfo>();

        public MicrosoftInstallerSetUpdatePackage()
        {
        }

        public override bool IsAdministratorRequiredToInstall
        {
            get
            {
                // MSIs always require admin for installation, even if they are per-user/no-UAC.
                mLog.Debug("IsAdministratorRequiredToInstall = true (MSI update)");
                return true;
            }
        }

        public override void Install(bool userSolicited, IWin32Window ownerWindow, out bool userCanceled)
        {
            userCanceled = false;
            // When UseApplicableContentOnly is set and no product is applicable, this list is
            // empty and there is nothing to install.
            List<MsiInfo> msiProducts = GetProductsToInstall();
            if (msiProducts.Count == 0)
            {
                mLog.Debug("No products to install (MSI update)");
                // Completion is raised with RestartType.None and no provider run, so callers
                // waiting on the event still get a result on the empty path.
                OnInstallCompletedEvent(null, false, RestartType.None, false);
                return;
            }

            MsiInstallProvider msi = new MsiInstallProvider(GetFilesSubDirectory());
            msi.Product = msiProducts[0];
            DoInstall(msi, userSolicited, ownerWindow, out userCanceled);
        }

        /// <summary>
        /// When filtering, builds a new list of the applicable products in stored order; otherwise
        /// returns mProducts itself, not a copy, so a caller that changes the result changes the
        /// package.
        /// </summary>
        private List<MsiInfo> GetProductsToInstall()
        {
            List<MsiInfo> msiProducts;
            if (UseApplicableContentOnly == true)
            {
                msiProducts = new List<MsiInfo>();
                foreach(MsiInfo candidate in mProducts)
                {
                    if (candidate.IsApplicable == true)
                    {
                        msiProducts.Add(candidate);
                    }
                }
            }
            else
            {
                msiProducts = mProducts;
            }

            return msiProducts;
        }

        internal override FileContentData FileContent
        {
            get
            {
                if (UseApplicableContentOnly == true)
                {
                    // Delegates to MsiInfo.GetApplicableContentData with the full product list and
                    // the base content, under the same flag that filters products in
                    // GetProductsToInstall.
                    return MsiInfo.GetApplicableContentData(mProducts, base.FileContent);
                }
                return base.FileContent;
            }
            set
            {
                base.FileContent = value;
            }
        }

        public override long InstallableContentSizeInBytes
        {
            get 
            {
                List<MsiInfo> productsToInstall = GetProductsToInstall();
                // Sums TotalSize over the list Install uses; e.g. with filtering on and products
                // of 40 and 60 bytes applicable and a third not, the total is 100. An empty list
                // gives 0.
                long total = 0;
                foreach(MsiInfo product in productsToInstall)
                {
                    total+= product.TotalSize;
                }
                return total;
            }
        }

        public override TimeSpan? CalculateTimeEstimate()
        {
            return CalculateTimeEstimate(this.InstallableContentSizeInBytes);
        }

        internal List<MsiInfo> Products
        {
            get
            {
                return mProducts;
            }
        }

        internal void AddProduct(MsiInfo product)
        {
            mProducts.Add(product);
        }

        private static readonly ApiLogger mLog = ApiLogger.GetInstance(MethodInfo.GetCurrentMethod().DeclaringType);
    }
}
