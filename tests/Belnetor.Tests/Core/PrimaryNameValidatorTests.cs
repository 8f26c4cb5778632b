using Xunit;
using ZallaRen.Utilities;

namespace Belnetor.Tests.Core
{
    /// <summary>
    /// The primary name check that the list dialogs, the in-house series templates and the COM API
    /// run on a name before it is stored.
    /// </summary>
    public class PrimaryNameValidatorTests
    {
        [Theory]
        [InlineData("gdp_2024", 24, true)]
        [InlineData("", 24, false)]
        [InlineData("averyveryverylongname_123", 24, false)]
        [InlineData("2024gdp", 24, false)]
        [InlineData("us gdp", 24, false)]
        [InlineData("us:gdp", 24, false)]
        public void NameIsValidOnlyWhenItStartsWithALetterHoldsOnlyNameCharactersAndFits(string name, int length, bool valid)
        {
            var (isValid, errorMessage, shortErrorMessage) = PrimaryNameValidator.IsPrimaryNameValid(name, length);

            Assert.Equal(valid, isValid);
            Assert.Equal(valid, errorMessage == null);
            Assert.Equal(valid, shortErrorMessage == null);
        }
    }
}
