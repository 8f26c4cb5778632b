/*
 * Validates list channels in four independent passes: channel keys are checked for blanks and
 * duplicates and, when a key type is given, resolved to attribute values with titles and hierarchy
 * collision checks; each channel expression is parsed as a single series identifier; and two
 * methods reconcile a child channel collection with its parents. Problems are recorded on the
 * channels' error properties instead of being raised. ValidateChannelKeys returns a message only
 * when the key type attribute is missing. The reconcile methods reorder, insert and remove
 * children in place so they follow the parents' Index order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Lists
{
    public static class ListValidation
    {
        /// <summary>
        /// Returns null on success. The empty and duplicate checks run before the attribute lookup,
        /// so their errors are already set even when the method returns the missing attribute
        /// message.
        /// </summary>
        public static async Task<string> ValidateChannelKeys(string keyType, IReadOnlyCollection<ListChannelProperties> channels, IDictionaryAttributeCollection attributes, IEntityCatalog entityCatalog, ITitleGenerator titleGenerator, CalculationContext calculationContext, CancellationToken cancellationToken)
        {
            // Keys "a", "a", "b" give two groups, and both "a" channels get "Duplicate key".
            foreach (var grouping in channels.GroupBy(c => c.Key))
            {
                // Blank keys skip the duplicate check, so several blank keys each say "Key cannot
                // be empty" rather than "Duplicate key".
                if (string.IsNullOrWhiteSpace(grouping.Key))
                {
                    foreach (var c in grouping)
                        c.KeyError = "Key cannot be empty";
                    continue;
                }
                if (grouping.Count() > 1)
                {
                    foreach (var c in grouping)
                        c.KeyError = "Duplicate key";
                }
            }
            if (keyType != null)
            {
                var keyTracker = new HashSet<DictionaryAttributeValue>();
                if (!attributes.TryGetValue(keyType, out var attribute))
                    return "Key type attribute '" + keyType + "' not found";
                // Only null and "" are filtered here, so whitespace-only keys are still looked up.
                // The values and entity results below line up with this list by position, which
                // ZipSafe relies on.
                var channelsWithKeys = channels.Where(c => !string.IsNullOrEmpty(c.Key)).ToList();
                var values = await attribute.TryGetValues(channelsWithKeys.Select(c => c.Key), cancellationToken).ConfigureAwait(false);
                var entityResults = await Task.WhenAll(entityCatalog.LoadEntitiesAsync(channelsWithKeys.Select(c => c.Key), calculationContext, cancellationToken)).ConfigureAwait(false);
                var keyValues = new Dictionary<ListChannelProperties, DictionaryAttributeValue>(values.Count);
                // If any entity came back without data, titles are built from the attribute value
                // descriptions, with an empty string for a missing value. The else branch reads
                // Data.MetaAttributes on every result, so it is only taken when all of them
                // loaded.
                if (entityResults.Any(e => e.Data == null))
                {
                    var titleResult = new TitleGeneratorResult(string.Empty, values.Select(v => v?.Description ?? string.Empty).ToList());
                    foreach (var (channel, er, value) in channelsWithKeys.ZipSafe(entityResults, values))
                    {
                        // A load error becomes a key error only when the attribute value is also
                        // missing. A key that resolved as an attribute value is accepted even if
                        // its entity failed to download.
                        if (er.DownloadError != null && value == null)
                        {
                            channel.KeyError = channel.Key + ": " + er.DownloadError.Message;
                        }
                    }
                    foreach (var (channel, title, value) in channelsWithKeys.ZipSafe(titleResult.UniqueTitles, values))
                    {
                        if (value == null) continue;
                        // The common title is string.Empty in this branch, so the description
                        // comes from the value's own title.
                        channel.DefaultKeyDescription = new TitleWithMetadata(titleResult.CommonTitle.JoinNotEmptyWithComma(title));
                        keyValues[channel] = value;
                        // The key value lists the values from the chain that SelectNext yields for
                        // this value's attribute definition, in reverse order.
                        channel.KeyValue = new ListKeyValue(
                            value.SelectNext(v => v.GetFirstSpecificParent(value.AttributeDefinitionId)).Reverse().Select(a => a.Value).ToList()
                        );
                        // Every resolved value is recorded so the parent-collision pass below can
                        // tell whether an ancestor is itself used as a key.
                        keyTracker.Add(value);
                    }
                }
                else
                {
                    var titleAttributes = await titleGenerator.GetCommonAndUniqueTitleAttributesForEntities("Region", entityResults.Select(e => e.Data.MetaAttributes), null, EmptyTitleTreatment.AvoidButShort, cancellationToken).ConfigureAwait(false);
                    foreach (var (channel, er, value) in channelsWithKeys.ZipSafe(entityResults, values))
                    {
                        if (er.DownloadError != null && value == null)
                        {
                            channel.KeyError = channel.Key + ": " + er.DownloadError.Message;
                        }
                    }
                    foreach (var (channel, uniqueAttributes, value) in channelsWithKeys.ZipSafe(titleAttributes.UniqueAttributeSets, values))
                    {
                        if (value == null) continue;
                        var title = await titleGenerator.AssembleTitle(titleAttributes.CommonAttributes.Concat(uniqueAttributes), null, CultureInfo.CurrentCulture, null, cancellationToken).ConfigureAwait(false);
                        channel.DefaultKeyDescription = new TitleWithMetadata(titleAttributes.CommonAttributes.Concat(uniqueAttributes).AsReadOnlyList(), title);
                        keyValues[channel] = value;
                        channel.KeyValue = new ListKeyValue(
                            value.SelectNext(v => v.GetFirstSpecificParent(value.AttributeDefinitionId)).Reverse().Select(a => a.Value).ToList()
                        );
                        keyTracker.Add(value);
                    }
                }
                // Runs after all values are resolved. Skip(1) drops the value itself, so a channel
                // is never compared with its own key. If channel A's value has parent P and
                // another channel's value is P, only A gets the collision error.
                foreach (var channel in channels)
                {
                    if (keyValues.TryGetValue(channel, out var valueWithHierarchy))
                    {
                        foreach (var parentValue in valueWithHierarchy.SelectNext(v => v.GetFirstSpecificParent(attribute)).Skip(1))
                        {
                            if (keyTracker.Contains(parentValue))
                            {
                                // An earlier empty, duplicate or download error is kept, and only
                                // the first collision found is reported.
                                if (channel.KeyError == null)
                                    channel.KeyError = keyType + " " + valueWithHierarchy.Description + " is not allowed, " +
                                        $"collision with parent {parentValue.Description}";
                            }
                        }
                    }
                }
            }
            else
            {
                // With no key type, the raw key string becomes the key value unchanged.
                foreach (var channel in channels)
                {
                    channel.KeyValue = new ListKeyValue(channel.Key);
                }
            }
            return null;
        }

        public static void ValidateChannelExpressions(IEnumerable<IListChannelProperties> channels, FormulaProvider formulaProvider)
        {
            // With FailFast and exact function matching, a malformed expression or an inexact
            // function name makes Parse fail rather than return a partial result.
            var config = new ParseFormulaConfiguration
            {
                Context = null,
                FailFast = true,
                RequireExactFunctionMatches = true
            };

            foreach (var channel in channels)
            {
                if (channel.ActualExpression.IsNullOrWhiteSpace())
                {
                    channel.ExpressionError = "Expression for '" + channel.ActualKeyDescription + "' is empty";
                    continue;
                }

                try
                {
                    var parsedFormula = formulaProvider.Parse(config, channel.ActualExpression);
                    // A formula with anything other than one identifier, such as an arithmetic
                    // expression, is rejected.
                    if (!parsedFormula.IsSingleItemIdentifier)
                    {
                        channel.ExpressionError = "A list expression can only be a single series expression e.g. \"usgdp\", or a calculation e.g. \"#pergdp(uscpi)\"";
                    }
                    else
                    {
                        // Takes the identifier and the macro arguments from the one parsed
                        // identifier. The second item of each macro argument is appended to the
                        // channel's MacroArguments.
                        var (_, identifier, _, macroArgs) = parsedFormula.Identifiers.Single();
                        channel.ActualIdentifier = identifier;
                        channel.MacroArguments.AddRange(macroArgs.Select(m => m.Item2));
                    }
                }
                catch (Common.AntlrHelpers.ParseException)
                {
                    channel.ExpressionError = "A list expression can only be a single series expression e.g. \"usgdp\", or a calculation e.g. \"#pergdp(uscpi)\"";
                }
            }
        }

        public static void ValidateChildChannels<T>(IEnumerable<ListChannelProperties> parentChannels,
            ObservableCollection<T> childChannels, Action<ListChannelProperties, T> channelSetup)
            where T : ChannelPropertiesBase, new()
        {
            // Children without an AnalysisChannelId are left out, so they are never moved or
            // removed and drift after the matched ones. ToDictionary throws if two children share
            // an id.
            var childChannelDictionary = childChannels.Where(c => c.AnalysisChannelId != null).ToDictionary(c => c.AnalysisChannelId);
            var insertIndex = 0;
            // insertIndex places matched children at positions 0..n-1 in parent Index order. With
            // parents B (Index 0) and A (Index 1) and children [A, C]: B is created at 0, giving
            // [B, A, C]. A is already at 1. C is left over and removed, giving [B, A].
            foreach (var channel in parentChannels.OrderBy(c => c.Index))
            {
                if (channel.AnalysisChannelId != null)
                {
                    if (childChannelDictionary.TryGetValue(channel.AnalysisChannelId, out var child))
                    {
                        childChannels.NaturalMove(childChannels.IndexOf(child), insertIndex);
                        childChannelDictionary.Remove(channel.AnalysisChannelId);
                    }
                    else
                    {
                        child = new T { AnalysisChannelId = channel.AnalysisChannelId };
                        childChannels.Insert(insertIndex, child);
                    }
                    insertIndex++;
                    // Setup runs for both reused and newly created children, after the child has
                    // been positioned.
                    channelSetup(channel, child);
                }
            }
            foreach (var child in childChannelDictionary.Values)
            {
                childChannels.Remove(child);
            }
        }

        /// <summary>
        /// Matches children by Key rather than id, and every parent is processed whatever its
        /// AnalysisChannelId. A new child copies both the parent's id and its key. ToDictionary
        /// throws if two children share a key.
        /// </summary>
        public static void ValidateChildChannelsForEntityParent(IEnumerable<ListChannelProperties> parentChannels,
            ObservableCollection<ListChannelProperties> childChannels, Action<ListChannelProperties, ListChannelProperties> channelSetup)
        {
            var childChannelDictionary = childChannels.ToDictionary(c => c.Key);
            var insertIndex = 0;
            foreach (var channel in parentChannels.OrderBy(c => c.Index))
            {
                if (childChannelDictionary.TryGetValue(channel.Key, out var child))
                {
                    childChannels.NaturalMove(childChannels.IndexOf(child), insertIndex);
                    childChannelDictionary.Remove(channel.Key);
                }
                else
                {
                    child = new ListChannelProperties { AnalysisChannelId = channel.AnalysisChannelId, Key = channel.Key };
                    childChannels.Insert(insertIndex, child);
                }
                insertIndex++;
                channelSetup(channel, child);
            }
            // Children whose key matches no parent are removed.
            foreach (var child in childChannelDictionary.Values)
            {
                childChannels.Remove(child);
            }
        }
    }
}
