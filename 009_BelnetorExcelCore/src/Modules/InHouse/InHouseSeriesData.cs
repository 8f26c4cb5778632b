/*
 * Reads one worksheet column of a series through Excel interop and turns its cells into a dated
 * observation collection, with an optional neighbouring column marking forecast points. The
 * constructor accepts only single-column ranges, splits the range's external address into sheet
 * and column parts and decides once whether a forecast column is present. Observations reads the
 * cells from the header's first date row. It either pairs them with the header's dates or, when
 * there is no date column, lets the collection step forward from the first date, and then sorts
 * the result and fills gaps. The header-keyed read and write methods find the header's row and use
 * the cell in this column.
 */
using System;
using System.Linq;
using Belnetor.Excel.Core.Utilities;
using Microsoft.Office.Interop.Excel;
using Range = Microsoft.Office.Interop.Excel.Range;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Utilities;

namespace Belnetor.Excel.Core.Modules.InHouse
{
    public sealed class InHouseSeriesData
    {
        private readonly Range m_valueRange;
        private readonly InHouseSeriesHeader m_header;
        private readonly IConverter m_converter;
        /// <summary>
        /// Replaced by a new collection on every Observations call and not read anywhere else, so
        /// each call starts from an empty collection.
        /// </summary>
        private ObservationDateValueCollection? m_observationCollection;

        public InHouseSeriesData(Range data, InHouseSeriesHeader header, IConverter converter)
        {
            // Every later read takes column 1 of the value arrays, so a range wider than one
            // column is rejected up front.
            if (data.Columns.Count > 1)
            {
                throw new ArgumentException("Range must contain only one column", "data");
            }

            m_valueRange = data;
            m_header = header;
            m_converter = converter;

            // For an external address such as "[Book1]Sheet1!$B$2:$B$40", splitting on '$' gives
            // "[Book1]Sheet1!" as the sheet part and "B" as the column part.
            string[] sheetAndColumn = m_valueRange.get_Address(External: true).Split('$');
            ColumnAddress = sheetAndColumn[1];
            SheetAddress = sheetAndColumn[0];
            // Computed only here, so a forecast column added to the sheet later is not picked up
            // by this instance.
            CanHaveForecastData = HasForecastData(data: data, header: header);
        }

        public string SheetName
        {
            get
            {
                if (m_valueRange.Worksheet == null)
                {
                    return string.Empty;
                }
                return m_valueRange.Worksheet.Name;
            }
        }

        public InHouseSeriesHeader SeriesHeader
        {
            get { return m_header; }
        }

        public bool CanHaveForecastData
        {
            get;
        }

        /// <summary>
        /// Returns false only when the header name is unknown or the cell is not a Range. A cell
        /// whose value is not of type T still returns true, with value left at default.
        /// </summary>
        public bool TryGetValueFromHeader<T>(string header, out T? value)
        {
            value = default(T);
            if (!m_header.TryGetRowNumberForHeader(headerName: header, row: out int headerRow))
            {
                return false;
            }

            if (m_valueRange.Worksheet.Cells[headerRow, m_valueRange.Column] is not Range cell)
            {
                return false;
            }

            object cellValue = cell.get_Value();

            // Numbers come back from Excel as double, so asking for T = int on a numeric cell
            // yields default with a true result.
            if (cellValue is T)
            {
                T typedValue = (T)cellValue;
                value = typedValue;
            }

            return true;
        }

        /// <summary>
        /// An unknown header is ignored without error, but a known header whose cell cannot be
        /// fetched throws.
        /// </summary>
        public void WriteValueForHeader(string header, object value)
        {
            if (!m_header.TryGetRowNumberForHeader(headerName: header, row: out int headerRow))
            {
                return;
            }

            if (m_valueRange.Worksheet.Cells[headerRow, m_valueRange.Column] is not Range cell)
            {
                throw new ArgumentException("Could not retrieve cell from the specified header.", "header");
            }

            cell.set_Value(XlRangeValueDataType.xlRangeValueDefault, value);
        }

