/*
 * Checks that ParamValidator throws the argument exception matching each problem, carrying the
 * parameter name the caller passed, and lets good values through.
 */
using System;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Xunit;

namespace Intuit.Jalrato.Esd.Client.Common.Tests
{
    public class ParamValidatorTests
    {
        [Fact]
        public void NullAndEmptyValuesAreRejectedByName()
        {
            ParamValidator.CheckIsNotNull(new object(), "value");
            ParamValidator.CheckIsNotNullOrEmptyString("x", "name");
            // A null nullable value counts as null and gets ArgumentNullException.
            Assert.Equal("reporterSettings", Assert.Throws<ArgumentNullException>(() => ParamValidator.CheckIsNotNull((int?) null, "reporterSettings")).ParamName);
            Assert.Equal("domain", Assert.Throws<ArgumentNullException>(() => ParamValidator.CheckIsNotNullOrEmptyString(null, "domain")).ParamName);
            // An empty string gets a plain ArgumentException, while null gets
            // ArgumentNullException.
            var empty = Assert.Throws<ArgumentException>(() => ParamValidator.CheckIsNotNullOrEmptyString("", "domain"));
            Assert.IsType<ArgumentException>(empty);
            Assert.Equal("domain", empty.ParamName);
        }

        [Fact]
        public void ApplicationIdsMustBeBracedGuids()
        {
            ParamValidator.CheckIsGuidFormatB("{0F1E2D3C-4B5A-6978-8796-A5B4C3D2E1F0}", "applicationId");
            // Rejected: no braces, a last group one digit short, and a plain word.
            foreach (string bad in new[] { "0F1E2D3C-4B5A-6978-8796-A5B4C3D2E1F0", "{0F1E2D3C-4B5A-6978-8796-A5B4C3D2E1F}", "QuickBooks" })
            {
                Assert.Equal("applicationId", Assert.Throws<ArgumentException>(() => ParamValidator.CheckIsGuidFormatB(bad, "applicationId")).ParamName);
            }
        }

        [Fact]
        public void OnlyDefinedEnumValuesPass()
        {
            ParamValidator.CheckIsValidEnum(DayOfWeek.Friday, "BaseFlatStyle");
            // 42 is not a defined DayOfWeek, so it is out of range. The name is passed through
            // unchanged.
            Assert.Equal("BaseFlatStyle", Assert.Throws<ArgumentOutOfRangeException>(() => ParamValidator.CheckIsValidEnum((DayOfWeek) 42, "BaseFlatStyle")).ParamName);
        }
    }
}
