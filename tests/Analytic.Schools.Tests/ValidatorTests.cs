/*
 * Checks the validators and parsers for phone numbers, SSNs, host names and the find-value syntax
 * for integer, number and date fields. Each case passes a string in and checks the verdict, and
 * for failures part of the message.
 */
using System;
using Xunit;

namespace Analytic.Schools.Tests
{
    public class ValidatorTests
    {
        [Fact]
        public void PhoneNumbersNeedTenDigitsAndAShortNumericExtension()
        {
            // A valid number has ten digits with an optional extension; an empty string also
            // passes.
            Assert.True(PhoneNumberValidator.VerifyPhone("(555) 123-4567 ext 89", out _));
            Assert.True(PhoneNumberValidator.VerifyPhone("", out _));
            Assert.False(PhoneNumberValidator.VerifyPhone("555-123-456", out var message));
            Assert.Contains("10-digit", message);
            Assert.False(PhoneNumberValidator.VerifyPhone("555-CALL-NOW", out _));
            // The extension must be digits only and no longer than six.
            Assert.False(PhoneNumberValidator.VerifyPhone("5551234567 x12a", out _));
            Assert.False(PhoneNumberValidator.VerifyPhone("5551234567 x1234567", out message));
            Assert.Equal("Extensions cannot be longer than 6 digits.", message);

            // Formatting normalises separators and the EXT marker to '(555) 123-4567 x12'; fewer
            // than ten digits come back as bare digits.
            Assert.Equal("(555) 123-4567 x12", PhoneNumberValidator.FormatPhone("555.123.4567EXT 12"));
            Assert.Equal("12345", PhoneNumberValidator.FormatPhone("12-345"));
            // PhoneDashesOnly is static, so it is reset in finally to keep other tests on the
            // default format.
            PhoneNumberValidator.PhoneDashesOnly = true;
            try { Assert.Equal("555-123-4567", PhoneNumberValidator.FormatPhone("(555) 123 4567")); }
            finally { PhoneNumberValidator.PhoneDashesOnly = false; }
        }

        [Fact]
        public void SsnMustHaveNineDigitsAndNotBeAPlaceholder()
        {
            Assert.True(Base1095Data.IsValidSSN("123-45-6789"));
            // All-zero and all-nine SSNs count as placeholders; eight digits and null are also
            // rejected.
            Assert.False(Base1095Data.IsValidSSN("000-00-0000"));
            Assert.False(Base1095Data.IsValidSSN("999999999"));
            Assert.False(Base1095Data.IsValidSSN("12345678"));
            Assert.False(Base1095Data.IsValidSSN(null));
        }

        [Fact]
        public void HostNamesParseBackToTheirHost()
        {
            foreach (Host host in Enum.GetValues(typeof(Host)))
            {
                var name = HostParser.GetHostName(host);
                // Hosts without a name are skipped, and each named host must parse back; parsing
                // ignores case, while 'ab' and unknown text give None.
                if (name != "")
                    Assert.Equal(host, HostParser.GetHost(name));
            }
            Assert.Equal(Host.PeopleSoft, HostParser.GetHost("peoplesoft"));
            Assert.Equal(Host.None, HostParser.GetHost("ab"));
            Assert.Equal(Host.None, HostParser.GetHost("unknown"));
        }

        /// <summary>
        /// Ranges use '...', alternatives '|', and comparisons like '&lt;'. A range cannot mix with
        /// comparisons or with '|', and '==' is rejected. Values must be integers within a size
        /// limit that 1500000000 exceeds.
        /// </summary>
        [Theory]
        [InlineData("", true, "")]
        [InlineData("1|2|<3", true, "")]
        [InlineData("1...5", true, "")]
        [InlineData("1...<5", false, "comparison operator")]
        [InlineData("<1...5", false, "comparison operator")]
        [InlineData("1|2...5", false, "OR operator")]
        [InlineData("==5", false, "== operator")]
        [InlineData("5a", false, "not a valid integer")]
        [InlineData("1500000000", false, "too large")]
        public void IntegerFindValues(string value, bool valid, string error)
        {
            Assert.Equal(valid, FindValueVerifier.VerifyIntField(value, "Step", out var message));
            // An empty expected error matches any message, so the valid cases only check the
            // verdict.
            Assert.Contains(error, message);
        }

        [Fact]
        public void NumericAndDateFindValues()
        {
            // Number fields follow the same operator rules; 1e9 is rejected as too large, and
            // plain text is rejected.
            Assert.True(FindValueVerifier.VerifyDoubleField(">= 2.5|7", "FTE", out _));
            Assert.False(FindValueVerifier.VerifyDoubleField("2.5...>7", "FTE", out _));
            Assert.False(FindValueVerifier.VerifyDoubleField("1e9", "FTE", out var message));
            Assert.Contains("too large", message);
            Assert.False(FindValueVerifier.VerifyDoubleField("x", "FTE", out _));

            // Dates use month/day/year and may combine comparisons with '|'; an impossible date is
            // reported as not valid.
            Assert.True(FindValueVerifier.VerifyDateField("7/1/2024...6/30/2025", "Hired", out _));
            Assert.True(FindValueVerifier.VerifyDateField(">1/1/2020|<1/1/2000", "Hired", out _));
            Assert.False(FindValueVerifier.VerifyDateField("==1/1/2020", "Hired", out _));
            Assert.False(FindValueVerifier.VerifyDateField("13/45/2020", "Hired", out message));
            Assert.Contains("not a valid date", message);
        }
    }
}
