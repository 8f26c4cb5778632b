/*
 * Builds the XML payload for a contribution, with every element in one namespace. The Contribute
 * root holds a ContributeInfo block followed by an Items block. ContributeInfo carries the
 * credentials, the client version and name, the local time and the UTC offset in hours. Items
 * holds one Data element per identifier. Identifiers, types and values are walked in parallel by
 * three enumerators, and the identifier sequence alone decides how many items are written.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Logging;

namespace Belnetor.Excel.Udf
{
    public sealed class ContributionFormatter : IContributionFormatter
    {
        private static readonly XNamespace ContributeNs = @"http://schemas.garderen.eu/2009/contribute";
        private readonly IClock m_clock;
        private readonly ILogger m_logger;
        private readonly IApplicationInformation m_applicationInformation;

        public ContributionFormatter(ILogger logger, IApplicationInformation applicationInformation, IClock clock)
        {
            m_logger = logger;
            m_applicationInformation = applicationInformation;
            m_clock = clock;
        }

        /// <summary>
        /// The identifiers drive the loop. Extra types or values beyond the identifier count are
        /// ignored. For example, identifiers [A, B], types [T] and values [1.5, 2] produce A/T/1.5
        /// and B/(empty type)/2, while values [1.5] alone would throw on B.
        /// </summary>
        XElement IContributionFormatter.Format(ContributeData contributeData, string userName, string password)
        {
            var element = new XElement(ContributeNs + "Contribute");

            var itemsElement = new XElement(ContributeNs + "Items");

            using (var icEnumerator = contributeData.Identifiers.GetEnumerator())
            using (var itEnumerator = contributeData.IdentifierTypes.GetEnumerator())
            using (var vEnumerator = contributeData.Values.GetEnumerator())
            {
                while (icEnumerator.MoveNext())
                {
                    var identifier = icEnumerator.Current;

                    // An identifier made only of whitespace counts as missing, and the whole
                    // contribution is rejected with an ArgumentException.
                    if (string.IsNullOrEmpty(identifier.Trim()))
                    {
                        m_logger.LogDebug("Missing identifier name");
                        throw new ArgumentException("Missing identifier name", nameof(contributeData));
                    }

                    var type = string.Empty;
                    // A missing type is allowed and is written as an empty Type element.
                    if (itEnumerator.MoveNext())
                    {
                        type = itEnumerator.Current;
                    }

                    double value;
                    // A missing value is not allowed. The call fails instead of writing an item
                    // without a value.
                    if (vEnumerator.MoveNext())
                    {
                        value = vEnumerator.Current;
                    }
                    else
                    {
                        m_logger.LogDebug("No valid values found for Identifier: " + identifier);
                        throw new ArgumentException("No valid values found for Identifier '" + identifier + "'", nameof(contributeData));
                    }

                    var dataElement = new XElement(ContributeNs + "Data",
                        new XElement(ContributeNs + "Identifier", icEnumerator.Current),
                        new XElement(ContributeNs + "Type", type),
                        new XElement(ContributeNs + "Value", value.ToString(CultureInfo.InvariantCulture)));

                    itemsElement.Add(dataElement);
                }
            }

            var contributionInfoElement = new XElement(
                ContributeNs + "ContributeInfo",
                new XElement(ContributeNs + "Contributor", userName),
                new XElement(ContributeNs + "Password", password),
                new XElement(ContributeNs + "Version", m_applicationInformation.ClientApplicationVersion),
                new XElement(ContributeNs + "Name", m_applicationInformation.ClientApplicationName),
                new XElement(ContributeNs + "LocalTime", m_clock.Now.ToString(CultureInfo.InvariantCulture)),
                new XElement(ContributeNs + "UtcOffset", TimeZone.CurrentTimeZone.GetUtcOffset(m_clock.Now).Hours.ToString(CultureInfo.InvariantCulture)));

            // ContributeInfo is added before Items, so it appears first in the serialized
            // document.
            element.Add(contributionInfoElement);

            element.Add(itemsElement);

            return element;
        }
    }
}
