using System.Collections.ObjectModel;
using System.IO;

namespace Intuit.Jalrato.Esd.Core.Specific.Installation.Fix1612
{
    /// <summary>
    /// Mends Windows Installer error 1612 ("the installation source for this product is not
    /// available"): registers each product's recorded install folder again as its source.
    /// </summary>
    public class Fix1612
    {
        public void Fix(Collection<MsiProductGroupInfo> productGroups)
        {
            foreach (MsiProductGroupInfo group in productGroups)
            {
                foreach (MsiProductInfo product in group.Products)
                {
                    string source = MsiHelper.GetProductInfo(product.ProductCode, "InstallSource");
                    if (source.Length > 0 && Directory.Exists(source))
                    {
                        MsiHelper.AddProductSource(product.ProductCode, source);
                    }
                }
            }
        }
    }
}
