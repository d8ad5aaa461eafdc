/*
 * Answers lookups between three kinds of string: an fsid, a component name and a display name.
 * They are held in static dictionaries that are filled on first use. BuildDeliveryMap fills the
 * fsid-to-component table and BuildDisplayNameMap the fsid-to-display-name table.
 * BuildComponentMap joins those two on the fsid to give component-to-display-name. Every public
 * member first calls the builder it reads from, so callers need no setup call and may use the
 * members in any order. The fsid lookups retry with "2017" replaced by "2018", so identifiers
 * carrying the earlier year still resolve to the 2018 entries.
 */
using System.Collections.Generic;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// Every member is static, so the tables are shared by the whole process and an instance of
    /// this class carries no data of its own.
    /// </summary>
    public class eStoreMapping
    {
        /// <summary>
        /// The fsid-to-component table. It stays null until BuildDeliveryMap first runs, and that
        /// null is the "not built yet" signal the builder tests.
        /// </summary>
        private static Dictionary<string, string> eDeliveryMap;
        /// <summary>
        /// The fsid-to-display-name table. It is null until BuildDisplayNameMap runs, and the
        /// builder uses the same null test.
        /// </summary>
        private static Dictionary<string, string> eDeliveryDisplayNameMap;
        /// <summary>
        /// The component-to-display-name table. It is derived from the other two by
        /// BuildComponentMap rather than written out by hand, so it only ever holds component names
        /// that appear in eDeliveryMap.
        /// </summary>
        private static Dictionary<string, string> eDeliveryComponentMap;

        /// <summary>
        /// This getter calls BuildDeliveryMap first, so FormSets can be read before any of the
        /// lookup methods has run.
        /// </summary>
        public static IEnumerable<string> FormSets
        {
            // Keys is a live view of the static dictionary, not a copied list. Enumerating it
            // walks the current keys, and those are the 2018 fsids only, without any 2017 forms.
            get { BuildDeliveryMap(); return eDeliveryMap.Keys; }
        }

        /// <summary>
        /// Returns true and the component name when the fsid, or its 2018 form, is a key in the
        /// delivery table. Returns false, with componentName left null, when neither is found.
        /// </summary>
        public static bool TryGetComponentName(string fsid, out string componentName)
        {
            BuildDeliveryMap();
            // The `||` short-circuits, so the 2018 retry runs only after an exact miss. For
            // example, "S2017CA100" misses, Replace gives "S2018CA100", and that hit returns
            // "wcacbpm". Replace changes every "2017" in the string. Keys compare
            // case-sensitively, and a null fsid throws.
            return eDeliveryMap.TryGetValue(fsid, out componentName) || eDeliveryMap.TryGetValue(fsid.Replace("2017", "2018"), out componentName);
        }

        /// <summary>
        /// Looks up the display name in the same two-step way as TryGetComponentName, but it reads
        /// the display-name table and so only builds that one.
        /// </summary>
        public static bool TryGetDisplayName(string fsid, out string displayName)
        {
            BuildDisplayNameMap();
            // As an example, "S2017GA700" misses, is retried as "S2018GA700", and returns "Georgia
            // Partnership". An fsid that is in the delivery table but has no display entry returns
            // false here even though TryGetComponentName would succeed.
            return eDeliveryDisplayNameMap.TryGetValue(fsid, out displayName) || eDeliveryDisplayNameMap.TryGetValue(fsid.Replace("2017", "2018"), out displayName);
        }

        /// <summary>
        /// Reverse lookup from a component name to its fsid. It scans the delivery table linearly
        /// because that table is keyed by fsid. It does no 2017 retry and only ever returns the
        /// 2018 keys.
        /// </summary>
        public static bool TryGetFSIDFromComponentName(string componentName, out string fsid)
        {
            BuildDeliveryMap();
            foreach (KeyValuePair<string, string> pair in eDeliveryMap)
            {
                // CompareTo is a culture-aware string comparison, and a result of 0 means equal.
                // If several fsids shared one component name, the first one enumerated would be
                // returned. A null componentName throws here instead of returning false.
                if (componentName.CompareTo(pair.Value) == 0)
                {
                    // Returns on the first match, so the rest of the table is not scanned.
                    fsid = pair.Key;
                    return true;
                }
            }
            // On a miss the out value is an empty string, not null. Callers that test only for
            // null will not see the failure, so they should check the returned bool.
            fsid = "";
            return false;
        }

        /// <summary>
        /// The component-to-display table is built from the 2018 tables only, so this lookup has no
        /// year fallback. It is an exact, case-sensitive key match.
        /// </summary>
        public static bool TryGetDisplayNameFromComponent(string componentName, out string displayName)
        {
            // Building the joined table also builds both source tables, so this is the only call
            // needed before the lookup below.
            BuildComponentMap();
            // Worked example: for "wcacbpm" the join found fsid "S2018CA100", whose display name
            // is "California Corporation", so that text is returned. A name absent from the join
            // returns false with displayName null.
            return eDeliveryComponentMap.TryGetValue(componentName, out displayName);
        }

        /// <summary>
        /// Creates the Componenet to Display Name dictionary
        /// </summary>
        private static void BuildComponentMap()
        {
            // Once the table exists it is reused as it is. Entries added to the source tables
            // later would not reach it without clearing this field.
            if (eDeliveryComponentMap != null)
                return;

            // Both source tables must exist before the loop, because the loop enumerates
            // eDeliveryMap.Keys directly, and that would throw on a null field.
            BuildDeliveryMap();

            BuildDisplayNameMap();

            // The field is set before it is filled, so the joined table is never rebuilt after
            // this point.
            eDeliveryComponentMap = new Dictionary<string, string>();

            // Each fsid is looked up through the public TryGet methods. Because these keys come
            // straight from the table, the exact lookup always hits and the 2018 retry never runs.
            foreach (string fsid in eDeliveryMap.Keys)
            {
                string componentName;
                string displayName;
                // An fsid with no display-name entry is skipped, so its component will not resolve
                // here. The ContainsKey test keeps Add from throwing when two fsids map to one
                // component; the first fsid enumerated would then supply the display text.
                if (TryGetComponentName(fsid, out componentName) && TryGetDisplayName(fsid, out displayName) && !eDeliveryComponentMap.ContainsKey(componentName))
                {
                    eDeliveryComponentMap.Add(componentName, displayName);
                }
            }
        }

        /// <summary>
        /// Creates the FSID to Componenet dictionary
        /// </summary>
        private static void BuildDeliveryMap()
        {
            // The null test makes the table build once and then stay fixed. Later calls return
            // here at once, so the tables below cost nothing after the first lookup.
            if (eDeliveryMap != null)
                return;

            // Add throws on a repeated key, so every fsid below must be unique. A new fsid also
            // needs a matching entry in BuildDisplayNameMap, or the display lookups and the joined
            // table will leave it out.
            eDeliveryMap = new Dictionary<string, string>();
            // Each entry maps a 2018 fsid to a component name. The component names must also stay
            // distinct for the reverse lookup and the join to give one answer each.
            eDeliveryMap.Add("S2018ALCORP", "walcbpm");
            eDeliveryMap.Add("S2018ALSCORP", "walsbpm");
            eDeliveryMap.Add("S2018ALP", "walpbpm");
            eDeliveryMap.Add("S2018ARC", "warcbpm");
            eDeliveryMap.Add("S2018ARS", "warsbpm");
            eDeliveryMap.Add("S2018ARP", "warpbpm");
            eDeliveryMap.Add("S2018AZC", "wazcbpm");
            eDeliveryMap.Add("S2018AZS", "wazsbpm");
            eDeliveryMap.Add("S2018AZP", "wazpbpm");
            eDeliveryMap.Add("S2018AZF", "wazfbpm");
            eDeliveryMap.Add("S2018CA100", "wcacbpm");
            eDeliveryMap.Add("S2018CA100S", "wcasbpm");
            eDeliveryMap.Add("S2018CA565", "wcapbpm");
            eDeliveryMap.Add("S2018CA541", "wcafbpm");
            eDeliveryMap.Add("S2018CA568", "wcalbpm");
            eDeliveryMap.Add("S2018COC112", "wcocbpm");
            eDeliveryMap.Add("S2018FCOS", "wcosbpm");
            eDeliveryMap.Add("S2018COP", "wcopbpm");
            eDeliveryMap.Add("S2018COF", "wcofbpm");
            eDeliveryMap.Add("S2018CT1120", "wctcbpm");
            eDeliveryMap.Add("S2018CT1120S", "wctsbpm");
            eDeliveryMap.Add("S2018CT1065", "wctpbpm");
            eDeliveryMap.Add("S2018CTF", "wctfbpm");
            eDeliveryMap.Add("S2018DCC", "wdccbpm");
            eDeliveryMap.Add("S2018DEC", "wdecbpm");
            eDeliveryMap.Add("S2018FL1120", "wflcbpm");
            eDeliveryMap.Add("S2018FL1065", "wflpbpm");
            eDeliveryMap.Add("S2018DR601C", "wflfbpm");
            eDeliveryMap.Add("S2018GA600", "wgacbpm");
            eDeliveryMap.Add("S2018GA600S", "wgasbpm");
            eDeliveryMap.Add("S2018GA700", "wgapbpm");
            eDeliveryMap.Add("S2018GAF", "wgafbpm");
            eDeliveryMap.Add("S2018HIC", "whicbpm");
            eDeliveryMap.Add("S2018HIP", "whipbpm");
            eDeliveryMap.Add("S2018HIS", "whisbpm");
            eDeliveryMap.Add("S2018IAC", "wiacbpm");
            eDeliveryMap.Add("S2018IAS", "wiasbpm");
            eDeliveryMap.Add("S2018IAP", "wiapbpm");
            eDeliveryMap.Add("S2018IAF", "wiafbpm");
            eDeliveryMap.Add("S2018ILC1120", "wilcbpm");
            eDeliveryMap.Add("S2018IL1120S", "wilsbpm");
            eDeliveryMap.Add("S2018ILP1065", "wilpbpm");
            eDeliveryMap.Add("S2018IL1041", "wilfbpm");
            eDeliveryMap.Add("S2018INC", "wincbpm");
            eDeliveryMap.Add("S2018INS", "winsbpm");
            eDeliveryMap.Add("S2018INP", "winpbpm");
            eDeliveryMap.Add("S2018KS120", "wkscbpm");
            eDeliveryMap.Add("S2018KS120S", "wkssbpm");
            eDeliveryMap.Add("S2018KSP", "wkspbpm");
            eDeliveryMap.Add("S2018KY720", "wkycbpm");
            eDeliveryMap.Add("S2018KYS", "wkysbpm");
            eDeliveryMap.Add("S2018KYP", "wkypbpm");
            eDeliveryMap.Add("S2018LA620", "wlacbpm");
            eDeliveryMap.Add("S2018LAP1065", "wlapbpm");
            eDeliveryMap.Add("S2018MA355A", "wmacbpm");
            eDeliveryMap.Add("S2018MAS", "wmasbpm");
            eDeliveryMap.Add("S2018MAP", "wmapbpm");
            eDeliveryMap.Add("S2018MAF", "wmafbpm");
            eDeliveryMap.Add("S2018MD500", "wmdcbpm");
            eDeliveryMap.Add("S2018MDO510", "wmdobpm");
            eDeliveryMap.Add("S2018MDF", "wmdfbpm");
            eDeliveryMap.Add("S2018MISBT", "wmiobpm");
            eDeliveryMap.Add("S2018MIF", "wmifbpm");
            eDeliveryMap.Add("S2018MNC", "wmncbpm");
            eDeliveryMap.Add("S2018MNS", "wmnsbpm");
            eDeliveryMap.Add("S2018MNP", "wmnpbpm");
            eDeliveryMap.Add("S2018MO1120", "wmocbpm");
            eDeliveryMap.Add("S2018MO1120S", "wmosbpm");
            eDeliveryMap.Add("S2018MOP", "wmopbpm");
            eDeliveryMap.Add("S2018MOF", "wmofbpm");
            eDeliveryMap.Add("S2018MSC", "wmscbpm");
            eDeliveryMap.Add("S2018MSP", "wmspbpm");
            eDeliveryMap.Add("S2018MSS", "wmssbpm");
            eDeliveryMap.Add("S2018NCC", "wnccbpm");
            eDeliveryMap.Add("S2018NCS", "wncsbpm");
            eDeliveryMap.Add("S2018NCP", "wncpbpm");
            eDeliveryMap.Add("S2018NEC", "wnecbpm");
            eDeliveryMap.Add("S2018NEP", "wnepbpm");
            eDeliveryMap.Add("S2018NES", "wnesbpm");
            eDeliveryMap.Add("S2018NHC", "wnhcbpm");
            eDeliveryMap.Add("S2018NHP", "wnhpbpm");
            eDeliveryMap.Add("S2018NMC", "wnmcbpm");
            eDeliveryMap.Add("S2018NMS", "wnmsbpm");
            eDeliveryMap.Add("S2018NMP", "wnmpbpm");
            eDeliveryMap.Add("S2018NJCORP", "wnjcbpm");
            eDeliveryMap.Add("S2018NJSCORP", "wnjsbpm");
            eDeliveryMap.Add("S2018NJPART", "wnjpbpm");
            eDeliveryMap.Add("S2018NJF", "wnjfbpm");
            eDeliveryMap.Add("S2018NYCT3", "wnycbpm");
            eDeliveryMap.Add("S2018NYS", "wnysbpm");
            eDeliveryMap.Add("S2018NYP", "wnypbpm");
            eDeliveryMap.Add("S2018NYF", "wnyfbpm");
            eDeliveryMap.Add("S2018YCC3L", "wyccbpm");
            eDeliveryMap.Add("S2018YCS", "wycsbpm");
            eDeliveryMap.Add("S2018NYCP204", "wycpbpm");
            eDeliveryMap.Add("S2018OH120", "wohcbpm");
            eDeliveryMap.Add("S2018OH1120S", "wohsbpm");
            eDeliveryMap.Add("S2018OKC", "wokcbpm");
            eDeliveryMap.Add("S2018OKS", "woksbpm");
            eDeliveryMap.Add("S2018OKP", "wokpbpm");
            eDeliveryMap.Add("S2018OKF", "wokfbpm");
            eDeliveryMap.Add("S2018ORC", "worcbpm");
            eDeliveryMap.Add("S2018ORS", "worsbpm");
            eDeliveryMap.Add("S2018ORP", "worpbpm");
            eDeliveryMap.Add("S2018PA101", "wpacbpm");
            eDeliveryMap.Add("S2018PA20S", "wpasbpm");
            eDeliveryMap.Add("S2018PA65", "wpapbpm");
            eDeliveryMap.Add("S2018PAF", "wpafbpm");
            eDeliveryMap.Add("S2018RIC", "wricbpm");
            eDeliveryMap.Add("S2018RIS", "wrisbpm");
            eDeliveryMap.Add("S2018SC1120", "wsccbpm");
            eDeliveryMap.Add("S2018SCS", "wscsbpm");
            eDeliveryMap.Add("S2018SCP", "wscpbpm");
            eDeliveryMap.Add("S2018TNO", "wtncbpm");
            eDeliveryMap.Add("S2018TXC", "wtxcbpm");
            eDeliveryMap.Add("S2018UTC", "wutcbpm");
            eDeliveryMap.Add("S2018UTP", "wutpbpm");
            eDeliveryMap.Add("S2018UTS", "wutsbpm");
            eDeliveryMap.Add("S2018VAC", "wvacbpm");
            eDeliveryMap.Add("S2018VAS500S", "wvasbpm");
            eDeliveryMap.Add("S2018VAP", "wvapbpm");
            eDeliveryMap.Add("S2018VAF", "wvafbpm");
            eDeliveryMap.Add("S2018WIC", "wwicbpm");
            eDeliveryMap.Add("S2018WIS", "wwisbpm");
            eDeliveryMap.Add("S2018WIP", "wwipbpm");
            eDeliveryMap.Add("S2018WIF", "wwifbpm");
            eDeliveryMap.Add("S2018WIO", "wwiobpm");
            // The entries from here on use a second group of fsids, mostly beginning with
            // "S2018Z", whose component names end in "iper" instead of "bpm". They follow the same
            // uniqueness rules as the entries above.
            eDeliveryMap.Add("S2018ZAL", "waliper");
            eDeliveryMap.Add("S2018ZAR", "wariper");
            eDeliveryMap.Add("S2018ZAZ", "waziper");
            eDeliveryMap.Add("S2018ZCA", "wcaiper");
            eDeliveryMap.Add("S2018COI", "wcoiper");
            eDeliveryMap.Add("S2018ZCT", "wctiper");
            eDeliveryMap.Add("S2018ZDC", "wdciper");
            eDeliveryMap.Add("S2018DEI", "wdeiper");
            eDeliveryMap.Add("S2018ZFL", "wfliper");
            eDeliveryMap.Add("S2018ZGA", "wgaiper");
            eDeliveryMap.Add("S2018ZHI", "whiiper");
            eDeliveryMap.Add("S2018IAI", "wiaiper");
            eDeliveryMap.Add("S2018ZID", "widiper");
            eDeliveryMap.Add("S2018ZIL", "wiliper");
            eDeliveryMap.Add("S2018ZIN", "winiper");
            eDeliveryMap.Add("S2018ZKS", "wksiper");
            eDeliveryMap.Add("S2018ZKY", "wkyiper");
            eDeliveryMap.Add("S2018ZLA", "wlaiper");
            eDeliveryMap.Add("S2018ZMA", "wmaiper");
            eDeliveryMap.Add("S2018ZMD", "wmdiper");
            eDeliveryMap.Add("S2018ZME", "wmeiper");
            eDeliveryMap.Add("S2018ZMI", "wmiiper");
            eDeliveryMap.Add("S2018ZMN", "wmniper");
            eDeliveryMap.Add("S2018MOI", "wmoiper");
            eDeliveryMap.Add("S2018MSI", "wmsiper");
            eDeliveryMap.Add("S2018ZMT", "wmtiper");
            eDeliveryMap.Add("S2018ZNC", "wnciper");
            eDeliveryMap.Add("S2018ZND", "wndiper");
            eDeliveryMap.Add("S2018ZNE", "wneiper");
            eDeliveryMap.Add("S2018ZNH", "wnhiper");
            eDeliveryMap.Add("S2018ZNJ", "wnjiper");
            eDeliveryMap.Add("S2018ZNM", "wnmiper");
            eDeliveryMap.Add("S2018ZNY", "wnyiper");
            eDeliveryMap.Add("S2018OHI", "wohiper");
            eDeliveryMap.Add("S2018ZOK", "wokiper");
            eDeliveryMap.Add("S2018ZOR", "woriper");
            eDeliveryMap.Add("S2018ZPA", "wpaiper");
            eDeliveryMap.Add("S2018ZRI", "wriiper");
            eDeliveryMap.Add("S2018ZSC", "wsciper");
            eDeliveryMap.Add("S2018ZTN", "wtniper");
            eDeliveryMap.Add("S2018ZUT", "wutiper");
            eDeliveryMap.Add("S2018ZVA", "wvaiper");
            eDeliveryMap.Add("S2018ZVT", "wvtiper");
            eDeliveryMap.Add("S2018ZWI", "wwiiper");
            // This is the last entry. FormSets and the reverse lookup see exactly the keys added
            // above.
            eDeliveryMap.Add("S2018ZWV", "wwviper");
        }

        /// <summary>
        /// Creates the FSID to Display Name map.
        /// </summary>
        private static void BuildDisplayNameMap()
        {
            // Built separately from the delivery table, so a display lookup does not force that
            // table to be built.
            if (eDeliveryDisplayNameMap != null)
                return;

            // Keys here must match the delivery-table fsids exactly, including case, for
            // BuildComponentMap to join them. A key present in only one table is not joined.
            eDeliveryDisplayNameMap = new Dictionary<string, string>();
            // Each entry maps a 2018 fsid to the text returned by TryGetDisplayName and, through
            // the join, by TryGetDisplayNameFromComponent.
            eDeliveryDisplayNameMap.Add("S2018ALCORP", "Alabama Corporation");
            eDeliveryDisplayNameMap.Add("S2018ALP", "Alabama Partnership");
            eDeliveryDisplayNameMap.Add("S2018ALSCORP", "Alabama S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018AZC", "Arizona Corporation");
            eDeliveryDisplayNameMap.Add("S2018AZF", "Arizona Fiduciary");
            eDeliveryDisplayNameMap.Add("S2018AZP", "Arizona Partnership");
            eDeliveryDisplayNameMap.Add("S2018AZS", "Arizona S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018ARC", "Arkansas Corporation");
            eDeliveryDisplayNameMap.Add("S2018ARP", "Arkansas Partnership");
            eDeliveryDisplayNameMap.Add("S2018ARS", "Arkansas S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018CA100", "California Corporation");
            eDeliveryDisplayNameMap.Add("S2018CA541", "California Fiduciary");
            eDeliveryDisplayNameMap.Add("S2018CA568", "California LLC");
            eDeliveryDisplayNameMap.Add("S2018CA565", "California Partnership");
            eDeliveryDisplayNameMap.Add("S2018CA100S", "California S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018COC112", "Colorado Corporation");
            eDeliveryDisplayNameMap.Add("S2018COF", "Colorado Fiduciary");
            eDeliveryDisplayNameMap.Add("S2018COP", "Colorado Partnership");
            eDeliveryDisplayNameMap.Add("S2018FCOS", "Colorado S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018CT1120", "Connecticut Corporation");
            eDeliveryDisplayNameMap.Add("S2018CTF", "Connecticut Fiduciary");
            eDeliveryDisplayNameMap.Add("S2018CT1065", "Connecticut Partnership");
            eDeliveryDisplayNameMap.Add("S2018CT1120S", "Connecticut S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018DEC", "Delaware Corporation");
            eDeliveryDisplayNameMap.Add("S2018DCC", "District of Columbia Corp/S-Corp");
            eDeliveryDisplayNameMap.Add("S2018FL1120", "Florida Corp/S-Corp");
            eDeliveryDisplayNameMap.Add("S2018DR601C", "Florida Fiduciary");
            eDeliveryDisplayNameMap.Add("S2018FL1065", "Florida Partnership");
            eDeliveryDisplayNameMap.Add("S2018GA600", "Georgia Corporation");
            eDeliveryDisplayNameMap.Add("S2018GAF", "Georgia Fiduciary");
            eDeliveryDisplayNameMap.Add("S2018GA700", "Georgia Partnership");
            eDeliveryDisplayNameMap.Add("S2018GA600S", "Georgia S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018HIC", "Hawaii Corporation");
            eDeliveryDisplayNameMap.Add("S2018HIP", "Hawaii Partnership");
            eDeliveryDisplayNameMap.Add("S2018HIS", "Hawaii S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018ILC1120", "Illinois Corporation");
            eDeliveryDisplayNameMap.Add("S2018IL1041", "Illinois Fiduciary");
            eDeliveryDisplayNameMap.Add("S2018ILP1065", "Illinois Partnership");
            eDeliveryDisplayNameMap.Add("S2018IL1120S", "Illinois S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018INC", "Indiana Corporation");
            eDeliveryDisplayNameMap.Add("S2018INP", "Indiana Partnership");
            eDeliveryDisplayNameMap.Add("S2018INS", "Indiana S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018IAC", "Iowa Corporation");
            eDeliveryDisplayNameMap.Add("S2018IAF", "Iowa Fiduciary");
            eDeliveryDisplayNameMap.Add("S2018IAP", "Iowa Partnership");
            eDeliveryDisplayNameMap.Add("S2018IAS", "Iowa S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018KS120", "Kansas Corporation");
            eDeliveryDisplayNameMap.Add("S2018KSP", "Kansas Partnership");
            eDeliveryDisplayNameMap.Add("S2018KS120S", "Kansas S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018KY720", "Kentucky Corporation");
            eDeliveryDisplayNameMap.Add("S2018KYP", "Kentucky Partnership");
            eDeliveryDisplayNameMap.Add("S2018KYS", "Kentucky S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018LA620", "Louisiana Corp/S-Corp");
            eDeliveryDisplayNameMap.Add("S2018LAP1065", "Louisiana Partnership");
            eDeliveryDisplayNameMap.Add("S2018MD500", "Maryland Corporation");
            eDeliveryDisplayNameMap.Add("S2018MDF", "Maryland Fiduciary");
            eDeliveryDisplayNameMap.Add("S2018MDO510", "Maryland S-Corp/Part/LLC");
            eDeliveryDisplayNameMap.Add("S2018MA355A", "Massachusetts Corporation");
            eDeliveryDisplayNameMap.Add("S2018MAF", "Massachusetts Fiduciary");
            eDeliveryDisplayNameMap.Add("S2018MAP", "Massachusetts Partnership");
            eDeliveryDisplayNameMap.Add("S2018MAS", "Massachusetts S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018MISBT", "Michigan Corp/SCorp/Part/Fid/SBT");
            eDeliveryDisplayNameMap.Add("S2018MIF", "Michigan Fiduciary");
            eDeliveryDisplayNameMap.Add("S2018MNC", "Minnesota Corporation");
            eDeliveryDisplayNameMap.Add("S2018MNP", "Minnesota Partnership");
            eDeliveryDisplayNameMap.Add("S2018MNS", "Minnesota S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018MSC", "Mississippi Corporation");
            eDeliveryDisplayNameMap.Add("S2018MSP", "Mississippi Partnership");
            eDeliveryDisplayNameMap.Add("S2018MSS", "Mississippi S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018MO1120", "Missouri Corporation");
            eDeliveryDisplayNameMap.Add("S2018MOF", "Missouri Fiduciary");
            eDeliveryDisplayNameMap.Add("S2018MOP", "Missouri Partnership");
            eDeliveryDisplayNameMap.Add("S2018MO1120S", "Missouri S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018NEC", "Nebraska Corporation");
            eDeliveryDisplayNameMap.Add("S2018NEP", "Nebraska Partnership");
            eDeliveryDisplayNameMap.Add("S2018NES", "Nebraska S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018NHC", "New Hampshire Corp/S-Corp");
            eDeliveryDisplayNameMap.Add("S2018NHP", "New Hampshire Partnership");
            eDeliveryDisplayNameMap.Add("S2018NJCORP", "New Jersey Corporation");
            eDeliveryDisplayNameMap.Add("S2018NJF", "New Jersey Fiduciary");
            eDeliveryDisplayNameMap.Add("S2018NJPART", "New Jersey Partnership");
            eDeliveryDisplayNameMap.Add("S2018NJSCORP", "New Jersey S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018NMC", "New Mexico Corporation");
            eDeliveryDisplayNameMap.Add("S2018NMP", "New Mexico Partnership");
            eDeliveryDisplayNameMap.Add("S2018NMS", "New Mexico S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018YCC3L", "New York City Corporation");
            eDeliveryDisplayNameMap.Add("S2018YCS", "New York City S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018NYCP204", "New York City Partnership");
            eDeliveryDisplayNameMap.Add("S2018NYCT3", "New York Corporation");
            eDeliveryDisplayNameMap.Add("S2018NYF", "New York Fiduciary");
            eDeliveryDisplayNameMap.Add("S2018NYP", "New York Partnership");
            eDeliveryDisplayNameMap.Add("S2018NYS", "New York S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018NCC", "North Carolina Corporation");
            eDeliveryDisplayNameMap.Add("S2018NCP", "North Carolina Partnership");
            eDeliveryDisplayNameMap.Add("S2018NCS", "North Carolina S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018OH120", "Ohio Corporation");
            eDeliveryDisplayNameMap.Add("S2018OH1120S", "Ohio S-Corp/Part");
            eDeliveryDisplayNameMap.Add("S2018OKC", "Oklahoma Corporation");
            eDeliveryDisplayNameMap.Add("S2018OKF", "Oklahoma Fiduciary");
            eDeliveryDisplayNameMap.Add("S2018OKP", "Oklahoma Partnership");
            eDeliveryDisplayNameMap.Add("S2018OKS", "Oklahoma S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018ORC", "Oregon Corporation");
            eDeliveryDisplayNameMap.Add("S2018ORP", "Oregon Partnership");
            eDeliveryDisplayNameMap.Add("S2018ORS", "Oregon S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018PA101", "Pennsylvania Corporation");
            eDeliveryDisplayNameMap.Add("S2018PAF", "Pennsylvania Fiduciary");
            eDeliveryDisplayNameMap.Add("S2018PA65", "Pennsylvania Partnership");
            eDeliveryDisplayNameMap.Add("S2018PA20S", "Pennsylvania S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018RIC", "Rhode Island Corporation");
            eDeliveryDisplayNameMap.Add("S2018RIS", "Rhode Island S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018SC1120", "South Carolina Corporation");
            eDeliveryDisplayNameMap.Add("S2018SCP", "South Carolina Partnership");
            eDeliveryDisplayNameMap.Add("S2018SCS", "South Carolina S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018TNO", "Tennessee Corp/S-Corp");
            eDeliveryDisplayNameMap.Add("S2018TXC", "Texas Corp/S-Corp/Part");
            eDeliveryDisplayNameMap.Add("S2018UTC", "Utah Corporation");
            eDeliveryDisplayNameMap.Add("S2018UTP", "Utah Partnership");
            eDeliveryDisplayNameMap.Add("S2018UTS", "Utah S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018VAC", "Virginia Corporation");
            eDeliveryDisplayNameMap.Add("S2018VAF", "Virginia Fiduciary");
            eDeliveryDisplayNameMap.Add("S2018VAP", "Virginia Partnership");
            eDeliveryDisplayNameMap.Add("S2018VAS500S", "Virginia S-Corporation");
            eDeliveryDisplayNameMap.Add("S2018WIC", "Wisconsin Corporation");
            eDeliveryDisplayNameMap.Add("S2018WIF", "Wisconsin Fiduciary");
            eDeliveryDisplayNameMap.Add("S2018WIO", "Wisconsin Multi-state");
            eDeliveryDisplayNameMap.Add("S2018WIP", "Wisconsin Partnership");
            eDeliveryDisplayNameMap.Add("S2018WIS", "Wisconsin S-Corporation");

            // These entries cover the second fsid group from the delivery table. Their display
            // text is the state name alone, with no entity type.
            eDeliveryDisplayNameMap.Add("S2018ZAL", "Alabama");
            eDeliveryDisplayNameMap.Add("S2018ZAR", "Arkansas");
            eDeliveryDisplayNameMap.Add("S2018ZAZ", "Arizona");
            eDeliveryDisplayNameMap.Add("S2018ZCA", "California");
            eDeliveryDisplayNameMap.Add("S2018COI", "Colorado");
            eDeliveryDisplayNameMap.Add("S2018ZCT", "Connecticut");
            eDeliveryDisplayNameMap.Add("S2018ZDC", "District Of Columbia");
            eDeliveryDisplayNameMap.Add("S2018DEI", "Delaware");
            eDeliveryDisplayNameMap.Add("S2018ZFL", "Florida");
            eDeliveryDisplayNameMap.Add("S2018ZGA", "Georgia");
            eDeliveryDisplayNameMap.Add("S2018ZHI", "Hawaii");
            eDeliveryDisplayNameMap.Add("S2018IAI", "Iowa");
            eDeliveryDisplayNameMap.Add("S2018ZID", "Idaho");
            eDeliveryDisplayNameMap.Add("S2018ZIL", "Illinois");
            eDeliveryDisplayNameMap.Add("S2018ZIN", "Indiana");
            eDeliveryDisplayNameMap.Add("S2018ZKS", "Kansas");
            eDeliveryDisplayNameMap.Add("S2018ZKY", "Kentucky");
            eDeliveryDisplayNameMap.Add("S2018ZLA", "Louisiana");
            eDeliveryDisplayNameMap.Add("S2018ZMA", "Massachusetts");
            eDeliveryDisplayNameMap.Add("S2018ZMD", "Maryland");
            eDeliveryDisplayNameMap.Add("S2018ZME", "Maine");
            eDeliveryDisplayNameMap.Add("S2018ZMI", "Michigan");
            eDeliveryDisplayNameMap.Add("S2018ZMN", "Minnesota");
            eDeliveryDisplayNameMap.Add("S2018MOI", "Missouri");
            eDeliveryDisplayNameMap.Add("S2018MSI", "Mississippi");
            eDeliveryDisplayNameMap.Add("S2018ZMT", "Montana");
            eDeliveryDisplayNameMap.Add("S2018ZNC", "North Carolina");
            eDeliveryDisplayNameMap.Add("S2018ZND", "North Dakota");
            eDeliveryDisplayNameMap.Add("S2018ZNE", "Nebraska");
            eDeliveryDisplayNameMap.Add("S2018ZNH", "New Hampshire");
            eDeliveryDisplayNameMap.Add("S2018ZNJ", "New Jersey");
            eDeliveryDisplayNameMap.Add("S2018ZNM", "New Mexico");
            eDeliveryDisplayNameMap.Add("S2018ZNY", "New York");
            eDeliveryDisplayNameMap.Add("S2018OHI", "Ohio");
            eDeliveryDisplayNameMap.Add("S2018ZOK", "Oklahoma");
            eDeliveryDisplayNameMap.Add("S2018ZOR", "Oregon");
            eDeliveryDisplayNameMap.Add("S2018ZPA", "Pennsylvania");
            eDeliveryDisplayNameMap.Add("S2018ZRI", "Rhode Island");
            eDeliveryDisplayNameMap.Add("S2018ZSC", "South Carolina");
            eDeliveryDisplayNameMap.Add("S2018ZTN", "Tennessee");
            eDeliveryDisplayNameMap.Add("S2018ZUT", "Utah");
            eDeliveryDisplayNameMap.Add("S2018ZVA", "Virginia");
            eDeliveryDisplayNameMap.Add("S2018ZVT", "Vermont");
            eDeliveryDisplayNameMap.Add("S2018ZWI", "Wisconsin");
            // Adding a key that is already present above would make Add throw the first time any
            // display lookup runs.
            eDeliveryDisplayNameMap.Add("S2018ZWV", "West Virginia");
        }
    }
}
