/*
 * Resolves the key string for a list channel from a formula expression and a key type. An empty
 * expression gives an empty string, and a null key type gives a new random tag. Otherwise, the
 * expression is parsed for its single item identifier, and the latest entity for that item is
 * loaded. The meta-attribute named by the key type is then read from that entity. The asynchronous
 * loading runs through the progress tracker with a loading message, and any exception ends in an
 * empty string.
 */
#nullable enable
using System;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.WpfClient.Infrastructure;
using FormulaParseConfiguration = ZallaRen.DataSeries.FormulaLanguage.ParseFormulaConfiguration;

namespace Belnetor.MainApp.Documents.Lists
{
    public sealed class ListKeyFromExpression
    {
        private readonly FormulaProvider m_formulaProvider;
        private readonly IEntityCatalog m_entityCatalog;
        private readonly IDictionaryAttributeCollectionSource m_attributes;
        private readonly IProgressTrackerController m_progress;

        public ListKeyFromExpression(IEntityCatalog entityCatalog, IDictionaryAttributeCollectionSource attributes, IProgressTrackerController progress, FormulaProvider formulaProvider)
        {
            m_entityCatalog = entityCatalog;
            m_attributes = attributes;
            m_progress = progress;
            m_formulaProvider = formulaProvider;
        }

        /// <summary>
        /// The result is empty when the entity fails to load or lacks the key type's
        /// meta-attribute. It is also empty on any thrown error, such as an expression with zero or
        /// several identifiers.
        /// </summary>
        public string Get(string keyType, string expression)
        {
            if (expression.IsNullOrEmpty())
            {
                return String.Empty;
            }

            if (keyType == null)
            {
                return GenerateNextTag();
            }

            try
            {
                return m_progress.Await(
                    innerLoad(),
                    null,
                    "Loading key for list channel... "
                );
            }
            catch
            {
                return String.Empty;
            }

            async Task<string> innerLoad()
            {
                // The strict parse settings pair with Single(), which throws unless exactly one
                // identifier is found; the catch in Get turns that into an empty string.
                var parseConfiguration = new FormulaParseConfiguration { Context = null, FailFast = true, RequireExactFunctionMatches = true };
                var itemId = m_formulaProvider.Parse(parseConfiguration, expression).Identifiers.Single().Item2;

                //Download result with no date to get latest data request.
                var result = await m_entityCatalog.LoadEntitiesAsync(new[] { new ZallaRen.Communication.ItemRequest(itemId, (DateTime?) null) }, new ZallaRen.CalculationContext(), System.Threading.CancellationToken.None).First().ConfigureAwait(false);
                // Only the success flag and the entity are used; the second output is discarded.
                if (!result.Result(out var entity, out var _))
                {
                    return String.Empty;
                }

                //if the metaattribute exists for exactly one value then use that one
                if (entity.MetaAttributes.TryGetValues(keyType, out var values))
                {
                    if (values.Count == 1)
                    {
                        return (string) values[0];
                    }

                    //take the maximum value of metaattribute
                    var orderedValues = await ((await m_attributes.AttributeCollectionAsync.ConfigureAwait(false))[keyType]).SortValues(values).ConfigureAwait(false);
                    return (string)orderedValues[orderedValues.Count - 1];
                }

                return String.Empty;
            }

            // The "N" format gives 32 hex digits without hyphens.
            string GenerateNextTag() => Guid.NewGuid().ToString("N");
        }
    }
}
