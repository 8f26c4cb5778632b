/*
 * Exposes the X13 seasonal adjustment analysis to macro scripts as a document node that wraps its
 * parent analysis's time-series outputs. Initialize creates the analysis's property object and
 * subscribes to its changes, forwarding each one to the owning DocumentBuilder. GetOutputChannel
 * takes a channel from the parent and passes it to GetChannel, which checks the input and then
 * finds or adds a per-channel property entry keyed by channel id. The returned Channel reads and
 * writes its settings directly on that shared entry, so every Channel for the same id sees the
 * same values.
 */
using System;
using System.Linq;
using ZallaRen.Analytics.Providers.Macro.Types;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentX13;

namespace ZallaRen.Analytics.Providers.Macro.Document
{
    /// <summary>
    /// The class and its nested Method and SeriesType names are all registered under the same macro
    /// name; the nested entries point at the underlying types they stand for.
    /// </summary>
    [MacroType("System", "Analyses.SeasonalAdjustmentX13")]
    [MacroType("System", "Analyses.SeasonalAdjustmentX13", NestedName = "Method", UnderlyingType = typeof(SeasonalAdjustmentX13Method))]
    [MacroType("System", "Analyses.SeasonalAdjustmentX13", NestedName = "SeriesType", UnderlyingType = typeof(SeasonalAdjustmentSeriesType))]
    public class SeasonalAdjustmentX13Analysis : MacroAnalysis
    {
        public const string TypeName = "SeasonalAdjustmentX13";

        public const string FullTypeName = "Analyses.SeasonalAdjustmentX13";

        private SeasonalAdjustmentX13MacroProperties m_properties;

        protected override string AnalysisName => TypeName;

        /// <summary>
        /// The full namespace is needed because the analysis class there has the same simple name
        /// as this one, and a bare name would resolve to this class.
        /// </summary>
        protected override IAnalysisInformation Information => ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13.SeasonalAdjustmentX13Analysis.SeasonalAdjustmentX13AnalysisInformation;

        protected override void Initialize(Guid analysisId, DocumentBuilder owner, MacroAnalysis parent)
        {
            base.Initialize(analysisId, owner, parent);

            m_properties = new SeasonalAdjustmentX13MacroProperties();
            // The callback reads Owner and AnalysisId when a change fires, not when it is
            // registered, and looks up the analysis's properties afresh each time.
            PropertyChangeListener.Listen(
                m_properties,
                (path, itemsInPath, propertyName, source) =>
                {
                    var properties = Owner.GetAnalysisProperties(AnalysisId);
                    Owner.PropertiesChanged(
                        properties,
                        path,
                        itemsInPath,
                        source,
                        propertyName);
                });
        }

        public override IOutputChannel GetOutputChannel(string channelId)
        {
            var input = Parent.GetOutputChannel(channelId);
            return GetChannel(input);
        }

        [MacroFunction]
        internal Channel GetChannel(IOutputChannel input)
        {
            // The checks run in order: same document by reference, created by the parent analysis,
            // and not ordinal; any failure throws before m_properties is touched.
            if (!ReferenceEquals(input.Owner, Owner))
            {
                throw new InvalidOperationException("Input must be created from the same document.");
            }

            if (input.AnalysisId != Parent.AnalysisId)
            {
                throw new InvalidOperationException("Input must be created by the parent analysis.");
            }

            if (input.IsOrdinal)
            {
                throw new InvalidOperationException("Input must be a time series.");
            }

            // Find-or-add keeps one entry per input channel id, so calling GetChannel twice for
            // channel "A" adds one entry and returns two Channel objects that share it.
            var properties = m_properties.Channels.FirstOrDefault(c => c.AnalysisChannelId == input.ChannelId);
            if (properties == null)
            {
                properties = new SeasonalAdjustmentX13ChannelMacroProperties { AnalysisChannelId = input.ChannelId };
                m_properties.Channels.Add(properties);
            }

            // The new channel carries this analysis's id but keeps the input's channel id.
            return new Channel(Owner, AnalysisId, properties);
        }

        [MacroType("System", "Analyses.SeasonalAdjustmentX13", NestedName = "Channel")]
        internal sealed class Channel : OutputChannel
        {
            internal Channel(DocumentBuilder owner, Guid analysisId, SeasonalAdjustmentX13ChannelMacroProperties properties)
                : base(owner, analysisId, properties.AnalysisChannelId, false)
            {
                Properties = properties;
            }

            /// <summary>
            /// Every public property of Channel reads and writes this object, which is the same
            /// instance held in m_properties.Channels.
            /// </summary>
            private SeasonalAdjustmentX13ChannelMacroProperties Properties { get; }

            [MacroFunction]
            [MacroType("System", "Analyses.SeasonalAdjustmentX13", NestedName = "Method")]
            public SeasonalAdjustmentX13Method Method
            {
                get => Properties.Method;
                set => Properties.Method = value;
            }

            [MacroFunction]
            [MacroType("System", "Analyses.SeasonalAdjustmentX13", NestedName = "SeriesType")]
            public SeasonalAdjustmentSeriesType SeriesType
            {
                get => Properties.SeriesType;
                set => Properties.SeriesType = value;
            }

            [MacroFunction]
            public bool UseArima
            {
                get => Properties.UseARIMA;
                set => Properties.UseARIMA = value;
            }

            [MacroFunction]
            public bool UseTradingDayDetection
            {
                get => Properties.UseTradingDayDetection;
                set => Properties.UseTradingDayDetection = value;
            }

            [MacroFunction]
            public bool UseAutoDetectOutlier
            {
                get => Properties.UseAutoDetectOutlier;
                set => Properties.UseAutoDetectOutlier = value;
            }

            [MacroFunction]
            public bool UseEasterDetection
            {
                get => Properties.UseEasterDetection;
                set => Properties.UseEasterDetection = value;
            }

            [MacroFunction]
            public bool UseConstantRegression
            {
                get => Properties.UseConstantRegression;
                set => Properties.UseConstantRegression = value;
            }

            [MacroFunction]
            public bool IsConditional
            {
                get => Properties.IsConditional;
                set => Properties.IsConditional = value;
            }
        }

        private sealed class SeasonalAdjustmentX13MacroProperties : SeasonalAdjustmentX13Properties
        {
            /// <summary>
            /// Hides the base Channels with a collection of the macro subtype, which adds the
            /// AnalysisChannelId that GetChannel uses as its lookup key.
            /// </summary>
            [ManuscriptChannelsProperty]
            public new System.Collections.ObjectModel.ObservableCollection<SeasonalAdjustmentX13ChannelMacroProperties> Channels { get; } = new();
        }

        internal sealed class SeasonalAdjustmentX13ChannelMacroProperties : SeasonalAdjustmentX13ChannelProperties, IChannelItem
        {
            [ManuscriptChannelIdProperty]
            public string AnalysisChannelId { get; set; }
        }
    }
}
