/*
 * Checks ValidationHelper's text predicates against samples it should accept and reject:
 * digit-only text, letters-and-digits text, and email addresses.
 */
using Intuit.Dalvevik.Quaroria.Common;
using Xunit;

namespace Intuit.Dalvevik.Quaroria.Common.Tests
{
    public class ValidationHelperTests
    {
        [Fact]
        public void NumberAlphanumericAndEmailChecks()
        {
            Assert.True(ValidationHelper.IsNumberText("12345"));
            Assert.False(ValidationHelper.IsNumberText("abc"));
            // "12ab" shows that the whole string must be digits, not just its start.
            Assert.False(ValidationHelper.IsNumberText("12ab"));
            Assert.True(ValidationHelper.IsAlphaNumericText("Abc123"));
            // A single hyphen is enough to reject text otherwise made of letters and digits.
            Assert.False(ValidationHelper.IsAlphaNumericText("abc-123"));
            Assert.True(ValidationHelper.IsValidEmailAddress("jane.doe@example.com"));
            // The domain may be a bracketed IP literal, but text without an @ or a domain without
            // a dot is rejected.
            Assert.True(ValidationHelper.IsValidEmailAddress("jane@[192.168.0.1]"));
            Assert.False(ValidationHelper.IsValidEmailAddress("jane.example.com"));
            Assert.False(ValidationHelper.IsValidEmailAddress("jane@example"));
        }
    }
}
