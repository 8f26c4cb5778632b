/*
 * Exposes an arithmetic analysis to macros as a document object layered on a parent analysis.
 * Initialize must run first: it creates the properties object and forwards changes in it to the
 * owning DocumentBuilder. Each channel request resolves a parent output channel and finds or adds
 * the matching per-channel entry, keyed by that channel's id. It then wraps the entry in a Channel
 * whose macro-visible properties read and write that entry directly.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using ZallaRen.Analytics.Providers.Macro.Types;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Arithmetic;

namespace ZallaRen.Analytics.Providers.Macro.Document
{
    [MacroType("System", "Analyses." + TypeName)]
    [MacroType("System", "Analyses." + TypeName, NestedName = "Operation",
        UnderlyingType = typeof(ArithmeticOperation))]
    public class ArithmeticAnalysis : MacroAnalysis
    {
        public const string TypeName = "Arithmetic";
        public const string FullTypeName = "Analyses." + TypeName;

        /// <summary>
        /// Stays null until Initialize runs; afterwards holds one per-channel entry for each parent
        /// channel id that has been requested.
        /// </summary>
        private ArithmeticMacroProperties m_properties;

        protected override string AnalysisName => TypeName;

        protected override IAnalysisInformation Information =>
            global::ZallaRen.Analytics.Analyses.Arithmetic.ArithmeticAnalysis.ArithmeticAnalysisInformation;

        protected override void Initialize(Guid analysisId, DocumentBuilder owner, MacroAnalysis parent)
        {
            base.Initialize(analysisId, owner, parent);

            m_properties = new ArithmeticMacroProperties();

            // The owner's properties for this analysis are fetched on each change rather than
            // cached, and the listener's path, items, name and source are passed through
            // unchanged.
            PropertyChangeListener.Listen(m_properties, (path, itemsInPath, propertyName, source) =>
            {
                var analysisProperties = Owner.GetAnalysisProperties(AnalysisId);
                Owner.PropertiesChanged(analysisProperties, path, itemsInPath, source, propertyName);
            });
        }

        public override IOutputChannel GetOutputChannel(string channelId)
        {
            // Channel ids are shared with the parent: the parent's channel with the same id
            // becomes the input that GetChannel checks and wraps.
            IOutputChannel input = Parent.GetOutputChannel(channelId);

            return GetChannel(input);
        }

        [MacroFunction]
        internal Channel GetChannel(IOutputChannel input)
        {
            // The input must come from the same document and from the parent analysis, and must be
            // a time series. Any failure throws InvalidOperationException before the properties
            // are touched.
            if (!ReferenceEquals(input.Owner, Owner))
                throw new InvalidOperationException("Input must be created from the same document.");

            if (input.AnalysisId != Parent.AnalysisId)
                throw new InvalidOperationException("Input must be created by the parent analysis.");

            if (input.IsOrdinal)
                throw new InvalidOperationException("Input must be a time series.");

            // The first request for a channel id adds an entry to Channels. Later requests reuse
            // that entry, so several Channel wrappers for one id share and edit the same settings.
            var properties = m_properties.Channels.FirstOrDefault(c => c.AnalysisChannelId == input.ChannelId);

            if (properties == null)
            {
                properties = new ArithmeticChannelMacroProperties {AnalysisChannelId = input.ChannelId};
                m_properties.Channels.Add(properties);
            }

            // Ordinal inputs were rejected above, so every Channel built here gets isOrdinal
            // false.
            return new Channel(Owner, this, properties, input.IsOrdinal);
        }

        [MacroType("System", "Analyses." + TypeName, NestedName = "Channel")]
        internal sealed class Channel : OutputChannel
        {
            internal Channel(DocumentBuilder owner, ArithmeticAnalysis analysis, ArithmeticChannelMacroProperties properties,
                bool isOrdinal) :
                base(owner, analysis.AnalysisId, properties.AnalysisChannelId, isOrdinal)
            {
                Analysis = analysis;
                Properties = properties;
            }

            private ArithmeticAnalysis Analysis { get; }

            private ArithmeticChannelMacroProperties Properties { get; }

            [MacroFunction]
            [MacroType("System", "Analyses." + TypeName, NestedName = "Operation")]
            public ArithmeticOperation SeriesOperation
            {
                get => Properties.SeriesOperation;
                set => Properties.SeriesOperation = value;
            }

            [MacroFunction]
            public IOutputChannel SeriesOperand
            {
                // With no operand yet this returns null; otherwise the stored id is resolved
                // through the parent on every read, so only the id is kept.
                get => Properties.OperandChannelId == null
                    ? null
                    : Analysis.Parent.GetOutputChannel(Properties.OperandChannelId);
                set
                {
                    // The operand passes the same document and parent checks as GetChannel and
                    // must also match this channel's kind, which for channels from GetChannel
                    // means a time series.
                    if (!ReferenceEquals(value.Owner, Owner))
                        throw new InvalidOperationException("Input must be created from the same document.");

                    if (value.AnalysisId != Analysis.Parent.AnalysisId)
                        throw new InvalidOperationException("Input must be created by the parent analysis.");

                    if (value.IsOrdinal != IsOrdinal)
                        throw new InvalidOperationException("Input must be " + (IsOrdinal
                            ? "ordinal."
                            : "time series."));

                    Properties.OperandChannelId = value.ChannelId;
                }
            }

            [MacroFunction]
            [MacroType("System", "Analyses." + TypeName, NestedName = "Operation")]
            public ArithmeticOperation ValueOperation
            {
                get => Properties.ValueOperation;
                set => Properties.ValueOperation = value;
            }

            [MacroFunction]
            public double ValueOperand
            {
                get => Properties.ValueOperand;
                set => Properties.ValueOperand = value;
            }
        }

        /// <summary>
        /// Adds to the base arithmetic properties the collection of per-channel settings that
        /// GetChannel searches and fills.
        /// </summary>
        private sealed class ArithmeticMacroProperties : ArithmeticProperties
        {
            [ManuscriptChannelsProperty]
            public ObservableCollection<ArithmeticChannelMacroProperties> Channels { get; } =
                new ObservableCollection<ArithmeticChannelMacroProperties>();
        }

        /// <summary>
        /// Ties base channel settings to the parent channel id they apply to, the key GetChannel
        /// matches on.
        /// </summary>
        internal sealed class ArithmeticChannelMacroProperties : ArithmeticChannelProperties
        {
            [ManuscriptChannelIdProperty]
            public string AnalysisChannelId { get; set; }
        }
    }
}
