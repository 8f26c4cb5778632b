/*
 * Holds one alias channel of a formula: its alias properties, the alias trimmed and upper-cased
 * for case-insensitive matching, whether it was created automatically, and the input results bound
 * to it, with a merged error message.
 */
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Analytics.Analyses.Models;
using ZallaRen.AnalyticsProperties.Analyses.Formula;

namespace ZallaRen.Analytics.Analyses.Formula
{
    public class FormulaAliasChannel
    {
        public FormulaAliasChannel(FormulaSeriesAliasProperties aliasProperties,
            bool isAuto)
        {
            Properties = aliasProperties;
            // A null alias becomes an empty string, and " gdp " becomes "GDP".
            NormalizedAlias = aliasProperties.Alias?.Trim().ToUpperInvariant() ?? string.Empty;
            IsAuto = isAuto;
        }

        public bool IsAuto { get; }
        public string NormalizedAlias { get; }
        public FormulaSeriesAliasProperties Properties { get; }

        public ChannelCalculationResult InputCalculationResult
        {
            // Reads the single bound result, or null if none is bound; SingleOrDefault throws if
            // more than one result is bound.
            get => InputCalculationResults.SingleOrDefault();
            set => InputCalculationResults = new List<ChannelCalculationResult> { value };
        }

        public IReadOnlyList<ChannelCalculationResult> InputCalculationResults { get; set; }

        public string ErrorMessage { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// The alias's own error wins; otherwise the first input result that has an error supplies
        /// it.
        /// </summary>
        public string AliasOrInputErrorMessage =>
            ErrorMessage ??
            InputCalculationResults.FirstOrDefault(c => c.ErrorMessage != null)?.ErrorMessage;
    }
}
