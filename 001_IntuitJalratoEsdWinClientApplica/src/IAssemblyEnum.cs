using System;
using System.Runtime.InteropServices;

namespace Intuit.Jalrato.Esd.WinClient.Application.AlsaRioConfig
{
    /// <summary>
    /// Fusion's enumerator over the assemblies in the cache. Only the first vtable method is
    /// declared, as only it is called.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("21B8916C-F28E-11D2-A473-00C04F8EF448")]
    public interface IAssemblyEnum
    {
        /// <summary>
        /// Returns S_OK (0) and the next assembly, or S_FALSE (1) at the end of the list.
        /// </summary>
        [PreserveSig]
        int GetNextAssembly(IntPtr pvReserved, out IAssemblyName ppName, int dwFlags);
    }
}
