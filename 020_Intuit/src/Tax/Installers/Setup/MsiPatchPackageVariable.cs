
/*
 * Wraps an MSI patch package as an install variable. The package path is passed to the base
 * constructor and read back from the inherited value field as a string, and the product code is
 * kept beside it. Clone copies both through the private copy constructor.
 */
namespace Intuit.Tax.Installers.Setup
{
    public class MsiPatchPackageVariable : InstallVariable, System.ICloneable
    {
        private string m_productCode;

        public MsiPatchPackageVariable(string name, string productcode, string path)
            : base(name, path)
        {
            m_productCode = productcode;
        }

        public string MsiPackagePath
        {
            // The `as` cast yields null instead of throwing when the stored value is not a string.
            get { return m_value as string; }
            set { m_value = value; }
        }

        public string MsiProductCode { get { return m_productCode; } }

        private MsiPatchPackageVariable(MsiPatchPackageVariable right)
            : base(right)
        {
            // The base copy constructor handles the inherited state, so only the product code has
            // to be copied here.
            m_productCode = right.MsiProductCode;
        }

        public override object Clone()
        {
            return new MsiPatchPackageVariable(this);
        }
    }
}
