/*
 * Parses a terms XML reply with DataTermsCollection, whose container holds a browser that only
 * records what it is asked to open. The first test checks the summary flags, the terms text, one
 * entry per entity and that an entry's OpenLink command passes its TermsUrl to that browser. The
 * second shows that a reply without its summary element throws instead of loading.
 */
using System;
using System.Xml.Linq;
using Belnetor.MainApp.Modules.AnalyticsActivity;
using Unity;
using Xunit;
using ZallaRen.Common;
using ZallaRen.Unity;
using ZallaRen.Utilities;

namespace Belnetor.Tests.MainApp
{
    /// <summary>
    /// The data terms the server reports for a document's series before a chart is shared: the
    /// overall flags and terms, and each series' own terms, as CheckDataTermsController reads them.
    /// </summary>
    public class DataTermsTests
    {
        /// <summary>
        /// Browser keeps the last Uri handed to BrowseTo, so the test can compare it with the
        /// entry's TermsUrl.
        /// </summary>
        private sealed class Browser : IOpenLinkInBrowser
        {
            public Uri? Opened;
            public void BrowseTo(Uri uri, bool allowBackgroundDownload = false) => Opened = uri;
        }

        [Fact]
        public void TermsResponseGivesOverallFlagsTermsAndOneEntryPerSeries()
        {
            var browser = new Browser();
            var container = new UnityContainer();
            // The collection reaches IOpenLinkInBrowser through the adapter, so the browser is
            // registered before the collection is built.
            container.RegisterInstance<IOpenLinkInBrowser>(browser);
            var terms = new DataTermsCollection(new UnityContainerAdapter(container));

            terms.LoadFromXml(XElement.Parse(
                "<terms><summary feedable='true'><terms_conditions_list>" +
                "<terms_conditions>Not for redistribution.</terms_conditions>" +
                "</terms_conditions_list></summary><entities>" +
                "<entity feedable='false' accessible='true' requested_name='usgdp' actual_primname='usgdp_q' terms_conditions='Licensed.'/>" +
                "<entity requested_name='uscpi' actual_primname='uscpi'/>" +
                "</entities></terms>"));

            // The summary carries feedable='true'. It has no derivable attribute, and Derivable
            // reads false.
            Assert.True(terms.Feedable);
            Assert.False(terms.Derivable);
            Assert.True(terms.HasTermsSummary);
            Assert.Equal(new[] { "Not for redistribution." }, terms.TermsSummary);
            Assert.Equal(2, terms.Count);
            // The first entity carries every attribute, and its ShowWarning comes out true.
            Assert.Equal((false, true, "usgdp_q", true), (terms[0].Feedable, terms[0].Accessible, terms[0].ActualPrimaryName, terms[0].ShowWarning));
            // The second entity has only its names: Feedable stays null, Accessible is false and
            // no warning is shown.
            Assert.Equal((null, false, false), (terms[1].Feedable, terms[1].Accessible, terms[1].ShowWarning));

            terms[0].TermsUrl = new Uri("https://terms.example/usgdp");
            terms[0].OpenLink.Execute(null);
            Assert.Equal(terms[0].TermsUrl, browser.Opened);
        }

        [Fact]
        public void TermsResponseWithoutSummaryIsRefused()
        {
            var terms = new DataTermsCollection(new UnityContainerAdapter(new UnityContainer()));

            // The reply has entities but no summary, and loading it throws
            // ElementNotFoundException rather than giving an empty collection.
            Assert.Throws<ElementNotFoundException>(() => terms.LoadFromXml(XElement.Parse("<terms><entities/></terms>")));
        }
    }
}
