/*
 * Checks CyteNex_CheckCode.Valid against values built as the control issues them: "code,time"
 * encrypted. From these tests, 1 accepts, -1 refuses a wrong code or a value that is not an issued
 * code, and 0 marks a code that is too old or already used.
 */
using System;
using Shove._Security;
using SolteVex.Web.UI.WebControls;
using Xunit;

namespace SolteVex.Tests.WebControls
{
    /// <summary>
    /// The captcha control's check: the code it hands out is "code,time" encrypted; Valid takes the
    /// typed text and that value.
    /// </summary>
    public class CheckCodeTests
    {
        private static string Issued(string code, DateTime when)
        {
            return new Encrypt().EncryptString(code + "," + when.ToString());
        }

        [Fact]
        public void RightCodeIsAcceptedInAnyLetterCase()
        {
            CyteNex_CheckCode check = new CyteNex_CheckCode();
            // The typed text is trimmed and compared without regard to case: " ab3k " matches
            // "AB3K".
            Assert.Equal(1, check.Valid(" ab3k ", Issued("AB3K", DateTime.Now)));
        }

        [Fact]
        public void WrongCodeIsRefused()
        {
            CyteNex_CheckCode check = new CyteNex_CheckCode();
            Assert.Equal(-1, check.Valid("AB3X", Issued("AB3K", DateTime.Now)));
        }

        [Fact]
        public void CodeOlderThanFiveMinutesIsInvalid()
        {
            CyteNex_CheckCode check = new CyteNex_CheckCode();
            // Six minutes ago is past the five-minute life, so the result is 0, not -1.
            Assert.Equal(0, check.Valid("AB3K", Issued("AB3K", DateTime.Now.AddMinutes(-6))));
        }

        [Fact]
        public void ArithmeticCodeComparesTheNumbers()
        {
            CyteNex_CheckCode check = new CyteNex_CheckCode();
            check.CheckType = Enums.CheckCodeType.数学运算问题;
            // Arithmetic codes compare as numbers, so "012" equals 12.
            Assert.Equal(1, check.Valid("012", Issued("12", DateTime.Now)));
            Assert.Equal(-1, check.Valid("13", Issued("12", DateTime.Now)));
        }

        [Fact]
        public void ARightCodeIsAcceptedOnlyOnce()
        {
            CyteNex_CheckCode check = new CyteNex_CheckCode();
            string code = Issued("Q7ZW", DateTime.Now);
            Assert.Equal(1, check.Valid("Q7ZW", code));
            // The second Valid of the same value returns 0, as an expired code does.
            Assert.Equal(0, check.Valid("Q7ZW", code));
        }

        [Fact]
        public void ValueThatIsNoIssuedCodeIsRefused()
        {
            CyteNex_CheckCode check = new CyteNex_CheckCode();
            Assert.Equal(-1, check.Valid("AB3K", "not-a-code"));
        }
    }
}
