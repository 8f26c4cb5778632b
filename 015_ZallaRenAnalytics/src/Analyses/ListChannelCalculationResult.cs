/*
 * Describes one list channel's result: its id, description, ordinal flag, channel ids and list
 * metadata, plus a lookup from channel id to position. The copy constructors keep the other
 * result's id. They replace either the ordinal flag and description, or the channel ids and
 * metadata. The owner is not carried over, so a copy starts unowned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Analytics.Analyses
{
    public sealed class ListChannelCalculationResult
    {
        private readonly Lazy<Dictionary<string, int>> m_channelIdsToIndex;
        private CalculationResult m_owner;

        public ListChannelCalculationResult(string id, string description, bool isOrdinal, IReadOnlyList<string> channelIds, ListMetadata listMeta)
        {
            this.Id = id;
            this.Description = description ?? throw new ArgumentNullException(nameof(description));
            this.IsOrdinal = isOrdinal;
            this.ChannelIds = channelIds;
            this.ListMeta = listMeta;
            // Built on the first IndexOfChannel call and then cached. When ids repeat, the last
            // position wins, e.g. ["a","b","a"] maps "a" to 2.
            this.m_channelIdsToIndex = new Lazy<Dictionary<string, int>>(() => this.ChannelIds
                .Select((a, i) => (a, i)).ToDictionaryLastIfKeyDuplicate(t => t.a, t => t.i));
        }

        public ListChannelCalculationResult(ListChannelCalculationResult other, bool isOrdinal, string? newDescription = null)
            : this(other.Id, newDescription ?? other.Description, isOrdinal, other.ChannelIds, other.ListMeta)
        {
        }

        public ListChannelCalculationResult(ListChannelCalculationResult other, List<string> channelIds, ListMetadata listMeta)
            : this(other.Id, other.Description, other.IsOrdinal, channelIds, listMeta)
        {
        }

        public string Id { get; }

        public string Description { get; }

        public bool IsOrdinal { get; }

        public IReadOnlyList<string> ChannelIds { get; }

        /// <summary>
        /// Returns -1 for an id that is not in ChannelIds.
        /// </summary>
        public int IndexOfChannel(string channelId)
        {
            if (this.m_channelIdsToIndex.Value.TryGetValue(channelId, out var index))
            {
                return index;
            }
            return -1;
        }

        public ListMetadata ListMeta { get; }

        public CalculationResult Owner
        {
            get => this.m_owner;
            set
            {
                // The owner can be set only once, and a second assignment throws even when it
                // passes the same object. Assigning null while unset leaves it unset.
                if (this.m_owner != null)
                {
                    throw new InvalidOperationException("Owner can only be set once.");
                }
                this.m_owner = value;
            }
        }
    }
}
