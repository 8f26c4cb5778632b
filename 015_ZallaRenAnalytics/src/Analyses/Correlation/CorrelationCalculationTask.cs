/*
 * Prepares one channel of the correlation analysis. Setup maps the correlation partner onto the
 * input lists and resolves its calculation result. It yields no task when the partner id or its
 * result is missing; otherwise it yields exactly one task whose fetching flag is forced to true.
 * The channel's metadata is forced to ordinal frequency, with its units hidden and the collection
 * made read-only. The description prefixes the partner's description with "corr. ".
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties.Analyses.Correlation;
using ZallaRen.Analytics.Analyses.Models;
using ZallaRen.Communication.Entity;
using JetBrains.Annotations;

namespace ZallaRen.Analytics.Analyses.Correlation
{
    /// <summary>
    /// The calculation task for the correlation analysis.
    /// </summary>
    public class CorrelationCalculationTask : ChannelCalculationTask<CorrelationProperties, CorrelationChannelProperties>
    {
        /// <summary>
        /// Used only by MapLists in Setup, to resolve CorrelationChannelId for list channels.
        /// </summary>
        private readonly IDictionaryAttributeCollectionSource m_attributes;

        /// <summary>
        /// Constructs a CorrelationCalculationTask with the provided IDictionaryAttributeCollectionSource.
        /// </summary>
        /// <param name="attributes"></param>
        public CorrelationCalculationTask(IDictionaryAttributeCollectionSource attributes)
        {
            m_attributes = attributes;
        }

        /// <summary>
        /// The correlation channel calculation result.
        /// </summary>
        [CanBeNull]
        public ChannelCalculationResult CorrelationChannelResult { get; private set; }

        /// <inheritdoc />
        public override string? GetChannelAnalysisDescription(CorrelationChannelProperties properties, [CanBeNull] ChannelCalculationResult result)
        {
            // Use source channel description prefixed with "corr. "
            var sourceDescription = InputResult.FindRelativeChannelDescription(ChannelProperties.CorrelationChannelId);
            // A partner described as "Oil" gives "corr. Oil". A partner with no description gives
            // null.
            return sourceDescription == null ? null : "corr. " + sourceDescription;
        }

        /// <inheritdoc />
        public override async ValueTask<IEnumerable<CalculationTaskInformation>> Setup(ChannelCalculationResult channel, CancellationToken cancellationToken)
        {
            await AnalysisHelper.MapLists(ChannelProperties, channel, InputResult.Lists, c => c.CorrelationChannelId, (c, value) => c.CorrelationChannelId = value, m_attributes, cancellationToken).ConfigureAwait(false);

            // Without a partner id there is nothing to correlate with, so the channel produces no
            // tasks.
            if (ChannelProperties.CorrelationChannelId == null)
            {
                return [];
            }

            // Stores the partner's result for use during calculation. A partner that cannot be
            // found also yields no tasks.
            CorrelationChannelResult = InputResult.FindChannelCalculationResult(ChannelProperties.CorrelationChannelId);
            if (CorrelationChannelResult == null)
            {
                return [];
            }

            // First() throws if the base setup returns nothing. Any entries after the first are
            // ignored.
            var info = (await base.Setup(channel, cancellationToken).ConfigureAwait(false)).First();

            // Copies the base information unchanged except that needsFetching is forced to true.
            return new[] { new CalculationTaskInformation(info.ChannelId, info.Description, info.MetaAttributes, /*needsFetching*/ true, info.ListId) };
        }

        /// <inheritdoc />
        protected override Common.Entities.MetaAttributeCollection? CreateChannelMetaAttributes(string? analysisDescription, [CanBeNull] AnalysisUnits? analysisUnits, CorrelationChannelProperties properties, [CanBeNull] ChannelCalculationResult inputResult)
        {
            var metaAttributes = base.CreateChannelMetaAttributes(analysisDescription, analysisUnits, properties, inputResult);
            // Only changes metadata that the base actually created. A null result passes through
            // untouched.
            if (metaAttributes != null)
            {
                // The result of a correlation is a dimensionless factor, so the frequency is
                // ordinal. Force it, but hide it from the end users, since for codifications
                // it is better left to be configurable.
                metaAttributes.Add("Frequency", "ordinal");
                metaAttributes.Hide("Unit");
                metaAttributes.Hide("DisplayUnit");
                // Runs last, after the Add and Hide calls, so the forced frequency and the hidden
                // units are already in place when the collection is frozen.
                metaAttributes.MakeReadOnly();
            }

            return metaAttributes;
        }

        /// <inheritdoc />
        public override void ConfigureOutputCalculationResults(CorrelationChannelProperties calculationProperties, IList<ChannelCalculationResult> outputCalculationResults)
        {
            // Does not call the base method. Only the first output is kept, and an empty list
            // leaves OutputCalculationResult unchanged.
            if (outputCalculationResults.Count > 0)
            {
                OutputCalculationResult = outputCalculationResults[0];
            }
        }
    }
}
