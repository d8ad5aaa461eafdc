/*
 * Maps a few container error codes to numeric legacy codes, classifies the current customer from
 * registry subkey names, and publishes a menu-click metrics event. Customer classification builds
 * the product keys it searches for from GetProductClassDelegate, so replacing that delegate
 * changes which registry subkeys count as matches. The registry is only read, never written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Intuit.Dalvevik.Map.Factory;
using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Quaroria.Persistence;
using Intuit.Dalvevik.Quaroria.Service.Storage;
using Microsoft.Win32;
using Intuit.Dalvevik.Quaroria.Service.Entitlement;
using System.Windows;
using Intuit.Dalvevik.Quaroria.Service.Storage.SettingsFile;
using Intuit.Dalvevik.Quaroria.Common.DebugUtil;
using DS.Software308.Infra.Storage.SettingsFile;
using Intuit.Dalvevik.Quaroria.Kernel.RuleApplicationInfo;
using Intuit.Dalvevik.Quaroria.Service.Common;
using Intuit.Dalvevik.Quaroria.UseCaseUC.Common.MsgBox;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
using Intuit.Dalvevik.Quaroria.Service;

namespace Intuit.Dalvevik.Quaroria.UseCase
{
    public static class ApplicationUtils
    {
        /// <summary>
        /// Public and assignable, so callers can swap in another product-class source;
        /// IdentifyCustomerType calls it four times per run.
        /// </summary>
        public static Func<string> GetProductClassDelegate = GetProductClass;

        /// <summary>
        /// Different container codes can share one legacy number: both corrupt codes map to 604 and
        /// both file-opening codes map to 124.
        /// </summary>
        internal static Dictionary<ContainerErrorCodes, int> containerErrorToLegacyErrorCodeMap = new Dictionary<ContainerErrorCodes, int>()
        {

            {ContainerErrorCodes.EXEC_ErrorOpeningFile_SEC3, 124},
            {ContainerErrorCodes.EXEC_Corrupt_SEC3, 604},
            {ContainerErrorCodes.SaveToSECFileCorruptLegacyFormat, 604},
            {ContainerErrorCodes.OPEN_ErrorOpeningFile_LOCK, 124},
        };

        public static int? GetLegacyErrorCodeForContainerError(ContainerErrorCodes errorCode)
        {
            // Any code that is not in the map yields null rather than a default number.
            return containerErrorToLegacyErrorCodeMap.ContainsKey(errorCode) ? containerErrorToLegacyErrorCodeMap[errorCode] : (int?)null;
        }


        #region Customer Type
        static private string GetProductClass()
        {
            // TryResolve can return null when no entitlement service is registered, and then no
            // class suffix is added to the product keys.
            IEntitlementService entitlementService = Map.Factory.Ioc.TryResolve<IEntitlementService>();
            if (entitlementService == null)
                return string.Empty;

            // Any edition other than SmallBusiness is classed as "PER".
            return (entitlementService.EntitledEdition == VariantConst.EditionNames.SmallBusiness) ? ("BIZ") : ("PER");
        }

        private const string PARENT_KEY = @"SOFTWARE\Intuit";
        /// <summary>
        /// Kept as a string so it can be concatenated directly; the earlier years are derived by
        /// parsing it with Convert.ToInt32.
        /// </summary>
        private const string LAST_TAX_YEAR = "17";

        public static CustomerType IdentifyCustomerType()
        {
            CustomerType customerType = CustomerType.NewCustomer;
            // Example: with class "PER", the last-year key is "TY17PER" and the skip keys are
            // "TY16PER", "TY15PER" and "TY14PER".
            string lastYearProductKey = "TY" + LAST_TAX_YEAR + GetProductClassDelegate();
            string[] skipYearsProductKeys = { "TY" + (Convert.ToInt32(LAST_TAX_YEAR) - 1).ToString() + GetProductClassDelegate(),
                                              "TY" + (Convert.ToInt32(LAST_TAX_YEAR) - 2).ToString() + GetProductClassDelegate(),
                                              "TY" + (Convert.ToInt32(LAST_TAX_YEAR) - 3).ToString() + GetProductClassDelegate()};
           
            try
            {
                RegistryKey ourKey = Microsoft.Win32.Registry.LocalMachine;
                // Opened read-only; OpenSubKey returns null when the key is absent, and the result
                // then stays NewCustomer.
                ourKey = ourKey.OpenSubKey(PARENT_KEY, false);
                if (ourKey != null)
                {
                    string[] subKeys = ourKey.GetSubKeyNames();
                    if (subKeys != null && subKeys.Any())
                    {
                        // find subkeys for last year version of this product
                        var LastYearProductKeys = subKeys.Where(key => key != null && key.Contains(lastYearProductKey));
                        // Matching uses Contains, so any subkey name that includes the key counts.
                        // A last-year match takes precedence over skip years.
                        if (LastYearProductKeys != null && LastYearProductKeys.Any())
                            // returning customer 
                            customerType = CustomerType.ReturningCustomer;
                        else
                        {
                            // check if skip
                            var SkipYearsProductKeys = subKeys.Where(key => key != null && skipYearsProductKeys.Any(o => key.Contains(o)));
                            // Skip years are checked only when no last-year match exists.
                            if (SkipYearsProductKeys != null && SkipYearsProductKeys.Any())
                                customerType = CustomerType.SkipCustomer;
                        }
                    }

                    // We opened the key with read permission so we do not want to commit 
                    // changes.  
                    ourKey.Close();
                }
            }
            catch (Exception e)
            {
                // Any exception is logged and swallowed, and the method returns whatever
                // classification had been reached at that point.
                Logger.Instance().Error("Can't open Registry Key : ", e);
            }
            return customerType;        
        }
        #endregion

        #region Metrics
        public static void SendMenuItemClickedMetrics (Dictionary<string, string> attributes)
        {    
            // Published with a null sender; the attributes dictionary is passed to the event args
            // as given.
            UseCaseMeditor.EventMediator.Publish("Intuit.Dalvevik.Map.MetricsEvent", null, new Intuit.Dalvevik.Map.MetricsAggregatorEventArgs("MenuItemClicked", attributes));
        }
        #endregion
    }
}
