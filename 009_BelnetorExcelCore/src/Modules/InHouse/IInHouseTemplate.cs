using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Belnetor.Excel.Core.Modules.InHouse.ViewModel;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using Microsoft.Office.Interop.Excel;
using Range = Microsoft.Office.Interop.Excel.Range;

namespace Belnetor.Excel.Core.Modules.InHouse
{
    /// <summary>
    /// Parsing the in-house templates and building series from them.
    /// </summary>
    public interface IInHouseTemplate
    {
        /// <summary>
        /// Creates the default in house template
        /// </summary>
        /// <param name="inHouseSeriesViewModel">The view model.</param>
        void CreateTemplate(int column, InHouseSeriesViewModel inHouseSeriesViewModel);

        /// <summary>
        /// Creates InHouse series from previously parsed data.
        /// </summary>
        /// <param name="dataCollection">Parsed InHouse data</param>
        IEnumerable<Series> CreateSeriesFromData(InHouseSeriesDataCollection dataCollection, Action<int> progressHandler, CancellationToken cancellationToken);

        /// <summary>
        /// Parses all data from a workbook. Caller is responsible for releasing the workbook object.
        /// </summary>
        InHouseSeriesDataCollection ParseInHouseData(_Workbook workbook, CancellationToken cancellationToken);

        /// <summary>
        /// Parses a range of excel data in search for inhouse data. 
        /// </summary>
        /// <param name="range">Small as possible, optimization techniques will only search for inhousedata between the first and last columns.
        /// The supplied range must also include the rows above header to also include Items.</param>
        InHouseSeriesDataCollection ParseInHouseData(Range range, CancellationToken cancellationToken);

        /// <summary>
        /// Parses InHouse data from the specified column.
        /// </summary>
        InHouseSeriesData ParseInHouseData(int column);

        /// <summary>
        /// Get if the supplied Range contains the header rows.
        /// </summary>
        bool IsHeaderRange(Range range);

        /// <summary>
        /// Sees if the supplied range contains all the InHouse headers. 
        /// Use this to verify the integrity of the data range before creating series.
        /// </summary>
        bool IsInHouseDataRange(Range range);

        /// <summary>
        /// Get if the supplied range contains no header rows or data used in inhouse series.
        /// </summary>
        /// <param name="range">Provided range.</param>
        /// <returns>True if the range is suitable for the template; otherwise, false.</returns>
        bool IsRangeSafeForTemplate(Range range);

        /// <summary>
        /// Must complete before the other members are used.
        /// </summary>
        Task Initialize();
    }
}
