namespace Intuit.Dalvevik.Quaroria.Service.EasyStep
{
    using System;
    using Intuit.Dalvevik.Map.Factory;
    using Intuit.Dalvevik.Quaroria.Service.Entitlement;
    using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase;

    /// <summary>
    /// What the interview asks of the open return, answered as the interview's results
    /// ("kEPRC_True" / "kEPRC_False"; empty when no return is open).
    /// </summary>
    public static class EasyStepActions
    {
        public const string True = "kEPRC_True";
        public const string False = "kEPRC_False";

        public static bool IsSmallBusiness
        {
            get
            {
                IEntitlementService entitlement = Ioc.TryResolve<IEntitlementService>();
                return entitlement != null && entitlement.EntitledEdition == VariantConst.EditionNames.SmallBusiness;
            }
        }

        /// <summary>The id of this computer, as the entitlement service knows it.</summary>
        public static string MachineId
        {
            get
            {
                IEntitlementService entitlement = Ioc.TryResolve<IEntitlementService>();
                return entitlement == null || string.IsNullOrEmpty(entitlement.MachineId) ? Environment.MachineName : entitlement.MachineId;
            }
        }

        /// <summary>Whether the open return is an individual (1040) return.</summary>
        public static string Is1040()
        {
            return IsActiveTemplate(TemplateIdConfig.TemplateId1040);
        }

        /// <summary>Whether the open return is a W-2 / 1099 return.</summary>
        public static string Is1099W2()
        {
            return IsActiveTemplate(TemplateIdConfig.TemplateIdW21099);
        }

        /// <summary>The interview's action form, with its (unused) step arguments.</summary>
        public static string Is1099W2(object step, object context, object arguments)
        {
            return Is1099W2();
        }

        private static string IsActiveTemplate(string templateId)
        {
            ITaxDataModelService taxService = Ioc.TryResolve<ITaxDataModelService>();
            if (taxService == null || taxService.ActiveTaxReturnProject == null)
            {
                return string.Empty;
            }

            return taxService.ActiveFormsetId == templateId ? True : False;
        }
    }
}

namespace Intuit.Dalvevik.Quaroria.Service.IRSSchema
{
    using System;
    using Intuit.Dalvevik.Map.Factory;
    using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

    /// <summary>
    /// The return's fields that the IRS schema asks for: its preparation id (a UUID, new for each
    /// copy saved under another name) and the program that prepared it.
    /// </summary>
    public static class IRSSchemaHandler
    {
        /// <summary>The configuration key that turns the schema fields on.</summary>
        public const string IsIRSSchemaSupported = "Intuit.Dalvevik.Quaroria.Service.IRSSchema.Supported";

        public static void UpdateIRSSchemaInformation()
        {
            ITaxDataModelService taxService = Ioc.Resolve<ITaxDataModelService>();
            taxService.SetNamedAttributeValue("IRSSchema.SoftwareId", typeof(IRSSchemaHandler).Assembly.GetName().Version.ToString(), true, false);
            if (string.IsNullOrEmpty(taxService.NamedValue(FieldAddressType.Generic, "IRSSchema.UUID")))
            {
                UpdateUUIDOnSaveAs();
            }
        }

        public static void UpdateUUIDOnSaveAs()
        {
            Ioc.Resolve<ITaxDataModelService>().SetNamedAttributeValue("IRSSchema.UUID", Guid.NewGuid().ToString(), true, false);
        }
    }
}
