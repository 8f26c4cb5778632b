/*
 * Adapts a single series download result to IExcelOutputChannel so the formatter can write it like
 * any other channel. Series, Id, Description and MetaAttributes come from the downloaded series
 * and are null when the download produced none, while the list members are always null and IsBlank
 * always false.
 */
using System;
using System.Globalization;
using Belnetor.Excel.Core.EmbeddedDataStore.OutputFormatters;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Communication;
using ZallaRen.Common.Entities;

namespace Belnetor.Excel.Core.EmbeddedDataStore.SeriesData
{
    public sealed class RawResultExcelOutputChannel : IExcelOutputChannel
    {
        private readonly DownloadResult<Series> m_result;
        private readonly string m_primaryName;

        public RawResultExcelOutputChannel(DownloadResult<Series> result, string primaryName)
        {
            // A null result throws at construction, so every member below can read it; the primary
            // name may be null.
            m_result = result ?? throw new ArgumentNullException(nameof(result));
            m_primaryName = primaryName;
        }
        string IExcelOutputChannel.ListId => null;
        ReadOnlyListChannelCalculationResult IExcelOutputChannel.List => null;
        bool IExcelOutputChannel.IsBlank => false;

        Series IExcelOutputChannel.Series
        {
            get => m_result.Data;
            // Read-only channel: assigning a series always throws.
            set => throw new NotImplementedException("Series cannot be set for a RawResultExcelOutputChannel");
        }

        string IExcelOutputChannel.ErrorMessage
        {
            get
            {
                if (m_result.DownloadError != null)
                {
                    // Prefixes the error with the requested name, since Id is null when no series
                    // arrived; for example "X1" and "Not found" give "X1 : Not found".
                    return string.Format(CultureInfo.CurrentCulture, "{0} : {1}", m_primaryName, m_result.DownloadError.Message);
                }

                return null;
            }
        }

        string IExcelOutputChannel.Id => m_result.Data?.PrimaryName;
        string IExcelOutputChannel.Description 
        {
            get
            {
                if (m_result.Data != null && m_result.Data.MetaAttributes.TryGetFirstValue("Description", out string description)) return description;
                return null;
            }
        }
        MetaAttributeCollection IExcelOutputChannel.MetaAttributes => m_result.Data?.MetaAttributes;


    }
}
