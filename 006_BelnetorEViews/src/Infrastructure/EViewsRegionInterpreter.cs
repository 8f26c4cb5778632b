/*
 * Matches free text against the in-house "Region" value list and returns the canonical value of
 * the first entry that matches.
 */
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient.Communication;
using System;

namespace Belnetor.EViews.Infrastructure
{
    /// <inheritdoc cref="IEViewsRegionInterpreter"/>
    public sealed class EViewsRegionInterpreter : IEViewsRegionInterpreter
    {
        private readonly ICuratedAttributeValueProvider m_valueProvider;
        private readonly ILogger m_logger;

        public EViewsRegionInterpreter(
            ILogger logger,
            ICuratedAttributeValueProvider valueProvider)
        {
            m_valueProvider = valueProvider;
            m_logger = logger;
        }

        bool IEViewsRegionInterpreter.TryInterpretRegion(string input, out string region)
        {
            // The logger may be null, but the value provider is used without a null check.
            m_logger?.LogDebug($"Request to interpret Region '{input}'");

            region = null;

            if (input == null)
            {
                return false;
            }

            // Waits synchronously on the provider's task, so the caller's thread is blocked until
            // the list arrives.
            var keyValueList = m_valueProvider.TryGetInHouseValueListForDefinition("Region").Result;

            if (keyValueList == null)
            {
                return false;
            }

            // Loop through dictionary and match with input string
            input = input.Trim();
            // The trimmed input matches either an entry's value or its description, ignoring case.
            // For example " germany " matches an entry described as "Germany", and that entry's
            // value is returned, not its description.
            foreach (var kvp in keyValueList)
            {
                if (String.Compare(input, (string)kvp.Value, StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(input, kvp.Description, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    region = (string)kvp.Value;
                    return true;
                }
            }

            // A null input, a missing list or no matching entry all return false with region left
            // null.
            return false;
        }
    }
}
