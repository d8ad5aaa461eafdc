// Stand-in for ConfigUXv4, the configuration program that 001 (AlsaRioConfig) starts from the
// global assembly cache; the real program is not part of this source. It tells which version ran
// with which arguments, and returns the number of arguments as its exit code.
// install.sh builds it in a given version and installs it into a cache.
using System;

namespace Intuit.Jalrato.Esd.WinClient.Application.ConfigUXv4
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            Console.WriteLine("ConfigUXv4 " + typeof(Program).Assembly.GetName().Version + " ran with: " + string.Join(" ", args));
            return args.Length;
        }
    }
}
