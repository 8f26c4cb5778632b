/*
 * Reads the holiday regressor list from the XML configuration file through the file loader and
 * turns each HolidayRegressor element into a HolidayRegressorInformation.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// Downloads the holiday regressors that seasonal adjustment offers (client/config/HolidayRegressors.xml:
    /// HolidayRegressor elements with their Id, Name and the Series that hold the holiday effects).
    /// </summary>
    public sealed class HolidayRegressorInformationDownloader : IHolidayRegressorInformationDownloader
    {
        public const string HolidayRegressorsFileId = "client/config/HolidayRegressors.xml";

        private readonly IFileLoader m_fileLoader;

        public HolidayRegressorInformationDownloader(IFileLoader fileLoader)
        {
            m_fileLoader = fileLoader;
        }

        public async Task<IReadOnlyCollection<HolidayRegressorInformation>> DownloadHolidayRegressors(CancellationToken cancellationToken)
        {
            var document = (await m_fileLoader.DownloadXmlFileAsync(HolidayRegressorsFileId, CachePreference.DownloadIfExpired, "config.general", cancellationToken).ConfigureAwait(false))
                .Result("The holiday regressors could not be loaded.");
            return document.Root!.Elements("HolidayRegressor")
                .Select(r => new HolidayRegressorInformation((string)r.Attribute("Id")!, (string?)r.Attribute("Name") ?? string.Empty, r.Elements("Series").Select(s => s.Value).ToList()))
                .ToList();
        }
    }
}
