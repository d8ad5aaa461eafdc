/*
 * Event data that carries one name string, set once in the constructor and exposed read-only
 * through Name.
 */
using System;

using Intuit.Tax.Installers.Mediator;

namespace Intuit.Tax.Installers.Setup
{
    public class ApplicationEventArgs : EventArgs
    {
        public string Name
        {
            get
            {
                return m_name;
            }
        }

        public ApplicationEventArgs(string name)
        {
            m_name = name;
        }

        private string m_name;
    }
}
