using System;
using System.Linq;
using ZallaRen.Analytics.Analyses.SeasonalAdjustment;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment;
using ZallaRen.Analytics.Providers.Macro.Types;

namespace ZallaRen.Analytics.Providers.Macro.Document
{
    [MacroType("System", FullTypeName)]
    [MacroType("System", FullTypeName, NestedName = "Method", UnderlyingType = typeof(SeasonalAdjustmentMethod))]
    public partial class SeasonalAdjustmentAnalysis : MacroAnalysis
    {
        /// <summary>
        /// Defines a shortened global name without the namespace for the analysis.
        /// </summary>
        /// <remarks>
        /// Type name for script macro. 
        /// Gets the value <c>SeasonalAdjustmentMA</c>.
        /// </remarks>
        public const string TypeName = "SeasonalAdjustmentMA";

        /// <summary>
        /// Defines a fully qualified name for the analysis.
        /// </summary>
        /// <remarks>
        /// Gets the value <c>Analyses.SeasonalAdjustmentMA</c>.
        /// </remarks>
        public const string FullTypeName = "Analyses." + TypeName;

        /// <summary>
        /// The analysis properties.
        /// </summary>
        private SeasonalAdjustmentMacroProperties m_properties;

        /// <summary>
        /// Gets the name of the analysis.
        /// </summary>
        protected override string AnalysisName
        {
            get
            {
                // This is the analysis name, which differs from the script type name
                // SeasonalAdjustmentMA.
                return "SeasonalAdjustment";
            }
        }

        /// <summary>
        /// Gets the information of the analysis.
        /// </summary>
        protected override IAnalysisInformation Information
        {
            get
            {
                // The engine-side analysis class has the same simple name as this macro class, so
                // it is reached through its full global path.
                return global::ZallaRen.Analytics.Analyses.SeasonalAdjustment.SeasonalAdjustmentAnalysis.SeasonalAdjustmentAnalysisInformation;
            }
        }

        /// <summary>
        /// Initialize the analysis.
        /// </summary>
        protected override void Initialize(Guid analysisId, DocumentBuilder owner, MacroAnalysis parent)
        {
            base.Initialize(analysisId, owner, parent);

            // These properties are created before the listener is attached, and a new instance is
            // made on each Initialize.
            m_properties = new SeasonalAdjustmentMacroProperties();
            
            // Changes to m_properties, including those made through Channel properties, are
            // forwarded to the document owner so the stored analysis stays in step with the
            // script.
            PropertyChangeListener.Listen(m_properties, (path, itemsInPath, propertyName, source) =>
            {
                AnalysisProperties properties = Owner.GetAnalysisProperties(AnalysisId);
                Owner.PropertiesChanged(properties, path, itemsInPath, source, propertyName);
            });
        }

        /// <summary>
        /// Gets the output channel that store time series data provided by the analysis.
        /// </summary>
        /// <remarks>
        /// If the requested identifier belongs to the weights channel of a configured channel, that weights channel is returned.
        /// </remarks>
        public override IOutputChannel GetOutputChannel(string channelId)
        {
            // A weights channel is matched by its WeightsCalculationChannelId when one is set,
            // otherwise by the id derived from its input channel id. Weight ids are checked before
            // the parent is asked, so an id that matches one is never resolved as an input
            // channel.
            SeasonalAdjustmentChannelMacroProperties weighChannelConfiguration = m_properties.Channels.FirstOrDefault(c => (c.WeightsCalculationChannelId ?? SeasonalAdjustmentChannelProperties.CreateWeightChannelId(c.AnalysisChannelId)) == channelId);
            if (weighChannelConfiguration != null)
            {
                return GetWeightChannel(weighChannelConfiguration);
            }
            else
            {
                // Any other id must name an output of the parent analysis. GetChannel then adds a
                // configuration for it if none exists, so even reading a channel adds an entry to
                // the channel list.
                IOutputChannel input = Parent.GetOutputChannel(channelId);
                return GetChannel(input);
            }

        }

        /// <summary>
        /// Gets the channel that holds the weights used by the seasonal adjustment of a channel.
        /// </summary>
        private WeightChannel GetWeightChannel(SeasonalAdjustmentChannelMacroProperties properties)
        {
            // A weights channel is refused while Method is None. This check runs before the input
            // is resolved.
            if (properties.Method == SeasonalAdjustmentMethod.None) throw new InvalidOperationException("Method must be set.");

            // These are the same input checks as in GetChannel, applied to the input the weights
            // belong to.
            IOutputChannel input = Parent.GetOutputChannel(properties.AnalysisChannelId);

            if (input.Owner != Owner) throw new InvalidOperationException("Input must be created from the same document.");
            if (input.AnalysisId != Parent.AnalysisId) throw new InvalidOperationException("Input must be created by the parent analysis.");
            if (input.IsOrdinal) throw new InvalidOperationException("Input must be a time series.");

            return new WeightChannel(Owner, AnalysisId, properties);
        }

