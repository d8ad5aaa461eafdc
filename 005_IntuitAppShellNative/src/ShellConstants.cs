/*
 * A single shared string constant naming the shell.
 */
namespace Intuit.AppShell.Native
{
    public class ShellConstants
    {
        public const string shell = "EmbeddedShell";
    }
}
