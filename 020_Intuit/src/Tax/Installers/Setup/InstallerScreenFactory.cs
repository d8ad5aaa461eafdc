/*
 * Creates an installer screen by reflection: it looks up the class named screenType in this
 * assembly's setup namespace and calls its constructor with the owner, the name, and the previous
 * and next screen names. A failed attempt is retried after a one-second sleep, up to five
 * attempts, and the fifth failure is logged and wrapped in an InstallerException.
 */
using System;
using System.Reflection;
using System.Threading;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// This class is a factory class for producinng installerscreen instances
    /// </summary>
    static class InstallerScreenFactory
    {
        public static InstallerScreen CreateInstallerScreen(string screenType, IInstallerScreenOwner owner, string name, string prev, string next)
        {
            int retryCount = 0;
            while (true)
            {
                try
                {

                    // CreateInstance returns null when no type has that name, and 'as' gives null
                    // for a type that is not an InstallerScreen. Neither case throws, so neither
                    // is retried.
                    return Assembly.GetExecutingAssembly().CreateInstance("Intuit.Tax.Installers.Setup." + screenType, false, BindingFlags.CreateInstance, null, new object[] { owner, name, prev, next }, null, null) as InstallerScreen;
                }
                catch (Exception e)
                {
                    retryCount++;
                    // retryCount reaches 5 on the fifth exception, so there are at most four
                    // one-second waits.
                    if (retryCount >= 5)
                    {
                        ApplicationUtils.WriteLiteLog(string.Format("Could not create screen: {0} exception {1}", screenType, e));
                        throw new InstallerException("Could not create screen: " + screenType, e);
                    }
                    else
                    {
                        //try after a second
                        Thread.Sleep(1000);
                    }
                }
            }

        }
    }
}
