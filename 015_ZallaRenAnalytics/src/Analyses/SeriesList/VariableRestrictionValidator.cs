/*
 * Checks that each list expression of a ListRestriction names exactly one list that exists,
 * writing a per-channel Error and, optionally, a Description back into the restriction's items.
 * Document lists are resolved from a caller-supplied name-to-description map and other lists
 * through the list catalog, with parsing done by the FormulaProvider. ValidateRestriction and the
 * three-argument PrepareRestriction both funnel into the four-argument overload. They differ only
 * in the map they pass and in whether descriptions are updated.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common.AntlrHelpers;
using ZallaRen.Common.Extensions;
using ZallaRen.DataSeries.FormulaLanguage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public class VariableRestrictionValidator
    {
        private readonly Lists.IMyListCatalog _myListCatalog;
        private readonly FormulaProvider _formulaProvider;

        public VariableRestrictionValidator(Lists.IMyListCatalog myListCatalog, FormulaProvider formulaProvider)
        {
            _myListCatalog = myListCatalog;
            _formulaProvider = formulaProvider;
        }

        public Task<string?> ValidateRestriction(ListRestriction restriction, HashSet<string> documentLists, CalculationContext calculationContext)
        {
            // Each document list name serves as its own description, and updateDescription is
            // false, so the map only answers whether a name exists.
            return PrepareRestriction(restriction, documentLists.ToDictionary(n => n, n => n), updateDescription: false, calculationContext);
        }

        public Task<string?> PrepareRestriction(ListRestriction restriction, Dictionary<string, string> documentListDescriptions, CalculationContext calculationContext)
        {
            return PrepareRestriction(restriction, documentListDescriptions, updateDescription: true, calculationContext);
        }

        /// <summary>
        /// Returns the error of the last failing channel in iteration order, or null when every
        /// channel passes; earlier errors remain only on their own channel. Channels are handled
        /// one at a time, and any catalog load is awaited before the next channel starts.
        /// </summary>
        public async Task<string?> PrepareRestriction(ListRestriction restriction, Dictionary<string, string> documentListDescriptions, bool updateDescription, CalculationContext calculationContext)
        {
            // Parsing uses no context, FailFast and exact function matching; a ParseException
            // thrown by Parse is caught below and reported with the single-list message.
            var configuration = new ParseFormulaConfiguration()
            {
                Context = null,
                FailFast = true,
                RequireExactFunctionMatches = true
            };
            string? lastError = null;
            // ToList iterates over a snapshot of the items rather than the live collection.
            foreach (var channel in restriction.Lists.Items.ToList())
            {
                if (channel.Identifier.IsNullOrWhiteSpace())
                {
                    lastError = channel.Error = "Expression is empty";
                }
                else
                {
                    try
                    {
                        var result = _formulaProvider.Parse(configuration, channel.Identifier);
                        if (!result.IsSingleItemIdentifier)
                        {
                            lastError = channel.Error = "A list expression can only be a single list";
                        }
                        else
                        {
                            var identifier = result.Identifiers.Single().Identifier;
                            if (identifier.IsDocumentList)
                            {
                                // A match clears any error left on this channel from an earlier
                                // run.
                                if (documentListDescriptions.TryGetValue(identifier.Name, out var desc))
                                {
                                    channel.Error = null;
                                    if (updateDescription)
                                    {
                                        channel.Description = desc;
                                    }
                                }
                                else
                                {
                                    lastError = channel.Error = FormattableString.Invariant($"List not found: {identifier}");
                                }
                            }
                            else if (identifier.IsList)
                            {
                                // Loads just this one name and takes the first result, treating
                                // null Data as not found; exceptions other than ParseException are
                                // not caught here and reach the caller.
                                var list = (await _myListCatalog.LoadLists(identifier.Name.Yield(), calculationContext).ConfigureAwait(false)).First().Data;
                                if (list == null)
                                {
                                    lastError = channel.Error = FormattableString.Invariant($"List not found: {identifier}");
                                }
                                else
                                {
                                    channel.Error = null;
                                    if (updateDescription)
                                    {
                                        // Falls back to DefaultDescription and then to the list's
                                        // Name when the earlier values are null.
                                        channel.Description = list.Description ?? list.DefaultDescription ?? list.Name;
                                    }
                                }
                            }
                            else
                            {
                                lastError = channel.Error = "Expression must be a list";
                            }
                        }
                    }
                    catch (ParseException _)
                    {
                        lastError = channel.Error = "A list expression can only be a single list";
                    }
                }
            }

            return lastError;
        }
    }
}
