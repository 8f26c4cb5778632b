/*
 * Checks each list expression in a ListRestriction, writes an error message onto every entry, and
 * returns the last error found, or null if there is none. Each entry's identifier is parsed as a
 * formula and must be exactly one list identifier. Document lists are looked up in a
 * caller-supplied name-to-description dictionary, and other lists are loaded from the list
 * catalog. The public overloads choose whether matching entries also get their Description
 * overwritten.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Analytics.Lists;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.DataSeries.FormulaLanguage;

namespace ZallaRen.Analytics.Analyses.SeriesList;

public class VariableRestrictionValidator
{
    private readonly IMyListCatalog myListCatalog;
    private readonly FormulaProvider formulaProvider;

    public VariableRestrictionValidator(IMyListCatalog myListCatalog, FormulaProvider formulaProvider)
    {
        this.myListCatalog = myListCatalog;
        this.formulaProvider = formulaProvider;
    }

    /// <summary>
    /// Maps each name to itself only to satisfy the dictionary lookup; descriptions are never
    /// written because updateDescription is false.
    /// </summary>
    public Task<string> ValidateRestriction(ListRestriction restriction, HashSet<string> documentLists)
    {
        return PrepareRestriction(restriction, documentLists.ToDictionary(n => n, n => n), false);
    }

    public Task<string> PrepareRestriction(ListRestriction restriction, Dictionary<string, string> documentListDescriptions)
    {
        return PrepareRestriction(restriction, documentListDescriptions, true);
    }

    /// <summary>
    /// Entries are processed in order, and a later failure replaces lastError, so earlier messages
    /// remain only on their own entries.
    /// </summary>
    public async Task<string> PrepareRestriction(ListRestriction restriction, Dictionary<string, string> documentListDescriptions, bool updateDescription)
    {
        var parseFormulaConfiguration = new ParseFormulaConfiguration()
        {
            Context = null,
            FailFast = true,
            RequireExactFunctionMatches = true
        };

        string lastError = null;

        // ToList iterates a copy of the items, so the live collection is not enumerated while
        // entries are modified.
        foreach (var channel in restriction.Lists.Items.ToList())
        {
            // Whitespace-only identifiers are rejected before parsing.
            if (channel.Identifier.IsNullOrWhiteSpace())
            {
                lastError = channel.Error = "Expression is empty";
                continue;
            }

            try
            {
                var parsedDefinition = formulaProvider.Parse(parseFormulaConfiguration, channel.Identifier);
                if (!parsedDefinition.IsSingleItemIdentifier)
                {
                    lastError = channel.Error = "A list expression can only be a single list";
                    continue;
                }

                // Single is reached only after the single-identifier check has passed.
                var identifier = parsedDefinition.Identifiers.Single().identifier;

                if (identifier.IsDocumentList)
                {
                    if (documentListDescriptions.TryGetValue(identifier.Name, out var description))
                    {
                        channel.Error = null;
                        if (updateDescription)
                        {
                            channel.Description = description;
                        }
                        continue;
                    }
                    // The message formats the identifier itself, not its Name.
                    lastError = channel.Error = FormattableString.Invariant($"List not found: {identifier}");
                    continue;
                }

                if (identifier.IsList)
                {
                    // Lists are loaded one at a time, awaited inside the loop, and only the first
                    // catalog result is read.
                    var catalogResults = await myListCatalog.LoadLists(identifier.Name.Yield(), CachePreference.DownloadIfExpired, CancellationToken.None).ConfigureAwait(false);
                    var list = catalogResults.First().Data;
                    if (list == null)
                    {
                        lastError = channel.Error = FormattableString.Invariant($"List not found: {identifier}");
                        continue;
                    }

                    channel.Error = null;
                    if (updateDescription)
                    {
                        // Falls back from Description to DefaultDescription to Name, whichever is
                        // non-null first.
                        channel.Description = list.Description ?? list.DefaultDescription ?? list.Name;
                    }
                    continue;
                }

                // Reached when a single identifier parses but is neither a document list nor a
                // list.
                lastError = channel.Error = "Expression must be a list";
            }
            catch (Common.AntlrHelpers.ParseException)
            {
                // Parse failures report the same message as multi-item expressions. Any other
                // exception escapes the loop and aborts validation of the remaining entries.
                lastError = channel.Error = "A list expression can only be a single list";
            }
        }

        // Null when every entry passed, including when the restriction has no entries.
        return lastError;
    }
}
