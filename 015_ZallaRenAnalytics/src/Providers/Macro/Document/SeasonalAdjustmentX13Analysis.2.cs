namespace ZallaRen.Analytics.Providers.Macro.Document
{
    using System;
    using System.Linq;
    using ZallaRen.Analytics.Providers.Macro.Types;
    using ZallaRen.AnalyticsProperties;
    using ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentX13;
    
    /// <summary>
    /// Registers the analysis and its two option enums under one macro type path so macros can name
    /// the method and series type as nested types of this analysis.
    /// </summary>
    [MacroType("System", "Analyses.SeasonalAdjustmentX13")]
    [MacroType("System", "Analyses.SeasonalAdjustmentX13", NestedName = "Method", UnderlyingType = typeof(SeasonalAdjustmentX13Method))]
    [MacroType("System", "Analyses.SeasonalAdjustmentX13", NestedName = "SeriesType", UnderlyingType = typeof(SeasonalAdjustmentSeriesType))]
    public class SeasonalAdjustmentX13Analysis : MacroAnalysis
    {
        /// <summary>
        /// The criteria type string.
        /// </summary>
        public const string TypeName = "SeasonalAdjustmentX13";

        /// <summary>
        /// The fully-qualified type string.
        /// </summary>
        public const string FullTypeName = "Analyses.SeasonalAdjustmentX13";

        /// <summary>
        /// The properties.
        /// </summary>
        private SeasonalAdjustmentX13MacroProperties m_properties;

        /// <summary>
        /// Gets the analysis type name.
        /// </summary>
        protected override string AnalysisName
        {
            get
            {
                return TypeName;
            }
        }

        /// <summary>
        /// Gets the information for the SeasonalAdjustmentX13 analysis.
        /// </summary>
        protected override IAnalysisInformation Information
        {
            get
            {
                return global::ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13.SeasonalAdjustmentX13Analysis.SeasonalAdjustmentX13AnalysisInformation;
            }
        }

        /// <summary>
        /// Initializes an instance of the analysis.
        /// </summary>
        /// <param name="analysisId">The analysis identifier.</param>
        /// <param name="owner">The document builder.</param>
        /// <param name="parent">The parent analysis.</param>
        protected override void Initialize(Guid analysisId, DocumentBuilder owner, MacroAnalysis parent)
        {
            base.Initialize(analysisId, owner, parent);

            // NOTE: Assume that m_properties has not been assigned previously.
            this.m_properties = new SeasonalAdjustmentX13MacroProperties();

            // Every property change on the macro properties is forwarded to the document builder,
            // so edits made through a channel reach the owning document's analysis properties.
            PropertyChangeListener.Listen(
                this.m_properties,
                (path, itemsInPath, propertyName, source) =>
                    {
                        // The analysis properties are looked up on each change rather than
                        // captured once, so the handler follows whatever the builder holds for
                        // this analysis ID at that moment.
                        var analysisProperties = this.Owner.GetAnalysisProperties(this.AnalysisId);
                        this.Owner.PropertiesChanged(
                            analysisProperties, path, itemsInPath, source, propertyName);
                    });
        }

        /// <summary>
        /// Retrieves an output channel from the analysis.
        /// </summary>
        /// <param name="channelId">
        /// The ID of the output channel requested.
        /// </param>
        /// <returns>
        /// The requested output channel.
        /// </returns>
        public override IOutputChannel GetOutputChannel(string channelId)
        {
            // This analysis only transforms its parent's output, so a channel ID is resolved on
            // the parent first and then wrapped.
            var targetAnalysis = this.Parent;
            var input = targetAnalysis.GetOutputChannel(channelId);
            return this.GetChannel(input);
        }

        /// <summary>
        /// Gets a channel based on the given channel ID.
        /// </summary>
        /// <param name="input">
        /// The input series.
        /// </param>
        /// <returns> 
        /// An output channel builder.
        /// </returns>
        [MacroFunction]
        internal Channel GetChannel(IOutputChannel input)
        {
            // The checks run in this order: same document, then parent analysis, then time series;
            // a channel failing any of them gets no properties entry.
            if (!ReferenceEquals(input.Owner, this.Owner))
            {
                throw new InvalidOperationException("Input must be created from the same document.");
            }

            // Only channels produced by the direct parent are accepted; a channel from any other
            // analysis in the same document is rejected.
            if (input.AnalysisId != this.Parent.AnalysisId)
            {
                throw new InvalidOperationException("Input must be created by the parent analysis.");
            }

            // Seasonal adjustment needs a time axis, so ordinal input is refused.
            if (input.IsOrdinal)
            {
                throw new InvalidOperationException("Input must be a time series.");
            }

            // At most one properties entry exists per parent channel ID; asking again for the same
            // input returns a channel over the existing entry, so earlier option settings are
            // kept.
            var props = this.m_properties.Channels.FirstOrDefault(c => 
                c.AnalysisChannelId == input.ChannelId);
            if (props == null)
            {
                // A new entry starts with default options and is added to the observable
                // collection, which the document can then see.
                props = new SeasonalAdjustmentX13ChannelMacroProperties { AnalysisChannelId = input.ChannelId };
                this.m_properties.Channels.Add(props);
            }

            // Each call builds a new channel wrapper, but wrappers for the same input share one
            // properties object, so a setting made through one shows through the others.
            return new Channel(this.Owner, this.AnalysisId, props);
        }

        /// <summary>
        /// An output channel for SeasonalAdjustmentX13.
        /// </summary>
        [MacroType("System", "Analyses.SeasonalAdjustmentX13", NestedName = "Channel")]
        internal sealed class Channel : OutputChannel
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Channel"/> class.
            /// </summary>
            /// <param name="owner">
            /// The document builder.
            /// </param>
            /// <param name="analysisId">
            /// The analysis ID.
            /// </param>
            /// <param name="properties">
            /// Properties.
            /// </param>
            internal Channel(
                DocumentBuilder owner,
                Guid analysisId,
                SeasonalAdjustmentX13ChannelMacroProperties properties)
                : base(owner, analysisId, properties.AnalysisChannelId, false)
            {
                // The wrapper holds no state of its own; every option getter and setter reads or
                // writes this shared properties object.
                this.Properties = properties;
            }

            /// <summary>
            /// SeasonalAdjustMethod used for SeasonalAdjustmentX13.
            /// </summary>
            [MacroFunction]
            [MacroType("System", "Analyses.SeasonalAdjustmentX13", NestedName = "Method")]
            public SeasonalAdjustmentX13Method Method
            {
                get
                {
                    return this.Properties.Method;
                }

                set
                {
                    this.Properties.Method = value;
                }
            }

            /// <summary>
            /// The type of series.
            /// </summary>
            [MacroFunction]
            [MacroType("System", "Analyses.SeasonalAdjustmentX13", NestedName = "SeriesType")]
            public SeasonalAdjustmentSeriesType SeriesType
            {
                get
                {
                    return this.Properties.SeriesType;
                }

                set
                {
                    this.Properties.SeriesType = value;
                }
            }

            /// <summary>
            /// Whether to use ARIMA.
            /// </summary>
            [MacroFunction]
            public bool UseArima
            {
                get
                {
                    return this.Properties.UseARIMA;
                }

                set
                {
                    this.Properties.UseARIMA = value;
                }
            }

            /// <summary>
            /// Whether to use trading day detection.
            /// </summary>
            [MacroFunction]
            public bool UseTradingDayDetection
            {
                get
                {
                    return this.Properties.UseTradingDayDetection;
                }

                set
                {
                    this.Properties.UseTradingDayDetection = value;
                }
            }

            /// <summary>
            /// Whether to use the auto detect outlier.
            /// </summary>
            [MacroFunction]
            public bool UseAutoDetectOutlier
            {
                get
                {
                    return this.Properties.UseAutoDetectOutlier;
                }

                set
                {
                    this.Properties.UseAutoDetectOutlier = value;
                }
            }

            /// <summary>
            /// Whether to use Easter detection.
            /// </summary>
            [MacroFunction]
            public bool UseEasterDetection
            {
                get
                {
                    return this.Properties.UseEasterDetection;
                }

                set
                {
                    this.Properties.UseEasterDetection = value;
                }
            }

            /// <summary>
            /// Whether to use a constant regression.
            /// </summary>
            [MacroFunction]
            public bool UseConstantRegression
            {
                get
                {
                    return this.Properties.UseConstantRegression;
                }

                set
                {
                    this.Properties.UseConstantRegression = value;
                }
            }

            /// <summary>
            /// Whether the analysis is invoked on a conditional series input.
            /// </summary>
            [MacroFunction]
            public bool IsConditional
            {
                get
                {
                    return this.Properties.IsConditional;
                }

                set
                {
                    this.Properties.IsConditional = value;
                }
            }

            /// <summary>
            /// Gets the properties.
            /// </summary>
            private SeasonalAdjustmentX13ChannelMacroProperties Properties { get; }
        }

        /// <summary>
        /// The macro properties for SeasonalAdjustmentX13.
        /// </summary>
        private sealed class SeasonalAdjustmentX13MacroProperties : SeasonalAdjustmentX13Properties
        {
            /// <summary>
            /// Gets the channel definitions.
            /// </summary>
            [ManuscriptChannelsProperty]
            public System.Collections.ObjectModel.ObservableCollection<SeasonalAdjustmentX13ChannelMacroProperties> Channels { get; } = 
                new System.Collections.ObjectModel.ObservableCollection<SeasonalAdjustmentX13ChannelMacroProperties>();
        }

        /// <summary>
        /// Properties for a SeasonalAdjustmentX13 channel.
        /// </summary>
        internal sealed class SeasonalAdjustmentX13ChannelMacroProperties : SeasonalAdjustmentX13ChannelProperties
        {
            /// <summary>
            /// Gets or sets the analysis channel identifier.
            /// </summary>
            [ManuscriptChannelIdProperty]
            public string AnalysisChannelId { get; set; }
        }
    }
}
