using System;
using System.Reflection;

namespace Intuit.Jalrato.Esd.Client.Common.Utilities
{
    public static class AssemblyUtilities
    {
        /// <summary>
        /// The assembly's file version (AssemblyFileVersionAttribute), or null when it has none.
        /// </summary>
        public static string GetFileVersion(Assembly assembly)
        {
            var attribute = (AssemblyFileVersionAttribute) Attribute.GetCustomAttribute(assembly, typeof(AssemblyFileVersionAttribute));
            return attribute == null ? null : attribute.Version;
        }
    }
}
