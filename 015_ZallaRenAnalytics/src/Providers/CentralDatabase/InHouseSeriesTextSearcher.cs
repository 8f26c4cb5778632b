/*
 * Decides whether a meta attribute collection mentions every search word, using attribute
 * definitions looked up in a shared dictionary source. IsMatch checks the words, then runs one
 * keyword check per word and needs all of them to succeed. Each check walks the attributes, skips
 * any without a known, searchable definition, turns stored values into presentation text and tests
 * for a case-insensitive substring. Errors are logged with the word and attribute key, then
 * rethrown.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Communication.Entity;
using ZallaRen.Logging;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    public sealed class InHouseSeriesTextSearcher : IInHouseSeriesTextSearcher
    {
        private readonly ILogger m_logger;
        private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;

        public InHouseSeriesTextSearcher(ILogger logger, IDictionaryAttributeCollectionSource attributeCollectionSource)
        {
            m_logger = logger;
            m_attributeCollectionSource = attributeCollectionSource;
        }

        public async Task<bool> IsMatch(MetaAttributeCollection attributeCollection, string[] words, CancellationToken cancellationToken)
        {
            if (words == null)
            {
                throw new ArgumentNullException(nameof(words));
            }

            if (words.Length == 0)
            {
                throw new ArgumentException("Should have at least one word to search for.", nameof(words));
            }

            if (m_logger.IsDebugEnabled)
            {
                m_logger.LogDebugFormat("Words:{0}", string.Join(" ", words));
            }

            // A single word is checked directly and gives the same result as the general path
            // below.
            if (words.Length == 1)
            {
                return await IsKeywordFoundInMeta(attributeCollection, words[0], cancellationToken).ConfigureAwait(false);
            }

            // With several words the checks run concurrently, and the result is true only if every
            // word was found. For example, the words "red" and "car" must both appear, though they
            // may appear in different attributes.
            return (await Task.WhenAll(words.Select(a => IsKeywordFoundInMeta(attributeCollection, a, cancellationToken)))
                              .ConfigureAwait(false)).All(x => x);
        }

        private async Task<bool> IsKeywordFoundInMeta(MetaAttributeCollection attributeCollection, string word, CancellationToken cancellationToken)
        {
            foreach (var meta in attributeCollection)
            {
                try
                {
                    if (m_attributeCollectionSource.AttributeCollection.TryGetValue(meta.Key, out var definition))
                    {
                        if (!definition.IsSearchable)
                        {
                            continue;
                        }

                        if (definition.UsesValueList)
                        {
                            // Value-list attributes are tested value by value, stopping at the
                            // first presentation text that contains the word.
                            foreach (var value in meta.Value)
                            {
                                var presentationText = await definition.GetValuePresentationText(value, cancellationToken).ConfigureAwait(false);
                                if (IsMatch(presentationText, word))
                                {
                                    return true;
                                }
                            }
                        }
                        else
                        {
                            // Other attributes test only their first value, so the value list must
                            // hold at least one entry.
                            var value0 = meta.Value[0];
                            var presentationText0 = await definition.GetValuePresentationText(value0, cancellationToken).ConfigureAwait(false);
                            if (IsMatch(presentationText0, word))
                            {
                                return true;
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    // If cancellation was requested, OperationCanceledException replaces the
                    // original error and nothing is logged. Otherwise the error is logged and
                    // rethrown unchanged.
                    cancellationToken.ThrowIfCancellationRequested();
                    m_logger.LogErrorFormat(exception, "Error while searching for {0} in definition {1}.", word, meta.Key);
                    throw;
                }
            }

            return false;
        }

        private static bool IsMatch(string text, string word)
        {
            // This is an ordinal, case-insensitive substring test, so "Car" matches "scarlet", and
            // an empty word always matches.
            return text.IndexOf(word, StringComparison.OrdinalIgnoreCase) > -1;
        }
    }
}
