/*
 * Turns serialized package data into a populated delivery package of a concrete type. Build
 * creates the package through its parameterless constructor, copies the fields every package type
 * shares, and parses the version, publishing phase, dates and locales. It then copies the delivery
 * target and finally calls the abstract hook so the subclass fills in its type-specific content.
 * The generic parameter lets that hook receive the concrete package type directly.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;
using Intuit.Jalrato.Esd.Core.Portable.Exceptions;
using Intuit.Jalrato.Esd.WinClient.Api.Content;

namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.DataConversion.Builders
{
    /// <summary>
    /// This is a generic implementation of the IDeliveryPackageBuilder interface which provides support for setting up the
    /// base struct for any type of delivery package.
    /// </summary>
    /// <remarks>
    /// Unfortunately the compiler doesn't allow casting template arguments directly to interfaces, hence the definition of
    /// this base class that can be used to create the Build method implementation without casting.
    /// </remarks>
    internal abstract class DeliveryPackageBuilder<TDeliveryPackage> : IDeliveryPackageBuilder
       where TDeliveryPackage : DeliveryPackage, new()
    {
        #region Construction

        /// <summary>
        /// Being internal, this constructor lets only types in the same assembly derive builders.
        /// </summary>
        internal DeliveryPackageBuilder()
        {
        }

        #endregion ////////////////////////////////////////////////////////////////////////////////////////////////////

        #region Implementation

        /// <summary>
        /// Malformed input is not caught here. A bad version string throws from the Version
        /// constructor, and a missing delivery target throws when its fields are read. The
        /// publishing phase is matched by enum name, ignoring case.
        /// </summary>
        public DeliveryPackage Build(DeliveryPackageData data)
        {
            TDeliveryPackage package = new TDeliveryPackage();

            package.MinimumSupportedClientVersion = new Version(data.MinimumSupportedClientVersion);
            package.LocalizedDisplayTitle = data.DisplayTitle;

            package.SetDomain(data.Domain);
            package.SetInternalName(data.InternalName);
            package.SetMajorVersion(data.MajorVersion);
            package.SetMinorVersion(data.MinorVersion);

            package.SetPublishingPhase((DeliveryPackagePublishingPhase)Enum.Parse(typeof (DeliveryPackagePublishingPhase), data.PublishingPhase.ToString(), true));

            // A null or empty date string leaves that date unset. A non-empty one is parsed with
            // the invariant culture and throws if it cannot be read.
            if ((null != data.PublishDateTime) && (0 < data.PublishDateTime.Length))
            {
                package.SetPublishDateTime(DateTime.Parse(data.PublishDateTime, DateTimeFormatInfo.InvariantInfo));
            }
            if ((null != data.ValidFromDateTime) && (0 < data.ValidFromDateTime.Length))
            {
                package.SetValidFromDateTime(DateTime.Parse(data.ValidFromDateTime, DateTimeFormatInfo.InvariantInfo));
            }
            if ((null != data.ValidToDateTime) && (0 < data.ValidToDateTime.Length))
            {
                package.SetValidToDateTime(DateTime.Parse(data.ValidToDateTime, DateTimeFormatInfo.InvariantInfo));
            }

            package.FileContent = data.FileContent;

            #region Locale Handling

            // Only null skips this, so an empty string is still passed to the setter.
            if (null != data.DefaultLocale)
            {
                package.SetDefaultLocale(data.DefaultLocale);
            }
            
            // A null or zero-length array leaves supported locales unset instead of setting an
            // empty collection.
            if ((null != data.SupportedLocales) && (0 != data.SupportedLocales.Length))
            {
                List<CultureInfo> locales = new List<CultureInfo>();
                for (int i = 0; i < data.SupportedLocales.Length; ++i)
                {
                    // Each entry must be a culture name the system recognizes, otherwise the
                    // CultureInfo constructor throws and the whole build fails.
                    locales.Add(new CultureInfo(data.SupportedLocales[i]));
                }
                package.SetSupportedLocales(new ReadOnlyCollection<CultureInfo>(locales));
            }

            #endregion ///////////////////////////////////////////////////////////////////////////////////////////////

            #region Delivery Target

            package.DeliveryTarget = new DeliveryTargetData();
            package.DeliveryTarget.Domain = data.DeliveryTarget.Domain;
            package.DeliveryTarget.ParentName = data.DeliveryTarget.ParentName;
            package.DeliveryTarget.Name = data.DeliveryTarget.Name;
            package.DeliveryTarget.Platform = data.DeliveryTarget.Platform;
            package.DeliveryTarget.Version = data.DeliveryTarget.Version;

            #endregion ///////////////////////////////////////////////////////////////////////////////////////////////

            // The hook runs last, so the subclass sees every common field already set and may
            // overwrite any of them.
            BuildDerivedPackageFromData(package, data);

            return package;
        }

        /// <summary>
        /// Each concrete builder implements this to copy the data only its package type carries.
        /// </summary>
        protected abstract void BuildDerivedPackageFromData(TDeliveryPackage package, DeliveryPackageData data);

        #endregion ////////////////////////////////////////////////////////////////////////////////////////////////////
    }
}
