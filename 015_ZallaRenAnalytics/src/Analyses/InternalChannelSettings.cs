using System;
using System.Threading;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Entities;
using JetBrains.Annotations;

namespace ZallaRen.Analytics.Analyses
{
    /// <summary>
    /// Per-channel view of one calculation. Unless set explicitly, Description, IsError, ListId,
    /// MetaAttributes and Series are read from the parent channel result.
    /// </summary>
    public sealed class InternalChannelSettings : IInternalChannelSettings
    {
        /// <summary>
        /// Counter to generate the next CalculationTag.
        /// </summary>
        private static long CalculationTagCounter;

        /// <summary>
        /// Gets a unique Id for this calculating of the channel. Used by downstream calculations to identify this calculation of the channel.
        /// </summary>
        private readonly long m_calculationTag;

        /// <summary>
        /// An error message or description of the result.
        /// </summary>
        private readonly string m_description;

        private readonly bool m_isError;

        private string m_listId;

        /// <summary>
        /// Constructors a new object to receive calculation result.
        /// </summary>
        /// <param name="analysisChannelProperties">Immutable copy of the properties used to make this analysis.</param>
        /// <param name="parentCalculationResult">A calculation result within this channel.</param>
        /// <param name="description">Description of the calculation.</param>
        /// <param name="channelProperties">Channel Properties of the calculation.</param>
        public InternalChannelSettings(
            AnalysisChannelProperties analysisChannelProperties,
            [NotNull] ChannelCalculationResult parentCalculationResult,
            string description = null,
            object channelProperties = null)
        {
            this.AnalysisChannelProperties = analysisChannelProperties ?? throw new ArgumentNullException(nameof(analysisChannelProperties));
            this.ParentCalculationResult = parentCalculationResult ?? throw new ArgumentNullException(nameof(parentCalculationResult));
            this.Id = analysisChannelProperties.Id!;
            this.ParentCalculationTag = parentCalculationResult.CalculationTag;
            this.m_description = description;
            this.ChannelProperties = channelProperties;

            // Every constructor draws a fresh tag, so even two settings built from the same parent
            // get different CalculationTags.
            this.m_calculationTag = GetNewCalculationTag();
        }

        /// <summary>
        /// Standalone settings with no parent result. ParentCalculationTag stays 0, and Series and
        /// MetaAttributes return null.
        /// </summary>
        public InternalChannelSettings(AnalysisChannelProperties channelProperties, string description, bool isError)
        {
            this.AnalysisChannelProperties = channelProperties ?? throw new ArgumentNullException(nameof(channelProperties));
            this.m_description = description ?? throw new ArgumentNullException(nameof(description));

            this.Id = channelProperties.Id!;
            this.ParentCalculationResult = null;
            this.m_isError = isError;
            this.m_calculationTag = GetNewCalculationTag();
        }

        /// <summary>
        /// This constructor is required to get the values of the original calc (Eg.Used to check if the analysis is GenericAnalytic.)
        /// </summary>
        public InternalChannelSettings([NotNull] ChannelCalculationResult parentCalculationResult)
        {
            this.ParentCalculationResult = parentCalculationResult ?? throw new ArgumentNullException(nameof(parentCalculationResult));
            this.Id = parentCalculationResult.Id;
            this.ParentCalculationTag = parentCalculationResult.CalculationTag;

            this.m_calculationTag = GetNewCalculationTag();
        }

        public ChannelCalculationResult? ParentCalculationResult { get; }

        public object ChannelProperties { get; }

        public AnalysisChannelProperties AnalysisChannelProperties { get; }

        public string Id { get; }

        public bool IsList { get; set; }

        public string ListId
        {
            // An explicitly set list id wins. Otherwise the parent's id is used, and null when
            // there is no parent.
            get => this.m_listId ?? this.ParentCalculationResult?.ListId;
            set => this.m_listId = value;
        }

        public string Description
        {
            get
            {
                // A parent error message overrides any description given to this object.
                if (!string.IsNullOrEmpty(this.ParentCalculationResult?.ErrorMessage))
                {
                    return this.ParentCalculationResult.ErrorMessage!;
                }
                if (this.m_description != null)
                {
                    return this.m_description;
                }
                // This is reached only when there is no parent error and no local description. It
                // throws if there is also no parent, which happens with the third constructor.
                return this.ParentCalculationResult!.Description;
            }
        }

        public bool IsError
        {
            get
            {
                // A parent error makes this an error even when the local flag is false.
                if (!string.IsNullOrEmpty(this.ParentCalculationResult?.ErrorMessage))
                {
                    return true;
                }
                return this.m_isError;
            }
        }

        public MetaAttributeCollection? MetaAttributes => this.ParentCalculationResult?.MetaAttributes;

        public Series Series => this.ParentCalculationResult?.Series!;

        /// <summary>
        /// Gets a unique Id for this calculating of the channel. Used by downstream calculations to identify this calculation of the channel.
        /// </summary>
        public long CalculationTag => this.m_calculationTag;

        /// <summary>
        /// CalculationTag of the ChannelCalculationResult that this belongs to.
        /// </summary>
        public long ParentCalculationTag { get; }

        private static long GetNewCalculationTag()
        {
            long calculationTag;
            do
            {
                // Increment wraps on overflow. The loop skips -1 so the reserved "no tag" value is
                // never handed out.
                calculationTag = Interlocked.Increment(ref CalculationTagCounter);
            }
            while (calculationTag == -1);  // The value -1 is reserved for indicating no calculationTag.
            return calculationTag;
        }
    }
}
