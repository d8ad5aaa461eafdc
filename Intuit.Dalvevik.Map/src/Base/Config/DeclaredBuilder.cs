namespace Intuit.Dalvevik.Map.Base.Config
{
    using System;

    /// <summary>
    /// A configuration entry that a declared object needs is missing.
    /// </summary>
    public class ConfigModuleException : Exception
    {
        public ConfigModuleException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// The declared type can't be found or created.
    /// </summary>
    public class DeclaredObjectModelException : Exception
    {
        public DeclaredObjectModelException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Creates the object that a configuration declares under a key: the value is an
    /// assembly-qualified type name ("Namespace.Type, Assembly"), created with its default constructor.
    /// </summary>
    public static class DeclaredBuilder
    {
        public static object ObjectFromConfig(string configurationName, string key)
        {
            string typeName = ConfigManager.GetString(configurationName, key, null);
            if (string.IsNullOrEmpty(typeName))
            {
                throw new ConfigModuleException("No type is declared under " + key + " in " + configurationName);
            }

            try
            {
                return Activator.CreateInstance(Type.GetType(typeName, true));
            }
            catch (Exception e)
            {
                throw new DeclaredObjectModelException("Can't create " + typeName + " declared under " + key, e);
            }
        }
    }
}
