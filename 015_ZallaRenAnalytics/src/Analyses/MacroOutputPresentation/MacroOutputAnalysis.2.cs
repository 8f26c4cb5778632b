/*
 * Passes a macro calculation's series through to the channels marked as results, each with new
 * meta attributes. DoAnnounce rebuilds the result's channel list when anything changed and marks
 * it PendingCalculation. DoCalculate then copies each matching input channel's series and error
 * into those channels and returns the result to Idle. DoCalculate does nothing until an
 * announcement has marked the result pending.
 */
using ZallaRen.Analytics.Providers.Macro;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.MacroOutputPresentation;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Utilities.Async;
using System.Linq;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.Analyses.MacroOutputPresentation
{
    /// <summary>
    /// Analysis used after performing a macro calculation that simply displays the result of the calculation.
    /// </summary>
    public sealed class MacroOutputAnalysis : IAnalysis
    {
        private readonly IConverter m_converter;
        private readonly IMetaAttributeCollectionSerializer m_metaSerializer;

        /// <summary>
        /// Initializes a new instance of the <see cref="MacroOutputAnalysis"/> class.
        /// </summary>
        /// <param name="converter"></param>
        /// <param name="metaSerializer"></param>
        public MacroOutputAnalysis(IConverter converter, IMetaAttributeCollectionSerializer metaSerializer)
        {
            m_converter = converter;
            m_metaSerializer = metaSerializer;
        }

        /// <inheritdoc />
        public IAnalysisInformation AnalysisInformation
        {
            get { return Information; }
        }

        /// <summary>
        /// Gets the static analysis information.
        /// </summary>
        public static MacroOutputAnalysisInformation Information { get; } = new MacroOutputAnalysisInformation();

        /// <inheritdoc />
        public bool NeedDataForAnnouncement
        {
            get { return false; }
        }

        /// <inheritdoc />
        public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            // When nothing changed, the previous result and its state stay as they are.
            if (!AnalysisHelper.HasSomethingChanged(analysisProperties, inputData, result))
            {
                return TaskUtilities.CompletedTrue;
            }

            // Clearing first keeps channels from an earlier announcement from remaining.
            result.ClearAll();
            result.InitiateForNewData(analysisProperties, inputData.VariableLookup);
            // Without this state DoCalculate would return at once.
            result.InternalSettings = CalculationState.PendingCalculation;

            foreach (var channelResult in inputData.TimeSeries.ChannelCalculationResults)
            {
                var channelProperties = AnalysisHelper.LoadChannelPropertiesAndStoreSettings<MacroOutputAnalysisChannelProperties>(m_converter, result, analysisProperties, channelResult, null);
                // Only channels whose properties mark them as results get an output channel; the
                // other input channels are dropped.
                if (channelProperties.IsResult)
                {
                    var meta = m_metaSerializer.Deserialize(channelProperties.Meta);
                    var finalizedMeta = FinalizeMetaAttributes(meta, channelResult.MetaAttributes);
                    var channelCalculationResult = new ChannelCalculationResult(channelResult.Id, channelResult.SettingsId, channelResult.Description, finalizedMeta, false)
                    {
                        ErrorMessage = channelResult.ErrorMessage
                    };
                    result.TimeSeries.StoreChannelCalculationResult(channelCalculationResult);
                }
            }

            return TaskUtilities.CompletedTrue;
        }

        /// <inheritdoc />
        public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            // Nothing to do when updating
            if ((CalculationState)result.InternalSettings == CalculationState.Idle)
            {
                // Idle means no changed announcement has happened since the last calculation.
                return TaskUtilities.CompletedTrue;
            }

            var inputChannels = inputData.TimeSeries.ChannelCalculationResults.ToList();

            foreach (var channelResult in result.TimeSeries.ChannelCalculationResults)
            {
                // Output channels are matched to input channels by Id, the same Id copied during
                // announcement.
                var inputChannel = inputChannels.First(r => r.Id == channelResult.Id);
                if (inputChannel == null)
                {
                    throw new System.InvalidOperationException("Expected channel id " + channelResult.Id + ".");
                }

                // Values, calendar and labels are reused, but meta attributes come from the output
                // channel, so the series carries the finalized meta.
                if (inputChannel.Series != null)
                {
                    // Set series on "meta".
                    channelResult.Series = new Series(
                        inputChannel.Series.Name,
                        inputChannel.Series.PrimaryName,
                        inputChannel.Series.Observations,
                        inputChannel.Series.Calendar,
                        channelResult.MetaAttributes,
                        inputChannel.Series.Labels
                    );
                }

                // The error is copied even when the input has no series.
                channelResult.ErrorMessage = inputChannel.ErrorMessage;
            }

            // Returning to Idle makes later calls skip until the next changed announcement.
            result.InternalSettings = CalculationState.Idle;
            return TaskUtilities.CompletedTrue;
        }

        /// <summary>
        /// Modifies and returns the target it is given. It sets EntityType, copies Frequency and
        /// any of the three revision attributes present on the input meta, then makes the
        /// collection immutable.
        /// </summary>
        private static MetaAttributeCollection FinalizeMetaAttributes(MetaAttributeCollection target, MetaAttributeCollection? channelMeta)
        {
            target.SetValue("EntityType", "TimeSeries");
            if (channelMeta != null)
            {
                target.SetValue("Frequency", channelMeta.GetFirstValue<string>("Frequency"));

                // Keep some meta attributes from the original time series.
                foreach (var attributeName in new[] { "RevisionSeriesType", "RevisionTimeStamp", "RevisionSeriesNth" })
                {
                    if (channelMeta.TryGetValues(attributeName, out var values))
                    {
                        target.SetValue(attributeName, values);
                    }
                }
            }

            target.MakeImmutable();
            return target;
        }
    }
}
