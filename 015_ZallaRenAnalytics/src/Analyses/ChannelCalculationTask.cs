using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Analytics.Analyses.Models;
using ZallaRen.Analytics.Analyses.Report;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses
{
    /// <summary>
    /// Represents the interface for a specific analysis calculation.
    /// </summary>
    /// <typeparam name="TCommonProperties">The type of the common calculation properties.</typeparam>
    /// <typeparam name="TChannelProperties">The type of the channel calculation properties.</typeparam>
    public class ChannelCalculationTask<TCommonProperties, TChannelProperties>
    {
        /// <summary>
        /// Gets or sets the input calculation result.
        /// </summary>
        public CalculationResult InputResult { get; internal set; }

        /// <summary>
        /// Gets or sets the analysis properties.
        /// </summary>
        public AnalysisProperties AnalysisProperties { get; internal set; }

        /// <summary>
        /// Gets or sets the common analysis properties.
        /// </summary>
        public TCommonProperties CommonProperties { get; internal set; }

        /// <summary>
        /// Gets or sets the calculation properties.
        /// </summary>
        public TChannelProperties ChannelProperties { get; internal set; }

        /// <summary>
        /// Gets or sets the input calculation result.
        /// </summary>
        public ChannelCalculationResult InputCalculationResult { get; internal set; }

        /// <summary>
        /// Gets or sets the calculation result.
        /// </summary>
        public CalculationResult Result { get; internal set; }

        /// <summary>
        /// Gets or sets the output calculation result.
        /// </summary>
        /// <value>
        /// The output calculation result.
        /// </value>
        public ChannelCalculationResult OutputCalculationResult { get; protected set; }

        /// <summary>
        /// Gets or sets the partial report result.
        /// </summary>
        public ReportGridData PartialReportResult { get; set; }

        /// <summary>
        /// Gets or sets the partial report.
        /// </summary>
        public IPartialHtmlReport PartialHtmlReport { get; set; }

        /// <summary>
        /// Calculations should overwrite this method if they
        /// wish to control the series description in an alternate manner.
        /// </summary>
        /// <param name="properties">The calculation properties.</param>
        /// <param name="result">The channel result.</param>
        /// <returns>
        /// A series description.
        /// </returns>
        [return: MaybeNull]
        public virtual string GetChannelAnalysisDescription(TChannelProperties properties, ChannelCalculationResult result)
        {
            return null;
        }

        /// <summary>
        /// Gets the series units for the the specified channel.
        /// </summary>
        /// <param name="properties">The calculation properties.</param>
        /// <param name="result">The channel result.</param>
        /// <returns>A <see cref="AnalysisUnits"/> instance.</returns>
        [return: MaybeNull]
        protected virtual AnalysisUnits GetChannelAnalysisUnits(TChannelProperties properties, ChannelCalculationResult result)
        {
            return AnalysisUnits.Default;
        }

        /// <summary>
        /// Creates the meta attributes.
        /// </summary>
        /// <param name="analysisDescription">The result description.</param>
        /// <param name="analysisUnits">The analysis units.</param>
        /// <param name="properties">The properties of this channel.</param>
        /// <param name="inputResult">The input result.</param>
        /// <returns>The meta attributes of a channel or <c>null</c> if there are no special meta attributes.</returns>
        [return: MaybeNull]
        protected virtual MetaAttributeCollection CreateChannelMetaAttributes(string analysisDescription, AnalysisUnits analysisUnits, TChannelProperties properties, ChannelCalculationResult inputResult)
        {
            // Add standard meta attributes
            if ((string.IsNullOrEmpty(analysisDescription) && analysisUnits.SeriesDisplayUnit == null && string.IsNullOrEmpty(analysisUnits.SeriesUnit)) || inputResult.MetaAttributes == null)
            {
                return null;
            }

            // The new collection is built from the input's attributes and made mutable, so the
            // entries added below do not touch the input's immutable collection.
            MetaAttributeCollection resultMetaAttributes = new MetaAttributeCollection(inputResult.MetaAttributes, false);
            if (!string.IsNullOrEmpty(analysisDescription))
            {
                // Descriptions build up along a chain of calculations. For example, an input
                // "Filtered" plus the analysis "RMS" gives "Filtered, RMS".
                if (inputResult.MetaAttributes.TryGetFirstValue("AnalysesDescription", out string baseResultDescription))
                {
                    baseResultDescription += ", " + analysisDescription;
                }
                else
                {
                    baseResultDescription = analysisDescription;
                }

                // These Add calls act on the copy. Whether an existing key is replaced or a second
                // value is added depends on MetaAttributeCollection.Add.
                resultMetaAttributes.Add("AnalysesDescription", baseResultDescription);
            }

            if (analysisUnits.SeriesDisplayUnit != null)
            {
                resultMetaAttributes.Add("DisplayUnit", analysisUnits.SeriesDisplayUnit);
            }

            if (!string.IsNullOrEmpty(analysisUnits.SeriesUnit))
            {
                resultMetaAttributes.Add("Unit", analysisUnits.SeriesUnit);
            }

            return resultMetaAttributes;
        }

        /// <summary>
        /// Configures the output.
        /// </summary>
        /// <param name="calculationProperties">The calculation properties.</param>
        /// <param name="outputCalculationResults">The output calculation results.</param>
        public virtual void ConfigureOutputCalculationResults(TChannelProperties calculationProperties, IList<ChannelCalculationResult> outputCalculationResults)
        {
            // Only the first entry is used. An empty list throws here, and any further outputs are
            // ignored unless a subclass overrides this.
            this.OutputCalculationResult = outputCalculationResults[0];
        }

        /// <summary>
        /// Setup the computed description, units, and meta attributes for the specified channel;
        /// this is only valid if the calculation produces a single output.  Otherwise, the calculation
        /// should override setup and override this implementation.
        /// </summary>
        /// <param name="channel">The channel to setup.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The calculation tasks.</returns>
        public virtual ValueTask<IEnumerable<CalculationTaskInformation>> Setup(ChannelCalculationResult channel, CancellationToken cancellationToken)
        {
            this.InputCalculationResult = channel;
            // The description can be null. The base implementation always returns null, so the
            // base adds no description.
            string analysisDescription = GetChannelAnalysisDescription(ChannelProperties, channel);
            AnalysisUnits analysisUnits = GetChannelAnalysisUnits(ChannelProperties, channel);
            // The units are passed in without a null check, even though the overridable getter may
            // return null. A null from an override makes CreateChannelMetaAttributes throw.
            MetaAttributeCollection metaAttributes = CreateChannelMetaAttributes(analysisDescription, analysisUnits, ChannelProperties, channel);
            if (metaAttributes == null)
            {
                // Reusing the input's collection keeps the exact same instance. That matters
                // because the Series setter compares metadata by reference.
                metaAttributes = channel.MetaAttributes;
            }
            else
            {
                // The collection must be immutable before it reaches a ChannelCalculationResult,
                // whose constructor rejects mutable metadata. The reused input collection already
                // meets this.
                metaAttributes.MakeReadOnly();
            }

            // Exactly one task is returned, and it carries the input channel's id, ordinal flag
            // and list id. Calculations with several outputs must override this method.
            return new ValueTask<IEnumerable<CalculationTaskInformation>>(new[]
            {
                new CalculationTaskInformation(channel.Id, analysisDescription, metaAttributes, channel.IsOrdinal, channel.ListId),
            });
        }
    }
}
