using System;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// Variable that is used by the installer
    /// </summary>
    public class InstallVariable : ICloneable
    {
        /// <summary>
        /// Value
        /// </summary>
        protected object m_value;

        /// <summary>
        /// Name
        /// </summary>
        protected string m_name;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public InstallVariable(string name, object value)
        {
            // Base for every installer variable. The name is fixed after construction, while Value
            // stays settable.
            m_name = name;
            m_value = value;
        }

        /// <summary>
        /// Name of the variable
        /// </summary>
        public string Name
        {
            get { return m_name; }
        }

        /// <summary>
        /// Value of the variable
        /// </summary>
        public object Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="right">The right.</param>
        protected InstallVariable(InstallVariable right)
        {
            // Shallow copy: the name and the value object are shared with the source, so a change
            // inside a mutable value shows in both.
            m_name = right.Name;
            m_value = right.Value;
        }

        /// <summary>
        /// This method is the implementation of the <see cref="T:System.ICloneable"/> interface.
        /// </summary>
        /// <returns>
        /// A new InstallVariable that is a clone of the current instance.
        /// </returns>
        public virtual object Clone()
        {
            // Every subclass overrides Clone with its own copy constructor so the clone keeps the
            // derived type and its extra fields. A subclass that did not would get back a plain
            // InstallVariable.
            InstallVariable var = new InstallVariable(this);
            return var;
        }
    }

    /// <summary>
    /// Defines the specific properties of the msi installvariable
    /// </summary>
    public class MsiInstallVariable : InstallVariable, ICloneable
    {
        /// <summary>
        /// Initializes a new instance of the MsiInstallVariable class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public MsiInstallVariable(string name, object value)
            : base(name, value)
        { }

        /// <summary>
        /// Initializes a new instance of the MsiInstallVariable class. 
        /// constructor
        /// </summary>
        /// <param name="right">The right.</param>
        private MsiInstallVariable(MsiInstallVariable right)
            : base(right)
        { }

        /// <summary>
        /// This method is the implementation of the <see cref="T:System.ICloneable"/> interface.
        /// </summary>
        /// <returns>
        /// A new MsiInstallVariable that is a clone of the current instance.
        /// </returns>
        public override object Clone()
        {
            // MsiInstallVariable adds no fields. Its Clone exists only so the copy stays an
            // MsiInstallVariable.
            MsiInstallVariable var = new MsiInstallVariable(this);
            return var;
        }
    }
}
