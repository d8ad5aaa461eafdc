using System;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// The Data that is required when processing an MSI package is captured by this class.
    /// </summary>
    public class MsiPackageVariable : InstallVariable , ICloneable
    {
        //product code of the Msi as seen in the registry
        private string m_productCode;

        //Msi install order
        private int m_installOrder;

        /// <summary>
        /// Val corresponding to whether the MSI should show in add /remove
        /// </summary>
        private bool m_showInAddRemove;

        //version of the Msi
        private string m_version;

        //description of the Msi
        private string m_description;

        //Command line args empty for most msis
        private string m_commandLineArgs;

        //Optional Preinstall patch
        private string m_preinstallPatch;

        //Optional publishing package
        private string m_publishingPackage;

        /// <summary>
        /// Constructor forr MsiPackage - from the bootstrap manifest a Msi package entry is captured
        /// </summary>
        /// <param name="name">name of the Msi package - typically ProductName defined in the MSI.</param>
        /// <param name="path">path is the relative path of the Msi.</param>
        /// <param name="productcode">installer product code.</param>
        /// <param name="installOrder">loc of install order.</param>
        /// <param name="showInAddRem">if Set to true show in Add Remove list else not.</param>
        /// <param name="version">name is the version of Msi defined in the Msi package.</param>
        /// <param name="description">Description of the Msi defined in the manifest of Msi.</param>
        /// <param name="cmdLineArgs">arg is the command line args - typically empty.</param>
        public MsiPackageVariable(string name, string path, string productcode, int installOrder, bool showInAddRem, string version, string description, string cmdLineArgs)
            : base(name, path)
        {
            // The package path is stored as the base Value, so MsiPackagePath and Value read and
            // write the same field.
            this.m_productCode = productcode;
            this.m_installOrder = installOrder;
            this.m_showInAddRemove = showInAddRem;
            this.m_version = version;
            this.m_description = description;
            this.m_commandLineArgs = cmdLineArgs;
        }

        /// <summary>
        /// Gets or sets the msi preinstall patch.
        /// </summary>
        /// <value>
        /// The msi preinstall patch.
        /// </value>
        public string MsiPreinstallPatch
        {
            get
            {
                // Null until a caller sets it. The constructor does not take it.
                return m_preinstallPatch;
            }
            set
            {
                m_preinstallPatch = value;
            }
        }

        /// <summary>
        /// Gets or sets the publishing package.
        /// </summary>
        /// <value>
        /// The publishing package.
        /// </value>
        public string PublishingPackage
        {
            get
            {
                // Null until a caller sets it. The constructor does not take it.
                return m_publishingPackage;
            }
            set
            {
                m_publishingPackage = value;
            }
        }

        /// <summary>
        /// relative path of the Msi package
        /// </summary>
        public string MsiPackagePath
        {
            // Returns null if Value was set to something other than a string through the base
            // setter.
            get { return m_value as string; }
            set { m_value = value; }

        }

        /// <summary>
        /// installer product code
        /// </summary>
        public string MsiProductCode
        {
            get { return m_productCode; }
        }

        /// <summary>
        /// InstallOrder loc
        /// </summary>
        public int InstallOrder
        {
            // Stored as given, with no range or duplicate check.
            get { return m_installOrder; }
        }

        /// <summary>
        /// Val corresponding to whether the MSI should be shown in the installed applications list
        /// </summary>
        public bool ShowInAddRemove
        {
            get { return m_showInAddRemove; }
        }

        /// <summary>
        /// version of the Msi defined in the Msi package
        /// </summary>
        public string MsiVersion
        {
            get { return m_version; }

        }

        /// <summary>
        /// Description of the Msi defined in the manifest of Msi
        /// </summary>
        public string Description
        {
            get { return m_description; }

        }

        /// <summary>
        /// command line args - typically empty
        /// </summary>
        public string CommandLineArgs
        {
            get { return m_commandLineArgs; }
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="right">The right.</param>
        private MsiPackageVariable(MsiPackageVariable right)
            : base(right)
        {
            // Copies every field. The path travels with the base copy of
            // Value.
            this.m_productCode = right.MsiProductCode;
            this.m_installOrder = right.InstallOrder;
            this.m_showInAddRemove = right.ShowInAddRemove;
            this.m_version = right.MsiVersion;
            this.m_description = right.Description;
            this.m_commandLineArgs = right.CommandLineArgs;
            this.m_preinstallPatch = right.MsiPreinstallPatch;
            this.m_publishingPackage = right.PublishingPackage;
        }

        /// <summary>
        /// This method is the implementation of the <see cref="T:System.ICloneable"/> interface.
        /// </summary>
        /// <returns>
        /// A new MsiPackageVariable that is a clone of the current instance.
        /// </returns>
        public override Object Clone()
        {
            // Overrides the base Clone so the copy stays an MsiPackageVariable.
            MsiPackageVariable var = new MsiPackageVariable(this);
            return var;
        }
    }
}
