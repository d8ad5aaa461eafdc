/*
 * Holds display properties of packages keyed by ComponentId, so each component appears once and
 * can be looked up by its id; KeyedCollection rejects a second item whose id is already present.
 * ContainsIcons and Clone log any exception, rethrow a BaseException unchanged and wrap any other
 * kind in GeneralException.
 */
namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.UX
{
    using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;
    using System;
    using System.Collections.ObjectModel;
    using System.Reflection;

    [Serializable]
    public class PackageDisplayProperties : KeyedCollection<string, PackageDisplayProperty>, ICloneable
    {
        public PackageDisplayProperties() { }

        protected override string GetKeyForItem(PackageDisplayProperty packageDisplayProperty)
        {
            return packageDisplayProperty.ComponentId;
        }

        /// <summary>
        /// Each Icon read rebuilds an Icon from stored bytes, so the scan stops at the first
        /// property that has one; an empty collection returns false.
        /// </summary>
        public bool ContainsIcons()
        {
            try
            {
                foreach (PackageDisplayProperty packageDisplayProperty in this)
                {
                    if (packageDisplayProperty.Icon != null)
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                mLog.Error(e);

                if (e is BaseException)
                {
                    throw;
                }
                throw new GeneralException(e.Message, e);
            }
            return false;
        }

        /// <summary>
        /// Deep copy: each property is cloned, so the copy shares no property objects with the
        /// original, and keys stay unique because the source ids already are.
        /// </summary>
        public PackageDisplayProperties Clone()
        {
            try
            {
                PackageDisplayProperties clone = new PackageDisplayProperties();

                foreach (PackageDisplayProperty packageDisplayProperty in this.Items)
                {
                    clone.Add(packageDisplayProperty.Clone());
                }

                return clone;
            }
            catch (Exception e)
            {
                mLog.Error(e);

                if (e is BaseException)
                {
                    throw;
                }
                throw new GeneralException(e.Message, e);
            }
        }

        #region ICloneable Members

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion

        private static readonly ApiLogger mLog = ApiLogger.GetInstance(MethodInfo.GetCurrentMethod().DeclaringType);
    }
}
