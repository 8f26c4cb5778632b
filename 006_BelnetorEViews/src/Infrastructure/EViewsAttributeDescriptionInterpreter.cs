/*
 * Turns text entered for a named dictionary attribute into the value stored for it.
 * TryInterpretDescription looks the attribute up in the injected collection, and an unknown
 * attribute fails. An attribute without a value list accepts the input unchanged and untrimmed.
 * For an attribute with a value list, the trimmed input is compared, ignoring case, with each
 * entry's value and then its description, and the first matching entry's value is returned. For
 * example, " monthly " matching an entry described as "Monthly" returns that entry's value.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Entity;

// ReSharper disable once CheckNamespace
namespace Belnetor.EViews.Infrastructure
{
    public sealed class EViewsAttributeDescriptionInterpreter : IEViewsAttributeDescriptInterpreter
    {
        private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;
        private readonly ILogger m_logger;

        public EViewsAttributeDescriptionInterpreter(ILogger logger, IDictionaryAttributeCollectionSource attributeCollectionSource)
        {
            m_attributeCollectionSource = attributeCollectionSource;
            m_logger = logger;
        }

        bool IEViewsAttributeDescriptInterpreter.TryInterpretDescription(string attribute, string input, out string value)
        {
            m_logger.LogDebug($"Request to interpret attribute '{attribute}' '{input}'");

            if (!m_attributeCollectionSource.AttributeCollection.TryGetValue(attribute, out DictionaryAttributeDefinition definition))
            {
                m_logger.LogDebug("Could not find attribute");
                value = null;
                return false;
            }

            if (!definition.UsesValueList)
            {
                value = input;
                return true;
            }

            string trimmedInput = input.Trim();

            foreach (DictionaryAttributeValue valueDefinition in definition.GetValueList())
            {
                // Each entry's Value is cast to string, and the comparison and the returned value
                // both depend on that.
                string entryValue = (string)valueDefinition.Value;
                if (string.Compare(trimmedInput, entryValue, StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(trimmedInput, valueDefinition.Description, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    value = entryValue;
                    return true;
                }
            }

            // Failed to find a match
            value = null;
            return false;
        }
    }
}
