using System;
using System.Runtime.InteropServices;

namespace Intuit.Jalrato.Esd.WinClient.Application.AlsaRioConfig
{
    #region ComImport COM Interfaces
    /// <summary>
    /// Methods are declared in vtable order, so reordering or removing any of them would make calls
    /// land on the wrong native method.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)] 
    [Guid("CD193BC0-B4BC-11d2-9833-00C04FC31D2E")] 
    [CLSCompliant(false)]
    public interface IAssemblyName {
       /// <summary>
       /// PreserveSig makes each method return its HRESULT instead of throwing, so callers must
       /// check the result themselves.
       /// </summary>
       [PreserveSig]
       int SetProperty(uint PropertyId, IntPtr pvProperty, uint cbProperty);
 
       [PreserveSig]
       int GetProperty(uint PropertyId, IntPtr pvProperty, ref uint pcbProperty);
 
       [PreserveSig]
       int Finalize();
 
       [PreserveSig]
       int GetDisplayName(IntPtr szDisplayName, ref int pccDisplayName,  uint dwDisplayFlags);
 
       [PreserveSig]
       int BindToObject(
            Guid refIID, 
            IntPtr pUnkSink, 
            IntPtr pUnkContext,
            [MarshalAs(UnmanagedType.LPWStr)] string szCodeBase, 
            Int64 llFlags, 
            IntPtr pvReserved, 
            int cbReserved, 
            out IntPtr ppv);
 
       [PreserveSig]
       int GetName(ref int lpcwBuffer, IntPtr pwzName);
 
       [PreserveSig]
       int GetVersion(out int pdwVersionHi, out int pdwVersionLow);
 
       [PreserveSig]
       int IsEqual(IAssemblyName pName, int dwCmpFlags);
 
       [PreserveSig]
       int Clone( out IAssemblyName pName);
    }
    #endregion
 
    [Flags]
    internal enum ASM_DISPLAY_FLAGS {
        /// <summary>
        /// Display flags can be combined; a name includes only the parts whose flags are set.
        /// </summary>
        ASM_DISPLAYF_VERSION             = 0x1,
        ASM_DISPLAYF_CULTURE             = 0x2,
        ASM_DISPLAYF_PUBLIC_KEY_TOKEN    = 0x4,
        ASM_DISPLAYF_PUBLIC_KEY          = 0x8,
        ASM_DISPLAYF_CUSTOM              = 0x10,
        ASM_DISPLAYF_PROCESSORARCHITECTURE = 0x20,
        ASM_DISPLAYF_LANGUAGEID          = 0x40,
    }
 
    [Flags]
    public enum ASM_CACHE_FLAGS {
       /// <summary>
       /// Only ASM_CACHE_GAC (0x2) is passed by the finder, as the literal 2.
       /// </summary>
       ASM_CACHE_ZAP                 = 0x1,
       ASM_CACHE_GAC                 = 0x2,
       ASM_CACHE_DOWNLOAD            = 0x4,
    }

    /// <summary>
    /// Used to list Assemblies in the GAC
    /// </summary>
    [CLSCompliant(false)]
    public class FusionComApiInterop
    {
        /// <summary>
        /// Create an AssemblyName object to use for requesting Assembly info in the GAC later
        /// </summary>
        /// <param name="ppAssemblyNameObj">Resultant AssemblyName object</param>
        /// <param name="szAssemblyName">Name of the Assembly to search for</param>
        [DllImport("Fusion.dll", CharSet = CharSet.Auto)]
        public static extern int CreateAssemblyNameObject(
            out IAssemblyName ppAssemblyNameObj,
            string szAssemblyName,
            uint dwFlags,
            IntPtr pvReserved);

        /// <summary>
        /// Create an Assembly enumerator object to use for Enumerating Assemblies in the GAC later
        /// </summary>
        /// <param name="ppEnum">Resultant AssemblyEnum object for Enumeration.</param>
        /// <param name="pUnkReserved">IUnknown interface from where the assembly was loaded.  Can be null.</param>
        /// <param name="pName">AssemblyName object to restrict the search with.  Can be null to search all Assemblies in the GAC.</param>
        /// <param name="dwFlags">ASM_CACHE_FLAGS to restrict Enumeration to.</param>
        [DllImport("Fusion.dll", CharSet = CharSet.Auto)]
        public static extern int CreateAssemblyEnum(
            out IAssemblyEnum ppEnum,
            IntPtr pUnkReserved,
            IAssemblyName pName, 
            uint dwFlags, 
            IntPtr pvReserved);

        /// <summary>
        /// Get the full name of an AssemblyName
        /// </summary>
        public static string GetAssemblyFullName(IAssemblyName nativeAssemblyName)
        {
            // Requesting every display part gives a full name that AssemblyName can parse,
            // including version, culture and public key token.
            uint flags = (uint) (
                ASM_DISPLAY_FLAGS.ASM_DISPLAYF_VERSION |
                ASM_DISPLAY_FLAGS.ASM_DISPLAYF_CULTURE |
                ASM_DISPLAY_FLAGS.ASM_DISPLAYF_PUBLIC_KEY_TOKEN |
                ASM_DISPLAY_FLAGS.ASM_DISPLAYF_PUBLIC_KEY |
                ASM_DISPLAY_FLAGS.ASM_DISPLAYF_CUSTOM |
                ASM_DISPLAY_FLAGS.ASM_DISPLAYF_PROCESSORARCHITECTURE |
                ASM_DISPLAY_FLAGS.ASM_DISPLAYF_LANGUAGEID
                );

            int charBufferCapacity = 0;
            // The first call passes no buffer, so it only reports the needed length in characters
            // through charBufferCapacity.
            int hr = nativeAssemblyName.GetDisplayName(IntPtr.Zero, ref charBufferCapacity, flags);
            const int HRESULT_E_INSUFFICIENT_BUFFER = unchecked((int)0x8007007A);
 
            string assemblyFullName;
            // Any other HRESULT from the sizing call, including success, is treated as an error.
            if (hr == HRESULT_E_INSUFFICIENT_BUFFER) {
               // Successful result - requesting size of buffer
               const int cbChar = 2;
               // Capacity is in UTF-16 characters, two bytes each; for example, 60 characters
               // needs 120 bytes.
               IntPtr charBufferPointer = Marshal.AllocCoTaskMem(charBufferCapacity * cbChar);
               try {
                     // The second call uses the capacity returned by the first and fills the
                     // buffer with a null-terminated string.
                     hr = nativeAssemblyName.GetDisplayName(charBufferPointer, ref charBufferCapacity, flags);
                     Marshal.ThrowExceptionForHR(hr);
                     assemblyFullName = Marshal.PtrToStringUni(charBufferPointer);
               }
               finally {
                     // The buffer is freed even when ThrowExceptionForHR or the string read
                     // throws.
                     if (charBufferPointer != IntPtr.Zero) 
                     {
                        Marshal.FreeCoTaskMem(charBufferPointer);
                     }
               }
            }
            else {
               throw new COMException("Unexpected HRESULT", hr);
            }
 
            return assemblyFullName;
        }
    }
}
