/*
 * Resolves free-text region input against the in-house "Region" value list and returns the stored
 * value of the matching item. The input matches an item when it equals either that item's value or
 * its description, ignoring case. The async list lookup is waited on synchronously.
 */
using System;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient.Communication;

namespace Belnetor.EViews.Infrastructure
{
    /// <summary>
    /// Helps the registrator to understand which region that it should register.
    /// </summary>
    public sealed class EViewsRegionInterpreter : IEViewsRegionInterpreter
    {
        private readonly ICuratedAttributeValueProvider m_valueProvider;
        private readonly ILogger m_logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="EViewsRegionInterpreter" /> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="valueProvider">The value provider.</param>
        public EViewsRegionInterpreter(ILogger logger, ICuratedAttributeValueProvider valueProvider)
        {
            this.m_valueProvider = valueProvider;
            this.m_logger = logger;
        }

        /// <inheritdoc />
        bool IEViewsRegionInterpreter.TryInterpretRegion(string input, out string region)
        {
            // The request is logged before the null check, so null input is logged too.
            m_logger.LogDebug($"Request to interpret Region '{input}'");
            region = null;

            if (input == null)
            {
                return false;
            }

            // .Result blocks until the provider finishes. A null list leads to a false result
            // instead of an exception.
            var items = this.m_valueProvider.TryGetInHouseValueListForDefinition("Region").Result;
            if (items == null)
            {
                return false;
            }

            // Only the input is trimmed. List values and descriptions are compared exactly as
            // stored, apart from case.
            input = input.Trim();
            foreach (var dictionaryAttributeValue in items)
            {
                var description = dictionaryAttributeValue.Description;

                // The first item in list order that matches wins. A match on the description still
                // returns the item's Value, so the result is always in its canonical form.
                if (string.Compare(input, (string)dictionaryAttributeValue.Value, StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(input, description, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    region = (string)dictionaryAttributeValue.Value;
                    return true;
                }
            }

            // No item matched. region stays null.
            return false;
        }
    }
}
