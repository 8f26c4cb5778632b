using ZallaRen.Analytics.Document;
using System;
using System.Reflection;

#nullable enable

namespace ZallaRen.Analytics.Analyses.Smoothing
{
    /// <summary>
    /// The definition parameters for an calculation
    /// </summary>
    public class SmoothingMethodDefinition : SmoothingChannelProperties
    {
        /// <summary>
        /// Creates a new instance of the <see cref="SmoothingMethodDefinition"/> class.
        /// </summary>
        public SmoothingMethodDefinition()
        {
            // A fresh id is generated so each definition can be told apart even before a caller
            // assigns one.
            ChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
        }

        /// <summary>
        /// Creates a new instance of the <see cref="SmoothingMethodDefinition"/> class.
        /// </summary>
        /// <param name="channelId">The channel identifier, to set.</param>
        public SmoothingMethodDefinition(string? channelId)
            : this()
        {
            // The id from this() is replaced, and AnalysisChannelId and ChannelId end up equal. A
            // null argument leaves both null.
            AnalysisChannelId = ChannelId = channelId;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="SmoothingMethodDefinition"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="channelId">The channel identifier, to set.</param>
        public SmoothingMethodDefinition(SmoothingMethodDefinition source, string channelId)
        {
            // Copies only the properties marked with ManuscriptPropertyAttribute, meaning the
            // persisted settings. The ids are assigned explicitly below.
            ManuscriptUtilities.ApplyProperties(source, this, null, delegate (object o, PropertyInfo p) { return Attribute.IsDefined(p, typeof(ManuscriptPropertyAttribute)); });
            AnalysisChannelId = channelId;
            ListId = source.ListId;
            // The derived id is a concatenation. For example, source "abc" with channel "42" gives
            // "abc42", so the same source and channel always produce the same id.
            ChannelId = source.ChannelId + channelId;
            // This must run after ChannelId is set, because the standard deviation ids are built
            // by appending ChannelId.
            SetupListChannelStdDevIds(source);
        }

        /// <summary>
        /// Setup list channels
        /// </summary>
        /// <param name="list">The list channel providing the ids. </param>
        public void SetupListChannelStdDevIds(SmoothingMethodDefinition list)
        {
            // For example, upper id "U" and ChannelId "abc42" give "Uabc42". A null part adds
            // nothing, because string concatenation treats null as empty.
            UpperStdDevChannelId = list.UpperStdDevChannelId + ChannelId;
            LowerStdDevChannelId = list.LowerStdDevChannelId + ChannelId;
        }

        /// <summary>
        /// Adjust properties for in edit mode
        /// </summary>
        /// <param name="isOrdinal">If in ordinal mode</param>
        public SmoothingMethodDefinition AdjustForOdinal(bool isOrdinal)
        {
            // Ordinal mode overwrites the lengths with 12, 12 and 36. Otherwise nothing changes.
            // Returns this so the call can be chained.
            if (isOrdinal)
            {
                Length = 12;
                ShortPeriod = 12;
                LongPeriod = 36;
            }

            return this;
        }

        /// <summary>
        /// Indicates if this method is letting you choose the method to apply
        /// </summary>
        public bool IsCustomMethod { get; set; }

        /// <summary>
        /// The channel id for the definition.
        /// </summary>
        [ManuscriptChannelIdProperty]
        public string? ChannelId { get; set; }

        /// <summary>
        /// The id of the channel this definition applies to.
        /// </summary>
        [ManuscriptProperty("The underlying channel id")]
        public string? AnalysisChannelId { get; set; }

        /// <summary>
        /// The operation tag
        /// </summary>
        [ManuscriptProperty("The list operation tag", Default = null)]
        public string? Tag { get; set; }
    }
}
