/*
 * Checks the XML that ContributionFormatter builds from a ContributeData of identifiers, types and
 * values. The root gets a ContributeInfo block and then an Items block with one Data element per
 * identifier. Product name and version are taken from ApplicationInformation, which is fed a fixed
 * IWindowsInstallerProductInformation. Bad input throws ArgumentException and produces no partial
 * message.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Belnetor.Excel;
using Belnetor.Excel.Udf;
using Xunit;
using ZallaRen.Analytics.AutomaticUpdates;
using ZallaRen.Common.Logging;
using ZallaRen.Utilities;

namespace Belnetor.Tests.Excel
{
    /// <summary>
    /// The message that the QuanoVelContribute worksheet function sends: the sender block, then one
    /// data element per identifier of the cell ranges.
    /// </summary>
    public class ContributionFormatterTests
    {
        /// <summary>
        /// A fixed product description. Its InstalledVersion is the only value the assertions read
        /// back, as the Version element.
        /// </summary>
        internal sealed class InstalledProduct : IWindowsInstallerProductInformation
        {
            public string ProductName => "Quanovel";
            public bool IsAuthorizedLimitedUserAccessApplication => false;
            public Version InstalledVersion => new Version(4, 2, 0, 0);
            public string PackagePath => string.Empty;
            public string ProductCode => string.Empty;
            public bool IsDevelopmentBuild => false;
            public bool IsAutoUpdated => false;
            public bool? Is64BitPackage => true;
        }

        /// <summary>
        /// Every element of the message is in this namespace, so each lookup must add it to the
        /// local name.
        /// </summary>
        private static readonly XNamespace Ns = "http://schemas.garderen.eu/2009/contribute";

        /// <summary>
        /// A real Clock is used, so no time-dependent content of the message is asserted.
        /// </summary>
        private static IContributionFormatter NewFormatter() =>
            new ContributionFormatter(NullLogger.Instance, new ApplicationInformation(new InstalledProduct()), new Clock());

        [Fact]
        public void Each_identifier_becomes_a_data_element_after_the_sender_block()
        {
            // Two identifiers but only one type and three values. The second identifier has no
            // type, and the third value has no identifier and does not appear.
            var data = new ContributeData(new[] { "usgdp", "ukgdp" }, new[] { "mb" }, new[] { 1234.5, double.NaN, 7 });

            var xml = NewFormatter().Format(data, "anna", "secret");

            // The root has exactly these two children, in this order.
            Assert.Equal(new[] { "ContributeInfo", "Items" }, xml.Elements().Select(e => e.Name.LocalName));
            var info = xml.Element(Ns + "ContributeInfo");
            Assert.Equal("anna", (string)info.Element(Ns + "Contributor"));
            Assert.Equal("Excel-AddIn", (string)info.Element(Ns + "Name"));
            Assert.Equal("4.2.0.0", (string)info.Element(Ns + "Version"));
            var items = xml.Element(Ns + "Items").Elements(Ns + "Data")
                .Select(d => ((string)d.Element(Ns + "Identifier"), (string)d.Element(Ns + "Type"), (string)d.Element(Ns + "Value")));
            // A missing type is written as an empty string, and NaN is written as the text "NaN"
            // rather than being dropped.
            Assert.Equal(new[] { ("usgdp", "mb", "1234.5"), ("ukgdp", "", "NaN") }, items);
        }

        [Fact]
        public void A_blank_identifier_or_an_identifier_without_a_value_fails_the_whole_contribution()
        {
            var formatter = NewFormatter();

            // A whitespace-only identifier counts as blank and rejects the whole call.
            Assert.Throws<ArgumentException>(() => formatter.Format(new ContributeData(new[] { "usgdp", " " }, new string[0], new[] { 1.0, 2 }), "anna", "secret"));
            // Two identifiers but one value: the second has nothing to pair with.
            var error = Assert.Throws<ArgumentException>(() => formatter.Format(new ContributeData(new[] { "usgdp", "ukgdp" }, new string[0], new[] { 1.0 }), "anna", "secret"));
            // The message names the identifier that lacks a value, so the user can find the cell.
            Assert.Contains("ukgdp", error.Message);
        }
    }
}
