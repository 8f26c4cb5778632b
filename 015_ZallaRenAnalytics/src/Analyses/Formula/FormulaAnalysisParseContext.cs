/*
 * Parse context for the formula analysis. It turns document variables into formula variables keyed
 * by normalized "var:" names, and it rejects functions that refer to series. ToVariableDefinitions
 * maps each variable kind to a point-in-time, numeric or identifier variable. For list items it
 * also adds variables for the child-list items at the same position. Macros and revisions are
 * switched off.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.DataSeries.FormulaLanguage;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.Analytics.Analyses.Formula
{
    /// <summary>
    /// Functions and variables that can be used in a Formula analysis.
    /// </summary>
    /// <seealso cref="FormulaParseContext" />
    public class FormulaAnalysisParseContext : FormulaParseContext
    {
        public FormulaAnalysisParseContext(IFunctionProvider provider, Dictionary<string, FormulaDocumentVariable> variables) : base(provider, variables)
        {
        }

        public static Dictionary<string, FormulaDocumentVariable> ToVariableDefinitions(
            IEnumerable<DocumentVariable> documentVariables,
            Dictionary<string, IListProperties> listLookup = null)
        {
            // A null input returns an empty dictionary with the default comparer, not the
            // case-insensitive one used below.
            if (documentVariables == null)
            {
                return new Dictionary<string, FormulaDocumentVariable>();
            }

            // Keys compare case-insensitively. Because the indexer is used, a later variable with
            // the same normalized key replaces an earlier one.
            var returnValue = new Dictionary<string, FormulaDocumentVariable>(StringComparer.OrdinalIgnoreCase);
            foreach (var dv in documentVariables)
            {
                // Unset dates become PointInTime.Empty, and DateTimeOffset values keep only their
                // DateTime part. Booleans become 1 or 0. Unmatched kinds give null and get no
                // entry of their own.
                FormulaDocumentVariable? documentVariable = dv switch
                {
                    PointInTimeVariable p => new PointInTimeFormulaDocumentVariable(dv.Name, p.Value ?? PointInTime.Empty),
                    DateTimeOffsetVariable { Value: { } d } => new PointInTimeFormulaDocumentVariable(dv.Name, new PointInTime(d.DateTime)),
                    DateTimeOffsetVariable => new PointInTimeFormulaDocumentVariable(dv.Name, PointInTime.Empty),
                    DateTimeVariable { Value: { } d } => new PointInTimeFormulaDocumentVariable(dv.Name, new PointInTime(d)),
                    DateTimeVariable => new PointInTimeFormulaDocumentVariable(dv.Name, PointInTime.Empty),
                    IntegerVariable i => new ObservationValueFormulaDocumentVariable(dv.Name, new ObservationValue(i.Value)),
                    DecimalVariable d => new ObservationValueFormulaDocumentVariable(dv.Name, new ObservationValue(d.Value)),
                    BooleanVariable b => new ObservationValueFormulaDocumentVariable(dv.Name, new ObservationValue(b.Value ? 1 : 0)),
                    ListVariable s => new IdentifierFormulaDocumentVariable(dv.Name, s.Value),
                    _ => null
                };

                if (documentVariable != null)
                {
                    var normalizedVariableKey = Identifier.Normalize("var:" + dv.Name);
                    returnValue[normalizedVariableKey] = documentVariable;
                }

                // List item variables also add child variables, whether or not they produced an
                // entry above.
                if (dv is ListItemVariable listItem)
                {
                    foreach (var item in GetChildVariableDefinitions(listItem).WhereNotNull())
                    {
                        var childKey = Identifier.Normalize("var:" + item.Name);
                        returnValue[childKey] = item;
                    }
                }
            }

            return returnValue;

            // Finds the position of the selected key in the parent list. It then yields one
            // variable per child list, followed by one for the list item itself, each taking the
            // expression at that same position. If the parent list is not in the lookup, it yields
            // nothing.
            IEnumerable<IdentifierFormulaDocumentVariable?> GetChildVariableDefinitions(ListItemVariable listItem)
            {
                var index = -1;
                if (listLookup is not null
                    && listItem.ListIdentifier is { } identifier
                    && listLookup.TryGetValue(identifier, out var listProperties))
                {
                    // The position is counted among ListChannelProperties items only. It stays -1
                    // when no item has the key, and then every child lookup returns null.
                    index = listProperties.ListItems.OfType<ListChannelProperties>().IndexOf(i => i.Key == listItem.Value);
                    // The item's own variable comes last, so it replaces any child variable with
                    // the same normalized name.
                    return listItem.ChildLists.Items.Select(childListItem => GetVariableDefinition(childListItem.ListIdentifier, childListItem.VariableName))
                        .Append(GetVariableDefinition(listItem.ListIdentifier, listItem.Name));
                }

                return Array.Empty<IdentifierFormulaDocumentVariable?>();

                // Returns null when the name, identifier or lookup is missing, the list is
                // unknown, the key was not found, or the child list has no item at the index.
                IdentifierFormulaDocumentVariable? GetVariableDefinition(string? identifier, string? name)
                {
                    if (name is not null && listLookup is not null && identifier is not null
                        && listLookup.TryGetValue(identifier, out var childListProperties))
                    {
                        if (index == -1)
                        {
                            return null;
                        }

                        // Positions are assumed to line up across parent and child lists;
                        // a child list shorter than the index yields no item and is skipped.
                        var childItem = childListProperties.ListItems.ElementAtOrDefault(index);
                        if (childItem is null)
                        {
                            return null;
                        }

                        // The variable holds the child item's ActualExpression.
                        return new IdentifierFormulaDocumentVariable(name, childItem.ActualExpression);
                    }

                    return null;
                }
            }
        }

        public override bool AllowMacro => false;

        public override bool AllowRevision => false;

        /// <summary>
        /// Base failures pass through with the base error. A function that resolves but has any
        /// identifiers is turned into a failure with this message. Functions without identifiers
        /// are returned unchanged.
        /// </summary>
        public override bool TryGetFunction(string functionName, int parameterCount, out ParsedFunction? parsedFunction, out string? errorMessage)
        {
            if (base.TryGetFunction(functionName, parameterCount, out parsedFunction, out errorMessage))
            {
                if (parsedFunction is not null && parsedFunction.Identifiers.Count > 0)
                {
                    // Functions that have dependencies on known identifiers cause revisions to be much more complicated
                    parsedFunction = null;
                    errorMessage = "Functions that refer to series cannot be used in the Formula analysis.";
                    return false;
                }

                return true;
            }

            return false;
        }
    }
}
