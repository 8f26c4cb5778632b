/*
 * Exposes an arithmetic step to macros, applied to the output channels of a parent analysis within
 * the same document. Each parent channel requested through GetOutputChannel or GetChannel gets one
 * stored ArithmeticChannelMacroProperties entry, keyed by the parent's channel id. A Channel wraps
 * that entry so macro code can edit it. Initialize must run before either method, because it
 * creates the property set and hooks it to the owning document so that every edit is reported
 * back.
 */
using System;
using System.Linq;
using ZallaRen.Analytics.Providers.Macro.Types;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Arithmetic;
using ArithmeticComputation = ZallaRen.Analytics.Analyses.Arithmetic.ArithmeticAnalysis;

namespace ZallaRen.Analytics.Providers.Macro.Document
{
    /// <summary>
    /// A macro analysis applying arithmetic operations to the output channels of its parent analysis.
    /// </summary>
    [MacroType("System", FullTypeName)]
    [MacroType("System", FullTypeName, NestedName = "Operation", UnderlyingType = typeof(ArithmeticOperation))]
    public partial class ArithmeticAnalysis : MacroAnalysis
    {
        /// <summary>
        /// The analysis type name.
        /// </summary>
        public const string TypeName = "Arithmetic";

        /// <summary>
        /// The full analysis type name.
        /// </summary>
        public const string FullTypeName = "Analyses.Arithmetic";

        /// <inheritdoc />
        protected override string AnalysisName => TypeName;

        /// <inheritdoc />
        protected override IAnalysisInformation Information => ArithmeticComputation.ArithmeticAnalysisInformation;

        /// <summary>
        /// Created in Initialize and holds one entry in Channels per parent channel id handed out
        /// so far.
        /// </summary>
        private ArithmeticMacroProperties m_properties;

        /// <inheritdoc />
        protected override void Initialize(Guid analysisId, DocumentBuilder owner, MacroAnalysis parent)
        {
            base.Initialize(analysisId, owner, parent);
            // A fresh property set is created here, so calling Initialize again would drop earlier
            // channel entries along with their listener.
            m_properties = new ArithmeticMacroProperties();
            // Every change anywhere in m_properties, including its nested channel entries, is
            // forwarded to the owning document.
            PropertyChangeListener.Listen(
                m_properties,
                (path, itemsInPath, propertyName, source) =>
                {
                    // The analysis properties are looked up again on each change rather than
                    // cached, and are passed along with the change path and source.
                    var analysisProperties = Owner.GetAnalysisProperties(AnalysisId);
                    Owner.PropertiesChanged(analysisProperties, path, itemsInPath, source, propertyName);
                });
        }

        /// <inheritdoc />
        public override IOutputChannel GetOutputChannel(string channelId)
        {
            // The id is first resolved through the parent, so an id the parent does not know fails
            // there and never reaches GetChannel.
            var inputChannel = Parent.GetOutputChannel(channelId);
            return GetChannel(inputChannel);
        }

        [MacroFunction]
        internal Channel GetChannel(IOutputChannel input)
        {
            // All three checks run before any entry is added, so rejected input leaves Channels
            // unchanged.
            if (input.Owner != Owner)
            {
                throw new InvalidOperationException("Input must be created from the same document.");
            }
            if (input.AnalysisId != Parent.AnalysisId)
            {
                throw new InvalidOperationException("Input must be created by the parent analysis.");
            }
            // Ordinal inputs are refused, so only time-series channels get through.
            if (input.IsOrdinal)
            {
                throw new InvalidOperationException("Input must be a time series.");
            }

            // The lookup keeps one entry per parent channel id: asking twice for the same id
            // returns two Channel objects that share the same properties.
            var channelProperties = m_properties.Channels.FirstOrDefault(c => c.AnalysisChannelId == input.ChannelId);
            if (channelProperties == null)
            {
                // First request for this id: the new entry is added to the observed collection, so
                // the addition itself reaches the document through the listener.
                channelProperties = new ArithmeticChannelMacroProperties(){ AnalysisChannelId = input.ChannelId };
                m_properties.Channels.Add(channelProperties);
            }

            // The flag passed on is always false here, because ordinal inputs were rejected above.
            return new Channel(Owner, this, channelProperties, input.IsOrdinal);
        }

        [ManuscriptProperties(@"Analyses/Arithmetic", Name = TypeName, NamespaceName = @"Analyses", GraphSortIndex = 500)]
        private sealed partial class ArithmeticMacroProperties : ArithmeticProperties
        {
            /// <summary>
            /// This collection is the only store of per-channel settings, and GetChannel is the
            /// only code here that adds to it.
            /// </summary>
            [ManuscriptChannelsProperty]
            public System.Collections.ObjectModel.ObservableCollection<ArithmeticChannelMacroProperties> Channels { get; } = new System.Collections.ObjectModel.ObservableCollection<ArithmeticChannelMacroProperties>();
        }

        [ManuscriptChannel(Name = @"Arithmetic", NamespaceName = @"Analyses", OutputRecordAccessType = typeof(IArithmeticChannel))]
        internal sealed partial class ArithmeticChannelMacroProperties : ArithmeticChannelProperties, IChannelItem
        {
            /// <summary>
            /// Holds the parent analysis's channel id, which is also the id of the resulting
            /// Channel.
            /// </summary>
            [ManuscriptChannelIdProperty]
            public string AnalysisChannelId { get; set; }
        }
    }
}
