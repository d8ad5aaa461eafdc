using System;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// Installer variable that is only used at runtime
    /// </summary>
    internal class RuntimeVariable : InstallVariable, ICloneable
    {
        /// <summary>
        /// Holds a name and value for the current run only. Overrides Clone so the copy keeps the
        /// RuntimeVariable type.
        /// </summary>
        public RuntimeVariable(string name , object value)
            : base(name, value)
        { }

        /// <summary>
        /// Initializes a new instance of the RuntimeVariable class. 
        /// constructor
        /// </summary>
        /// <param name="right">The right.</param>
        private RuntimeVariable(RuntimeVariable right)
            : base(right)
        { }

        /// <summary>
        /// This method is the implementation of the <see cref="T:System.ICloneable"/> interface.
        /// </summary>
        /// <returns>
        /// A new RuntimeVariable that is a clone of the current instance.
        /// </returns>
        public override object Clone()
        {
            RuntimeVariable var = new RuntimeVariable(this);
            return var;
        }
    }
}