        public ObservationDateValueCollection Observations(SeriesCalendarFrequency frequency, Weekdays dayMask)
        {
            m_observationCollection = ObservationDateValueCollection.CreateWithExtendedRange(frequency: frequency,
                                                                                             dayMask: dayMask,
                                                                                             minimumAllowedDate: PointInTime.MinimumAllowedSelectableDate);
            // The last row of the used range, wherever that range starts.
            int firstValueRow = m_header.StartRowForDates;
            Range usedRange = m_valueRange.Worksheet.UsedRange;
            // The last used row number on the sheet. A used range starting at row 3 with 10 rows
            // gives 3 + 10 - 1 = 12.
            int rowCount = usedRange.Row + usedRange.Rows.Count - 1;
            int column = m_valueRange.Column;

            Range? firstValueCell = m_valueRange.Worksheet.Cells[firstValueRow, column] as Range;
            Range? firstForecastCell = null;

            if (firstValueCell == null)
            {
                throw new ArgumentException("The start cell for the values are not a valid Range object");
            }
            if (CanHaveForecastData)
            {
                // Forecast flags always sit in the column directly to the right of the values.
                firstForecastCell = m_valueRange.Worksheet.Cells[firstValueRow, column + 1] as Range;
                if (firstForecastCell == null)
                {
                    throw new ArgumentException("The start cell for the forecast column are not a valid Range object");
                }
            }

            // First throws when the header has no dates, before any cell is read.
            DateTime firstValueDate = m_header.Dates.First();

            // Reading a single cell's Value returns a scalar rather than a 2-D array, so the
            // one-row case is handled on its own. An empty first cell then adds nothing.
            if (rowCount == firstValueRow)
            {
                object firstValue = firstValueCell.get_Value();
                object? firstForecast = null;
                if (firstForecastCell != null)
                {
                    firstForecast = firstForecastCell.get_Value();
                }
                if (IsValidValue(value: firstValue))
                {
                    ObservationValue? parsedValue = ParseValue(excelValue: firstValue, forecast: firstForecast);
                    if (!parsedValue.HasValue)
                    {
                        m_observationCollection.AddSkipDate(time: firstValueDate);
                    }
                    else
                    {
                        m_observationCollection.Add(time: firstValueDate, value: parsedValue.Value);
                    }
                }
            }
            else
            {
                object[,] values;
                object[,]? forecasts = null;
                // Without a date column, only the first date comes from the header. Later rows are
                // placed by the collection's own frequency steps.
                if (!m_header.HasDateColumn)
                {
                    values = (object[,])m_valueRange.Worksheet.Range[firstValueCell, m_valueRange.Worksheet.Cells[rowCount, column]].Value[XlRangeValueDataType.xlRangeValueDefault];
                    // The first row is not checked with IsValidValue, so an empty first cell
                    // becomes a NaN observation instead of ending the read.
                    object firstValue = values[1, 1];
                    object? firstForecast = null;
                    if (firstForecastCell != null)
                    {
                        forecasts = (object[,])m_valueRange.Worksheet.Range[firstForecastCell, m_valueRange.Worksheet.Cells[rowCount, column + 1]].Value[XlRangeValueDataType.xlRangeValueDefault];
                        firstForecast = forecasts[1, 1];
                    }
                    ObservationValue? firstParsedValue = ParseValue(excelValue: firstValue, forecast: firstForecast);
                    if (!firstParsedValue.HasValue)
                    {
                        m_observationCollection.AddSkipDate(time: firstValueDate);
                    }
                    else
                    {
                        m_observationCollection.Add(time: firstValueDate, value: firstParsedValue.Value);
                    }

                    // Because the array has one column, Length equals the row count. The loop
                    // stops at the first empty, null or DBNull cell, so values below a gap are
                    // ignored.
                    for (int rowIx = 2, length = values.Length; rowIx <= length; rowIx++)
                    {
                        object currentExcelValue = values[rowIx, 1];
                        if (!IsValidValue(value: currentExcelValue))
                        {
                            break;
                        }

                        object? forecast = null;
                        if (forecasts != null)
                        {
                            forecast = forecasts[rowIx, 1];
                        }

                        ObservationValue? parsedValue = ParseValue(excelValue: currentExcelValue, forecast: forecast);
                        if (!parsedValue.HasValue)
                        {
                            // A skip still takes up the next index after EndIndex, which keeps
                            // later values at their correct dates.
                            m_observationCollection.AddSkipDate(time: m_observationCollection.GetTimeFromIndex(m_observationCollection.EndIndex + 1));
                        }
                        else
                        {
                            m_observationCollection.Add(value: parsedValue.Value);
                        }
                    }
                }
                else
                {
                    // Reads exactly as many rows as there are header dates. For example, start row
                    // 5 with 3 dates reads rows 5 to 7.
                    values = (object[,])m_valueRange.Worksheet.Range[firstValueCell, m_valueRange.Worksheet.Cells[firstValueRow + m_header.Dates.Count() - 1, column]].Value[XlRangeValueDataType.xlRangeValueDefault];

                    if (firstForecastCell != null)
                    {
                        // The forecast block runs to the last used row, which may be longer than
                        // the value block, but only the first rows matching the dates are indexed.
                        forecasts = (object[,])m_valueRange.Worksheet.Range[firstForecastCell, m_valueRange.Worksheet.Cells[rowCount, column + 1]].Value[XlRangeValueDataType.xlRangeValueDefault];
                    }

                    int rowIx = 1;
                    foreach (DateTime date in m_header.Dates)
                    {
                        // In this branch empty cells are not skipped. They reach ParseValue and
                        // become NaN at their date.
                        object excelValue = values[rowIx, 1];
                        object? forecast = null;

                        if (forecasts != null)
                        {
                            forecast = forecasts[rowIx, 1];
                        }
                        ObservationValue? parsedValue = ParseValue(excelValue: excelValue, forecast: forecast);
                        if (!parsedValue.HasValue)
                        {
                            m_observationCollection.AddSkipDate(time: date);
                        }
                        else
                        {
                            m_observationCollection.Add(time: date, value: parsedValue.Value);
                        }
                        rowIx++;
                    }
                }
            }

            // Only the two start cells obtained here are released explicitly.
            System.Runtime.InteropServices.Marshal.ReleaseComObject(firstValueCell);
            if (firstForecastCell != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(firstForecastCell);
            }
            // Sorting and filling missing points run after every branch, including when nothing
            // was added.
            m_observationCollection.Adjust(adjustProperties: DateValueAdjustProperties.SortByDate | DateValueAdjustProperties.FillMissingPoints);
            return m_observationCollection;
        }

