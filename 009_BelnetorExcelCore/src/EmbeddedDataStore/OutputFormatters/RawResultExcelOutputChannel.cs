/*
 * Adapts one downloaded series result to the Excel output channel interface, so a formatter can
 * read its series, metadata and error; the list members return null and the channel never reports
 * itself as blank.
 */
using System;
using System.Globalization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Communication;
using ZallaRen.Common.Entities;

namespace Belnetor.Excel.Core.EmbeddedDataStore.OutputFormatters
{
    public sealed class RawResultExcelOutputChannel : IExcelOutputChannel
    {
        private readonly DownloadResult<Series> m_result;
        /// <summary>
        /// Name from the request, used only to prefix the error text, because the series itself is
        /// null when the download failed.
        /// </summary>
        private readonly string m_primaryName;

        public RawResultExcelOutputChannel(DownloadResult<Series> result, string primaryName)
        {
            m_result = result ?? throw new ArgumentNullException(nameof(result));
            m_primaryName = primaryName;
        }

        #region IExcelOutputChannel Members

        string IExcelOutputChannel.ListId => null;

        ReadOnlyListChannelCalculationResult IExcelOutputChannel.List => null;

        bool IExcelOutputChannel.IsBlank => false;

        Series IExcelOutputChannel.Series
        {
            get => m_result.Data;
            set => throw new NotImplementedException("Series cannot be set for a RawResultExcelOutputChannel");
        }

        /// <summary>
        /// Formats the text as "name : message" in the current culture, e.g. "ABC : timeout"; it is
        /// null when the download carried no error.
        /// </summary>
        string IExcelOutputChannel.ErrorMessage => m_result.DownloadError != null ? String.Format(CultureInfo.CurrentCulture, "{0} : {1}", m_primaryName, m_result.DownloadError.Message) : null;

        string IExcelOutputChannel.Id => m_result.Data?.PrimaryName;

        string IExcelOutputChannel.Description => (m_result.Data != null && m_result.Data.MetaAttributes.TryGetFirstValue("Description", out string value)) ? value : null;

        MetaAttributeCollection IExcelOutputChannel.MetaAttributes => m_result.Data?.MetaAttributes;

        #endregion
    }
}
