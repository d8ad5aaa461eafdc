/*
 * Checks the identity rules of the tax data model's templates and copies. Equality and hash codes
 * depend on the runtime id and id, and for group copies on the address and the template. Names,
 * flags, features and parents play no part. Equality also needs an exact type match. These rules
 * are what let the objects act as dictionary and set keys.
 */
using System.Collections.Generic;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
using Xunit;

namespace Intuit.Dalvevik.Quaroria.Service.Tests
{
    public class TaxDataModelTests
    {
        /// <summary>
        /// A subclass with the same ids, used to show that Equals requires the exact type.
        /// </summary>
        class DerivedTemplate : GroupTemplate
        {
            public DerivedTemplate(string runtimeId, string id) : base(runtimeId, id) { }
        }

        [Fact]
        public void GroupTemplatesAreOneByIdAndRuntimeAndKeepTheirOwnFeatures()
        {
            var fed = new GroupTemplate("rt1", "1040") { LongName = "Federal", ShortName = "Fed", AgencyScope = GroupTemplate.AgencyScopeType.Federal };
            var same = new GroupTemplate("rt1", "1040") { ShortName = "Other" };
            same.SetFeatureSupport(GroupTemplate.Feature.TaxHistoryGraph, true);

            // ShortName and the feature setting differ, yet the two are equal and hash alike
            // because only the runtime id and id count.
            Assert.True(fed == same);
            Assert.Equal(fed.GetHashCode(), same.GetHashCode());
            Assert.True(fed != new GroupTemplate("rt2", "1040"));
            Assert.False(fed.Equals(new DerivedTemplate("rt1", "1040")));
            // The == operator accepts null on either side without throwing.
            Assert.False(fed == null);
            Assert.True((GroupTemplate)null == null);
            // Name prefers LongName and falls back to ShortName when LongName is unset.
            Assert.Equal("Federal", fed.Name);
            Assert.Equal("Other", same.Name);

            // TopicSearch and FinancialInstitutionImport are on without being set; TaxHistoryGraph
            // is off until SetFeatureSupport turns it on, and only for that one instance.
            Assert.True(fed.SupportsFeature(GroupTemplate.Feature.TopicSearch));
            Assert.True(fed.SupportsFeature(GroupTemplate.Feature.FinancialInstitutionImport));
            Assert.False(fed.SupportsFeature(GroupTemplate.Feature.TaxHistoryGraph));
            Assert.True(same.SupportsFeature(GroupTemplate.Feature.TaxHistoryGraph));
            // A template made with the parameterless constructor does not support TaxSummary.
            Assert.False(new GroupTemplate().SupportsFeature(GroupTemplate.Feature.TaxSummary));
        }

        [Fact]
        public void TemplatesAndCopiesWorkAsKeysByTheirIdentityOnly()
        {
            var templates = new Dictionary<ContainerTemplate, string> { { new ContainerTemplate("rt", "W2") { LongName = "Wages" }, "w2" } };
            Assert.Equal("w2", templates[new ContainerTemplate("rt", "W2") { Internal = true }]);
            Assert.False(new ContainerTemplate("rt", "W2") == new ContainerTemplate("rt", "1099"));
            // Two templates with a null id are never equal, even when everything else matches.
            Assert.False(new ContainerTemplate("rt", null).Equals(new ContainerTemplate("rt", null)));

            var copies = new HashSet<ContainerCopy> { new ContainerCopy("rt", "W2[1]") { TemplateAddress = "W2", Done = true } };
            // A copy's identity is its runtime id and address; TemplateAddress and Done do not
            // count.
            Assert.Contains(new ContainerCopy("rt", "W2[1]") { TemplateAddress = "other" }, copies);
            Assert.DoesNotContain(new ContainerCopy("rt", "W2[2]") { TemplateAddress = "W2" }, copies);
            Assert.DoesNotContain(new ContainerCopy("rt2", "W2[1]"), copies);

            var parent = new GroupCopy { Address = "fed", Template = new GroupTemplate("rt", "1040") };
            var child = new GroupCopy { Address = "fed", Template = new GroupTemplate("rt", "1040") { Title = "x" }, Parent = parent };
            // Title and Parent do not count in GroupCopy equality, and setting Parent does not add
            // the child to the parent's Children.
            Assert.True(parent == child);
            Assert.Empty(parent.Children);
            Assert.False(parent == new GroupCopy { Address = "fed", Template = new GroupTemplate("rt", "CA540") });
            Assert.False(parent == new GroupCopy { Address = "state", Template = new GroupTemplate("rt", "1040") });
        }
    }
}
