/*
 * Adapts a read-only channel calculation result to IExcelOutputChannel, passing most values
 * through from the channel while letting the Series, and with it the metadata, be replaced.
 */
namespace Belnetor.Excel.Core.EmbeddedDataStore
{
    using System;

    using Belnetor.Excel.Core.EmbeddedDataStore.OutputFormatters;
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.Common.Entities;

    public class ChannelCalculationResultWrapper : IExcelOutputChannel
    {
        private readonly ReadOnlyChannelCalculationResult m_channel;
        private Series m_series;

        public ChannelCalculationResultWrapper(
            ReadOnlyChannelCalculationResult channel,
            ReadOnlyListChannelCalculationResult list)
        {
            // The channel is required, but the list is stored without a null check.
            m_channel = channel ?? throw new ArgumentNullException("channel");
            this.List = list;
        }

        /// <summary>
        /// A wrapped result is never a blank output column.
        /// </summary>
        bool IExcelOutputChannel.IsBlank => false;

        public string ListId => m_channel.ListId;

        public ReadOnlyListChannelCalculationResult List { get; }

        /// <summary>
        /// Returns the assigned series when one is set, otherwise the channel's; assigning null
        /// restores the channel's series.
        /// </summary>
        public Series Series
        {
            get
            {
                return m_series ?? m_channel.Series;
            }
            set
            {
                m_series = value;
            }
        }

        public virtual string ErrorMessage => m_channel.ErrorMessage;

        public string Id => m_channel.Id;

        /// <summary>
        /// Follows the same override: once a Series is assigned, its metadata replaces the
        /// channel's.
        /// </summary>
        public MetaAttributeCollection MetaAttributes => m_series != null ? m_series.MetaAttributes : m_channel.MetaAttributes;

        public string Description => m_channel.Description;
    }
}