        /// <summary>
        /// Method macro function to get seasonal adusted output from input output channel from the prior analysis.
        /// </summary>
        /// <param name="input">The input whose seasonal adjusted output values is requested.</param>
        /// <returns>An output channel refers to <see cref="IOutputChannel"/> with <see cref="SeasonalAdjustmentAnalysis"/>'s specified configuration.</returns>
        [MacroFunction]
        internal Channel GetChannel(IOutputChannel input)
        {
            if (input.Owner != Owner) throw new InvalidOperationException("Input must be created from the same document.");
            if (input.AnalysisId != Parent.AnalysisId) throw new InvalidOperationException("Input must be created by the parent analysis.");
            if (input.IsOrdinal) throw new InvalidOperationException("Input must be a time series.");

            // Configurations are keyed by input channel id. Repeated calls for the same input
            // reuse one entry, so every Channel returned for that input reads and writes the same
            // settings.
            SeasonalAdjustmentChannelMacroProperties properties = m_properties.Channels.FirstOrDefault(c => c.AnalysisChannelId == input.ChannelId);
            if (properties == null)
            {
                properties = new SeasonalAdjustmentChannelMacroProperties { AnalysisChannelId = input.ChannelId };
                m_properties.Channels.Add(properties);
            }

            // The channel takes the input's channel id as its own.
            return new Channel(Owner, AnalysisId, this, properties);
        }

        /// <summary>
        /// An output channel for seasonal adjusted data.
        /// </summary>
        [MacroType("System", FullTypeName, NestedName = "Channel")]
        internal sealed class Channel : OutputChannel
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Channel"/> class.
            /// </summary>
            /// <param name="owner">The document owner.</param>
            /// <param name="analysisId">The analysis in the document that own this channel.</param>
            /// <param name="analysis">The exact analysis that own this channel.</param>
            /// <param name="properties">The channel's model properties.</param>
            internal Channel(DocumentBuilder owner, Guid analysisId, SeasonalAdjustmentAnalysis analysis, SeasonalAdjustmentChannelMacroProperties properties)
                : base(owner, analysisId, properties.AnalysisChannelId, false)
            {
                Analysis = analysis;
                Properties = properties;
            }

            /// <summary>
            /// Macro property to get and set the seasonal adjustment method.
            /// </summary>
            [MacroFunction, MacroType("System", FullTypeName, NestedName = "Method")]
            internal SeasonalAdjustmentMethod Method
            {
                get
                {
                    return Properties.Method;
                }
                set
                {
                    // Writes go straight to the shared configuration, so they apply to every
                    // Channel on the same input.
                    Properties.Method = value;
                }
            }

            /// <summary>
            /// Macro property to get and set the start time of the weight calculation.
            /// </summary>
            [MacroFunction]
            internal MacroPointInTime WeightStartTime
            {
                get
                {
                    // A wrapper is returned even when no start time is stored.
                    return new MacroPointInTime(Properties.WeightStartTime);
                }
                set
                {
                    // Assigning null clears the stored start time.
                    Properties.WeightStartTime = value?.PointInTime;
                }
            }

            /// <summary>
            /// Macro property to get and set the end time of the weight calculation.
            /// </summary>
            [MacroFunction]
            internal MacroPointInTime WeightEndTime
            {
                get
                {
                    return new MacroPointInTime(Properties.WeightEndTime);
                }
                set
                {
                    // Assigning null clears the stored end time.
                    Properties.WeightEndTime = value?.PointInTime;
                }
            }

            /// <summary>
            /// Gets the channel that holds the weights used by the seasonal adjustment of this channel.
            /// </summary>
            [MacroFunction]
            internal WeightChannel WeightsChannel
            {
                get
                {
                    // This is resolved on each read, so it throws while Method is None and
                    // reflects a method set later.
                    return Analysis.GetWeightChannel(Properties);
                }
            }

            /// <summary>
            /// The Analysis that own this channel.
            /// </summary>
            public SeasonalAdjustmentAnalysis Analysis { get; }

            /// <summary>
            /// The model properties of the channel.
            /// </summary>
            private SeasonalAdjustmentChannelMacroProperties Properties { get; }
        }

        /// <summary>
        /// A channel that provides the weights used by the seasonal adjustment calculation.
        /// </summary>
        [MacroType("System", FullTypeName, NestedName = "WeightChannel")]
        internal sealed class WeightChannel : OutputChannel
        {
            /// <summary>
            /// Creates a new instance of the <see cref="WeightChannel"/> class based on specified properties and configuration.
            /// </summary>
            /// <param name="owner">The document builder that owns the time series data.</param>
            /// <param name="analysisId">The identifier of the analysis the calling channel belongs to.</param>
            /// <param name="properties">The model properties of the channel whose weights are provided.</param>
            internal WeightChannel(DocumentBuilder owner, Guid analysisId, SeasonalAdjustmentChannelMacroProperties properties)
                : base(owner, analysisId, properties.WeightsCalculationChannelId ?? SeasonalAdjustmentChannelProperties.CreateWeightChannelId(properties.AnalysisChannelId), true)
            {
            }
        }
    }
}