        public string ColumnAddress { get; }

        public string SheetAddress { get; }

        /// <summary>
        /// Null, DBNull and the empty string count as missing. A whitespace-only string counts as
        /// present and later parses to NaN.
        /// </summary>
        static bool IsValidValue(object value)
        {
            if (value is null)
            {
                return false;
            }
            if (value.Equals(DBNull.Value)) 
            {
                return false;
            }
            if (value.Equals(string.Empty))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns null only for the marker "S" (any case, surrounding spaces ignored), which
        /// callers record as a skip date. Every other input yields a value, with NaN when it cannot
        /// be read as a number.
        /// </summary>
        ObservationValue? ParseValue(object excelValue, object? forecast)
        {
            ObservationProperties properties = ObservationProperties.None;
            // Only a true boolean marks a forecast. Text such as "TRUE" or a number 1 in the flag
            // column leaves the point as an ordinary observation.
            if (forecast is bool isForecast && isForecast)
            {
                properties = ObservationProperties.Forecast;
            }
            double value;
            if (excelValue is double)
            {
                value = (double)excelValue;
                return new ObservationValue(value: value, properties: properties);
            }
            if (excelValue is decimal)
            {
                decimal decl = (decimal)excelValue;
                return new ObservationValue(value: Decimal.ToDouble(decl), properties: properties);
            }
            string? stringVal = excelValue as string;
            if (!String.IsNullOrWhiteSpace(stringVal))
            {
                stringVal = stringVal.Trim();
                if (stringVal.Equals("S", StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }
                // Text cells are converted through the injected converter, so number formats it
                // rejects fall through to NaN rather than throwing.
                if (m_converter.TryChangeType(typeCode: TypeCode.Double, value: stringVal, result: out object output))
                {
                    return new ObservationValue(value: (double)output, properties: properties);
                }
                return new ObservationValue(value: Double.NaN, properties: properties);
            }
            return new ObservationValue(value: Double.NaN, properties: properties);
        }

        /// <summary>
        /// A forecast column exists only when the cell right of the data column, on the header's
        /// last row, reads "Is forecast" in any letter case.
        /// </summary>
        static bool HasForecastData(Range data, InHouseSeriesHeader header)
        {
            int headerRow = header.LastHeaderRow;
            int dataColumn = data.Column;
            int maximumNumberOfColumns = data.Application.GetMaximumNumberOfColumns();
            // When the data already sits in the sheet's last column there is no column to its
            // right to inspect.
            if (maximumNumberOfColumns == dataColumn)
            {
                return false;
            }

            string? cellValue = (data.Worksheet.Cells[headerRow, dataColumn + 1] as Range)?.get_Value() as string;
            if (cellValue == null)
            {
                return false;
            }
            if (!cellValue.Equals("Is forecast", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            return true;
        }
    }
}
