namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    using Filing;

    public interface IState
    {
        /// <summary>
        /// The example shows a formset id built as a content path.
        /// </summary>
        string FormsetId { get; }       // one example is "TPS/Content/Individual/t2015/1.1.20.0/10/G_3"

        string DisplayName { get; }     // one example is "California"

        string StateCommonName { get; } // this is the old name American Samoa is truncated - should just use DisplayName_later when all the xml files have changed.

        string MctCode { get; }         // one example is "STEA"

        string PostalCode { get; }      // one example is "CA"

        string TemplateTitle { get; }

        StateInfo Info { get; }

        StateResidency Residency { get; }

        StateFileRequirement FileRequirement { get; }

        bool HasIncomeTax { get; }

        bool IsEntitled { get; }

        /// <summary>
        /// This is true for every group, federal included.
        /// </summary>
        bool IsPartOfReturn { get; }        // this will be true for any group (which includes federal)

        bool IsInstalled { get; }

        bool IsUserSpecified { get; }       // One example is DC which may be downloaded - will be marked as "IsInstalled = true."
    }
}
