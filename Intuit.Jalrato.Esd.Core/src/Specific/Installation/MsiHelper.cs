/*
 * Answers questions about installed Windows Installer products and their patches through the
 * MsiInterop calls, and adds network sources to them. Product queries all go through
 * GetProductInfo. Patch, sequencing and source calls first ask GetContext for the install context
 * in which the product is registered. Codes for an unknown product, property or patch become empty
 * text at the call site, and any other non-success code reaches Check, which throws MsiException.
 * DeterminePatchSequence copies each product's patch XML into unmanaged memory, lets Windows
 * Installer fill in an order, then reads it back and frees the memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;

namespace Intuit.Jalrato.Esd.Core.Specific.Installation
{
    /// <summary>
    /// Questions to Windows Installer about installed products and patches (over MsiInterop).
    /// Product codes are GUIDs in braces; an unknown product gives empty text, not an error.
    /// </summary>
    public static class MsiHelper
    {
        /// <summary>
        /// The order matters because GetContext returns the first context that answers, so a
        /// product registered both per-machine and per-user resolves to Machine.
        /// </summary>
        private static readonly MsiInterop.MsiInstallContext[] sContexts =
            { MsiInterop.MsiInstallContext.Machine, MsiInterop.MsiInstallContext.UserUnmanaged, MsiInterop.MsiInstallContext.UserManaged };

        /// <summary>
        /// Tells MsiDeterminePatchSequence that PatchData holds XML text rather than a file path.
        /// </summary>
        private const int MSIPATCH_DATATYPE_XMLBLOB = 2;

        /// <summary>
        /// Patch properties for GetPatchProperty.
        /// </summary>
        public static class InstallProperty
        {
            public const string DisplayName = "DisplayName";
            public const string InstallDate = "InstallDate";
            public const string LocalPackage = "LocalPackage";
            public const string MoreInfoURL = "MoreInfoURL";
            public const string Uninstallable = "Uninstallable";
        }

        /// <summary>
        /// Copied element by element into unmanaged memory in this field order, and PatchData is
        /// marshalled as a pointer to a native string. That string is why each element must later
        /// be released with DestroyStructure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct MsiPatchSequenceInfo
        {
            public string PatchData;
            public int PatchDataType;
            public int Order;
            public uint Status;
        }

        public static bool IsProductInstalled(string productCode)
        {
            // GetProductInfo turns an unknown product into empty text, so this returns false
            // without throwing, though other installer errors still raise MsiException.
            return GetProductVersion(productCode).Length > 0;
        }

        /// <summary>
        /// The installed version, e.g. "1.2.3"; empty when the product is not installed.
        /// </summary>
        public static string GetProductVersion(string productCode)
        {
            return GetProductInfo(productCode, "VersionString");
        }

        /// <summary>
        /// The folder the product is installed in; MsiException when it is not installed.
        /// </summary>
        public static string GetProductInstallLocation(string productCode)
        {
            // Without this check an unknown product would give an empty path instead of an error.
            if (!IsProductInstalled(productCode))
            {
                throw new MsiException(MsiInterop.ERROR_UNKNOWN_PRODUCT, "Windows Installer does not know the product " + productCode + ".", true);
            }
            return GetProductInfo(productCode, "InstallLocation");
        }

        public static string GetProductDisplayName(string productCode)
        {
            return GetProductInfo(productCode, "InstalledProductName");
        }

        /// <summary>
        /// False when the machine policy DisableLUAPatching forbids patching by non-administrators.
        /// </summary>
        public static bool IsNonAdministratorPatchingSupported()
        {
            // GetValue gives the default 0 when the value is missing and null when the key is
            // missing.
            object value = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Microsoft\Windows\Installer", "DisableLUAPatching", 0);
            // Only a DWORD equal to 1 disables patching; null, 0 or a value of another type such
            // as the string "1" counts as allowed.
            return !(value is int) || (int) value != 1;
        }

        /// <summary>
        /// False when the product turns off patching by non-administrators (MSIDISABLELUAPATCHING).
        /// </summary>
        public static bool DoesProductSupportNonAdministratorPatching(string productCode)
        {
            // For an unknown product the path is empty, so MsiOpenPackageEx fails and Check
            // throws.
            string package = GetProductInfo(productCode, "LocalPackage");
            IntPtr handle;
            Check(MsiInterop.MsiOpenPackageEx(package, MsiInterop.MSIOPENPACKAGEFLAGS.MSIOPENPACKAGEFLAGS_IGNOREMACHINESTATE, out handle), "open " + package);
            try
            {
                // Room for 16 characters plus the terminator, and there is no retry, so a longer
                // value gives ERROR_MORE_DATA and Check throws.
                int length = 16;
                StringBuilder value = new StringBuilder(length + 1);
                Check(MsiInterop.MsiGetProductProperty(handle, "MSIDISABLELUAPATCHING", value, ref length), "read MSIDISABLELUAPATCHING");
                // Any value but exactly "1", including an empty one when the property is absent,
                // means patching is supported.
                return value.ToString() != "1";
            }
            finally
            {
                // Runs even when reading the property throws, so the package handle is always
                // closed.
                MsiInterop.MsiCloseHandle(handle);
            }
        }

        /// <summary>
        /// The codes of the patches applied to the product; with includeAll also the superseded,
        /// obsoleted and registered ones.
        /// </summary>
        public static List<string> GetProductPatches(string productCode, bool includeAll)
        {
            List<string> patches = new List<string>();
            MsiInterop.MsiInstallPatchStateFilter filter = includeAll ? MsiInterop.MsiInstallPatchStateFilter.MSIPATCHSTATE_ALL : MsiInterop.MsiInstallPatchStateFilter.MSIPATCHSTATE_APPLIED;
            // MsiEnumPatchesEx is walked with consecutive indices from 0 and the same filter until
            // it reports ERROR_NO_MORE_ITEMS.
            for (uint index = 0; ; index++)
            {
                // 39 characters hold a braced GUID of 38 characters plus the terminator.
                StringBuilder patchCode = new StringBuilder(39);
                StringBuilder targetProductCode = new StringBuilder(39);
                MsiInterop.MsiInstallContext context;
                // No SID text is wanted, so the SID buffer is null and its length is zero.
                uint sidLength = 0;
                // GetContext probes the contexts again on every iteration.
                uint result = MsiInterop.MsiEnumPatchesEx(productCode, null, GetContext(productCode), filter, index, patchCode, targetProductCode, out context, null, ref sidLength);
                if (result == MsiInterop.ERROR_NO_MORE_ITEMS)
                {
                    return patches;
                }
                // Any other error throws, and the codes gathered so far are lost.
                Check(result, "enumerate the patches of " + productCode);
                patches.Add(patchCode.ToString());
            }
        }

        /// <summary>
        /// A property of a patch applied to the product (see InstallProperty); empty when the
        /// patch or product is unknown.
        /// </summary>
        public static void GetPatchProperty(string productCode, string patchCode, string property, out string value)
        {
            value = string.Empty;
            int length = 256;
            StringBuilder buffer = new StringBuilder(length + 1);
            // Length is counted in characters without the terminator.
            uint result = MsiInterop.MsiGetPatchInfoEx(patchCode, productCode, null, GetContext(productCode), property, buffer, ref length);
            if (result == MsiInterop.ERROR_MORE_DATA)
            {
                // The call reports the needed length without the terminator, hence the increment.
                // For example, a 300-character value sets length to 300, the new buffer holds 301,
                // and the second call succeeds.
                buffer = new StringBuilder(++length);
                result = MsiInterop.MsiGetPatchInfoEx(patchCode, productCode, null, GetContext(productCode), property, buffer, ref length);
            }
            // Unknown product or patch leaves value empty; unlike GetProductInfo, an unknown
            // property is not caught here and throws.
            if (result == MsiInterop.ERROR_UNKNOWN_PRODUCT || result == MsiInterop.ERROR_UNKNOWN_PATCH)
            {
                return;
            }
            Check(result, "read " + property + " of patch " + patchCode);
            value = buffer.ToString();
        }

        public static bool IsPatchInstalled(MsiPatchMetaInfo patch)
        {
            string state;
            // A state of "1" means applied; an unknown patch gives empty text and so false.
            GetPatchProperty(patch.ProductCode, patch.PatchCode, "State", out state);
            return state == "1";
        }

        /// <summary>
        /// The patches that apply to their installed products, in the order Windows Installer
        /// would apply them; patches of products that are not installed are left out.
        /// </summary>
        public static List<MsiPatchMetaInfo> DeterminePatchSequence(List<MsiPatchMetaInfo> patches)
        {
            List<KeyValuePair<int, MsiPatchMetaInfo>> ordered = new List<KeyValuePair<int, MsiPatchMetaInfo>>();
            // Patches are sequenced against one product at a time, so they are grouped by product
            // code.
            foreach (var product in patches.GroupBy(p => p.ProductCode))
            {
                if (!IsProductInstalled(product.Key))
                {
                    continue;
                }
                MsiPatchMetaInfo[] group = product.ToArray();
                // One marshalled element's size; the buffer holds group.Length such elements back
                // to back.
                int size = Marshal.SizeOf(typeof(MsiPatchSequenceInfo));
                IntPtr buffer = Marshal.AllocHGlobal(size * group.Length);
                try
                {
                    for (int i = 0; i < group.Length; i++)
                    {
                        // Order starts at -1. Windows Installer writes an order only for patches
                        // that apply, so the ones still negative afterwards are dropped.
                        var info = new MsiPatchSequenceInfo { PatchData = group[i].Xml, PatchDataType = MSIPATCH_DATATYPE_XMLBLOB, Order = -1 };
                        // false because the memory is fresh and holds nothing to free.
                        Marshal.StructureToPtr(info, buffer + i * size, false);
                    }
                    Check(MsiInterop.MsiDeterminePatchSequence(product.Key, null, GetContext(product.Key), group.Length, buffer), "sequence the patches of " + product.Key);
                    for (int i = 0; i < group.Length; i++)
                    {
                        var info = (MsiPatchSequenceInfo) Marshal.PtrToStructure(buffer + i * size, typeof(MsiPatchSequenceInfo));
                        if (info.Order >= 0)
                        {
                            ordered.Add(new KeyValuePair<int, MsiPatchMetaInfo>(info.Order, group[i]));
                        }
                    }
                }
                finally
                {
                    for (int i = 0; i < group.Length; i++)
                    {
                        // Frees the native strings StructureToPtr allocated for each element
                        // before the block itself is freed.
                        Marshal.DestroyStructure(buffer + i * size, typeof(MsiPatchSequenceInfo));
                    }
                    Marshal.FreeHGlobal(buffer);
                }
            }
            // Orders are per product, and OrderBy is stable, so patches of different products
            // interleave. For example, product A with orders 0 and 1 and product B with order 0
            // give A0, B0, A1.
            return ordered.OrderBy(p => p.Key).Select(p => p.Value).ToList();
        }

        /// <summary>
        /// A property of the installed product; empty when the product is unknown.
        /// </summary>
        internal static string GetProductInfo(string productCode, string property)
        {
            // Same grow-and-retry scheme as GetPatchProperty.
            uint length = 256;
            StringBuilder buffer = new StringBuilder((int) length + 1);
            uint result = MsiInterop.MsiGetProductInfo(productCode, property, buffer, ref length);
            if (result == MsiInterop.ERROR_MORE_DATA)
            {
                buffer = new StringBuilder((int) ++length);
                result = MsiInterop.MsiGetProductInfo(productCode, property, buffer, ref length);
            }
            // Both an unknown product and an unknown property come back as empty text rather than
            // an error.
            if (result == MsiInterop.ERROR_UNKNOWN_PRODUCT || result == ERROR_UNKNOWN_PROPERTY)
            {
                return string.Empty;
            }
            Check(result, "read " + property + " of " + productCode);
            return buffer.ToString();
        }

        internal static void AddProductSource(string productCode, string source)
        {
            const uint MSISOURCETYPE_NETWORK = 1;
            // A network source at index 0, which adds it at the end of the product's source list.
            Check(MsiInterop.MsiSourceListAddSourceEx(productCode, null, GetContext(productCode), MSISOURCETYPE_NETWORK, source, 0), "add the source " + source);
        }

        private const uint ERROR_UNKNOWN_PROPERTY = 1608;

        /// <summary>
        /// The context the product is installed in, machine first.
        /// </summary>
        private static MsiInterop.MsiInstallContext GetContext(string productCode)
        {
            foreach (var context in sContexts)
            {
                uint length = 0;
                // A null buffer with zero length only probes; ERROR_MORE_DATA as well as success
                // means the product exists in this context.
                uint result = MsiInterop.MsiGetProductInfoEx(productCode, null, context, "VersionString", null, ref length);
                if (result == MsiInterop.ERROR_SUCCESS || result == MsiInterop.ERROR_MORE_DATA)
                {
                    return context;
                }
            }
            // When no context knows the product, Machine is used, and the later call then reports
            // the unknown product itself.
            return MsiInterop.MsiInstallContext.Machine;
        }

        private static void Check(uint result, string what)
        {
            if (result != MsiInterop.ERROR_SUCCESS)
            {
                throw new MsiException(result, "Windows Installer failed to " + what + ".", true);
            }
        }
    }
}
