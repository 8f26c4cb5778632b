/*
 * Exposes a frequency conversion analysis to macros as a document-building object. Its settings
 * live in a private properties object, and every change to it, including changes inside its
 * channel list, is passed to the owning DocumentBuilder together with this analysis's properties.
 * Per-channel conversion methods are reached through Channel objects that GetChannel creates for
 * output channels of the parent analysis. Each Channel is backed by one entry kept in the Channels
 * collection.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using ZallaRen.Analytics.Providers.Macro.Types;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.FrequencyConversion;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.DataSeries;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Providers.Macro.Document
{
    /// <summary>
    /// The frequency conversion analysis as macros see it: the target frequency for the document
    /// and, per input channel, the conversion methods. Written like <see cref="ArithmeticAnalysis"/>.
    /// </summary>
    [MacroType("System", FullTypeName)]
    public class FrequencyConversionAnalysis : MacroAnalysis
    {
        public const string TypeName = "FrequencyConversion";
        /// <summary>
        /// That is "Analyses.FrequencyConversion", the name under which the macro type is
        /// registered.
        /// </summary>
        public const string FullTypeName = "Analyses." + TypeName;

        private FrequencyConversionMacroProperties m_properties;

        protected override string AnalysisName => TypeName;

        protected override IAnalysisInformation Information =>
            global::ZallaRen.Analytics.Analyses.FrequencyConversion.FrequencyConversionAnalysis.FrequencyConversionAnalysisInformation;

        protected override void Initialize(Guid analysisId, DocumentBuilder owner, MacroAnalysis parent)
        {
            base.Initialize(analysisId, owner, parent);

            m_properties = new FrequencyConversionMacroProperties();

            // The listener looks up this analysis's properties in the owner each time a change is
            // reported, not once here.
            PropertyChangeListener.Listen(m_properties, (path, itemsInPath, propertyName, source) =>
            {
                var analysisProperties = Owner.GetAnalysisProperties(AnalysisId);
                Owner.PropertiesChanged(analysisProperties, path, itemsInPath, source, propertyName);
            });
        }

        [MacroType("System", "AttributeTypes.Frequency")]
        [MacroFunction]
        internal SeriesCalendarFrequency Frequency
        {
            get => m_properties.Frequency;
            set => m_properties.Frequency = value;
        }

        [MacroFunction]
        internal bool IncludePartialPeriods
        {
            get => m_properties.IncludePartialPeriods;
            set => m_properties.IncludePartialPeriods = value;
        }

        public override IOutputChannel GetOutputChannel(string channelId)
        {
            // The parent's output channel with the same id is taken as the input, so this analysis
            // offers each channel id of its parent.
            return GetChannel(Parent.GetOutputChannel(channelId));
        }

        [MacroFunction]
        internal Channel GetChannel(IOutputChannel input)
        {
            // Inputs must come from the same document and from the parent analysis, and must be
            // time series rather than ordinal data. Any other input throws
            // InvalidOperationException.
            if (!ReferenceEquals(input.Owner, Owner))
                throw new InvalidOperationException("Input must be created from the same document.");

            if (input.AnalysisId != Parent.AnalysisId)
                throw new InvalidOperationException("Input must be created by the parent analysis.");

            if (input.IsOrdinal)
                throw new InvalidOperationException("Input must be a time series.");

            // There is one properties entry per input channel id: the first call adds it and later
            // calls reuse it. Separate Channel objects for the same input therefore share and
            // change the same settings.
            var properties = m_properties.Channels.FirstOrDefault(c => c.AnalysisChannelId == input.ChannelId);
            if (properties == null)
            {
                properties = new FrequencyConversionChannelMacroProperties { AnalysisChannelId = input.ChannelId };
                m_properties.Channels.Add(properties);
            }

            // The Channel's id is the input channel's id, taken from the properties entry.
            return new Channel(Owner, AnalysisId, properties);
        }

        [MacroType("System", FullTypeName, NestedName = "Channel")]
        internal sealed class Channel : OutputChannel
        {
            /// <summary>
            /// A Channel forwards its conversion methods to the shared properties entry and keeps
            /// no settings of its own.
            /// </summary>
            internal Channel(DocumentBuilder owner, Guid analysisId, FrequencyConversionChannelMacroProperties properties)
                : base(owner, analysisId, properties.AnalysisChannelId)
            {
                Properties = properties;
            }

            private FrequencyConversionChannelMacroProperties Properties { get; }

            [MacroType("System", "Document", NestedName = "ToHigherFrequencyMethod")]
            [MacroFunction]
            public ToHigherFrequencyConversionMethod ToHigherFrequencyMethod
            {
                get => Properties.ToHigherConversionMethod;
                set => Properties.ToHigherConversionMethod = value;
            }

            [MacroType("System", "Document", NestedName = "ToLowerFrequencyMethod")]
            [MacroFunction]
            public ToLowerFrequencyConversionMethod ToLowerFrequencyMethod
            {
                get => Properties.ToLowerConversionMethod;
                set => Properties.ToLowerConversionMethod = value;
            }

            [MacroType("System", "Document", NestedName = "PartialPeriodsMethod")]
            [MacroFunction]
            public PartialPeriodsToLowerMethod PartialPeriodsMethod
            {
                get => Properties.PartialPeriodsMethod;
                set => Properties.PartialPeriodsMethod = value;
            }
        }

        private sealed class FrequencyConversionMacroProperties : FrequencyConversionProperties
        {
            /// <summary>
            /// The attribute marks this collection as the analysis's channel list, and
            /// AnalysisChannelId below as each entry's channel id.
            /// </summary>
            [ManuscriptChannelsProperty]
            public ObservableCollection<FrequencyConversionChannelMacroProperties> Channels { get; } =
                new ObservableCollection<FrequencyConversionChannelMacroProperties>();
        }

        internal sealed class FrequencyConversionChannelMacroProperties : FrequencyConversionChannelProperties
        {
            [ManuscriptChannelIdProperty]
            public string AnalysisChannelId { get; set; }
        }
    }
}
