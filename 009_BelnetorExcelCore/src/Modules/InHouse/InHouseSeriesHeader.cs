/*
 * Reads a block of header cells from an Excel worksheet and, on demand, the dates listed below the
 * last header. The constructor indexes each non-blank header cell by its trimmed text. The first
 * read of StartRowForDates, Dates or HasDateColumn scans the sheet once, as it is at that moment,
 * taking date cells directly and text through the supplied converter.
 */
using ZallaRen.Common;
using Microsoft.Office.Interop.Excel;
using Range = Microsoft.Office.Interop.Excel.Range;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Belnetor.Excel.Core.Modules.InHouse
{
    public sealed class InHouseSeriesHeader
    {
        /// <summary>
        /// TryParseDate adds one day to DateTime cell values on or before this day, the span
        /// affected by Excel counting 1900 as a leap year.
        /// </summary>
        private static readonly DateTime Excel1900DateBugEnd = new DateTime(1900, 2, 28);
        private readonly IConverter m_converter;

        private readonly Dictionary<string, Range> m_headers = new Dictionary<string, Range>();
        private readonly List<DateTime> m_dates = new List<DateTime>();
        /// <summary>
        /// Set only after a scan succeeds; if ParseDates throws, the next property read scans
        /// again.
        /// </summary>
        private bool m_dateInitialized;
        private bool m_hasDateColumn;
        private int m_startRowForDates;

        public InHouseSeriesHeader(IList<Range> headers, IConverter converter)
        {
            ArgumentNullExceptionEx.ThrowIfNull(headers, nameof(headers));
            // A list of only blank cells passes this check, but ParseHeader then stores nothing
            // and Last() throws InvalidOperationException.
            if (headers.Count == 0)
            {
                throw new ArgumentException("The list can not be empty", nameof(headers));
            }

            m_converter = converter;
            ParseHeader(headers);
        }

        public IEnumerable<string> Headers => m_headers.Keys;

        public int LastHeaderRow { get; private set; }

        public int StartRowForDates
        {
            get
            {
                if (!m_dateInitialized)
                {
                    ParseDates(m_headers.Values.Last());
                }

                return m_startRowForDates;
            }
        }

        public IEnumerable<DateTime> Dates
        {
            get
            {
                if (!m_dateInitialized)
                {
                    ParseDates(m_headers.Values.Last());
                }

                return m_dates;
            }
        }

        public bool TryGetRowNumberForHeader(string headerName, out int row)
        {
            row = 0;
            // Keys are stored trimmed and compared case-sensitively, so " Sales" or "sales" does
            // not match "Sales".
            if (!m_headers.ContainsKey(headerName))
            {
                return false;
            }

            row = m_headers[headerName].Row;
            return true;
        }

        /// <summary>
        /// True only when two or more dates were read; one date alone is not treated as a column.
        /// </summary>
        public bool HasDateColumn
        {
            get
            {
                if (!m_dateInitialized)
                {
                    ParseDates(m_headers.Values.Last());
                }

                return m_hasDateColumn;
            }
        }

        private void ParseHeader(IEnumerable<Range> headers)
        {
            foreach (Range header in headers)
            {
                // Blank or non-string text is skipped, so blank cells in the block leave no entry.
                string headerAsString = header.Text as string;
                if (string.IsNullOrWhiteSpace(headerAsString))
                {
                    continue;
                }

                try
                {
                    headerAsString = headerAsString.Trim();
                    // Add throws ArgumentException for a repeated key, e.g. "Sales" and " Sales "
                    // after trimming; the catches rethrow its subclass ArgumentNullException
                    // unchanged and wrap the rest as duplicates.
                    m_headers.Add(headerAsString, header);
                }
                catch (ArgumentNullException)
                {
                    throw;
                }
                catch (ArgumentException ex)
                {
                    throw new ArgumentException("Duplicate header name found: " + headerAsString, nameof(headers), ex);
                }
            }

            LastHeaderRow = m_headers.Values.Last().Row;
        }

        private void ParseDates(Range lastHeader)
        {
            int headerCol = lastHeader.Column;
            Range usedRange = lastHeader.Worksheet.UsedRange;
            // Last used row: a used range starting on row 3 with 10 rows ends on row 12.
            int lastDateRow = usedRange.Row + usedRange.Rows.Count - 1;

            DateTime tmpDateTime = DateTime.MaxValue;
            // Only the ten cells directly below the last header are searched for the first date;
            // finding none leaves the start row at zero.
            Range dateRange = lastHeader.Worksheet.Range[
                lastHeader.Offset[1, 0],
                lastHeader.Offset[10, 0]];

            foreach (Range dateCheck in dateRange.Cells)
            {
                if (TryParseDate(dateCheck.Value, out tmpDateTime))
                {
                    m_startRowForDates = dateCheck.Row;
                    break;
                }
            }

            if (m_startRowForDates == 0)
            {
                const string errMsg = "No valid start date could be found in range [{0}].\n" +
                                      "A common cause of this error is that the cells contain text and not dates.";
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture, errMsg, dateRange.Address));
            }

            // There is only one date, no dates column.
            if ((lastDateRow == m_startRowForDates) && (tmpDateTime < DateTime.MaxValue))
            {
                // The only date sits on the last used row; tmpDateTime still holds the value
                // parsed in the search.
                m_dates.Add(tmpDateTime);
            }
            else
            {
                // read exactly until the last row
                for (int i = m_startRowForDates; i <= lastDateRow; i++)
                {
                    object value = lastHeader.Worksheet.Cells[i, headerCol].Value;
                    if (!IsValidValue(value))
                    {
                        break;
                    }

                    if (!TryParseDate(value, out tmpDateTime))
                    {
                        break;
                    }

                    m_dates.Add(tmpDateTime);
                }
            }

            if (m_dates.Count > 1)
            {
                m_hasDateColumn = true;
            }

            m_dateInitialized = true;
        }

        /// <summary>
        /// Null, DBNull and an empty string end the date column.
        /// </summary>
        private static bool IsValidValue(object value)
        {
            if (value == null)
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

        private bool TryParseDate(object excelValue, out DateTime parsedDate)
        {
            // Cell values already typed DateTime are used directly; a plain number is neither
            // DateTime nor string and fails.
            if (excelValue is DateTime)
            {
                DateTime excelDate = (DateTime)excelValue;
                parsedDate = excelDate;
                if (parsedDate <= Excel1900DateBugEnd)
                {
                    parsedDate = parsedDate.AddDays(1);
                }

                return true;
            }

            string dateText = excelValue as string;
            object o;
            // Text is parsed by the converter and its result is cast to DateTime.
            if (!string.IsNullOrEmpty(dateText) && m_converter.TryChangeType(TypeCode.DateTime, dateText, out o))
            {
                parsedDate = (DateTime)o;
                return true;
            }

            parsedDate = DateTime.MaxValue;
            return false;
        }
    }
}
