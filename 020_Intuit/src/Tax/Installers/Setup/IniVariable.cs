using System;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// Installer variable that is saved to an INI file
    /// </summary>
    public class IniVariable : InstallVariable , ICloneable
    {
        // Inifile
        private string m_iniFile;

        // section
        private string m_section;

        /// <summary>
        /// Constructs the Ini Variable.
        /// </summary>
        /// <param name="name">name of the Ini variable is the key name.</param>
        /// <param name="value">value of the ini variable is the value of the keyname</param>
        /// <param name="inifile">where should  the variable be saved</param>
        /// <param name="section">under which section of the inifile should the variable be saved</param>
        public IniVariable(string name, object value, string inifile, string section)
            : base(name, value)
        {
            // Name is the INI key and Value is its value. The file and section are fixed after
            // construction and carried over by Clone.
            m_iniFile = inifile;
            m_section = section;
        }

        /// <summary>
        /// Val corresponding to the installted product's INI  file
        /// </summary>
        public string IniFile
        {
            get { return m_iniFile; }
        }

        /// <summary>
        /// Val corresponding to the installted product's INI file section
        /// </summary>
        public string Section
        {
            get { return m_section; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="right">The right.</param>
        private IniVariable(IniVariable right)
            : base(right)
        {
            // Runs after the base copy of name and value. The value object is shared with the
            // source, not duplicated.
            m_iniFile = right.IniFile;
            m_section = right.Section;
        }

        /// <summary>
        /// This method is the implementation of the <see cref="T:System.ICloneable"/> interface.
        /// </summary>
        /// <returns>
        /// A new IniVariable that is a clone of the current instance.
        /// </returns>
        public override object Clone()
        {
            // Overrides the base Clone so the copy keeps the IniVariable type and its INI
            // location.
            IniVariable var = new IniVariable(this);
            return var;
        }
    }
}
