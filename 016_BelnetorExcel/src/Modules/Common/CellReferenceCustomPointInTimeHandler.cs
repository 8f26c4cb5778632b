/*
 * Lets a date field hold either a point in time or an Excel cell reference. The handler recognizes
 * reference text with a regex. The static setters first try to parse the text as a point in time
 * in the current culture, fall back to a reference if the handler accepts it, and otherwise throw
 * FormatException. Each setter also sets its UseCellReference flag to show which of the date or
 * the cell is in effect.
 */
using System;
using System.Text.RegularExpressions;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;

namespace Belnetor.Excel.Modules.Common
{
    public sealed class CellReferenceCustomPointInTimeHandler : ICustomPointInTimeHandler
    {
        public string Name => "Reference";

        public string Description => "You may define a cell reference to the current workbook, using standard Excel syntax. You may also paste cell references directly here. for example a cell reference can look like this:\r\n\r\nSheet2$B1 - take date from Sheet2 cell B1\r\nB1 - take date from data set sheet cell B1";

        public bool IsCustomPointInTime(string sample)
        {
            // Null and one-character text are rejected before the regex, so the shortest accepted
            // form is like "B1".
            if (sample == null || sample.Length < 2)
            {
                return false;
            }

            return ExcelCellReference.IsMatch(sample);
        }

        /// <summary>
        /// Any exception from the PointInTime constructor counts as failure, and pointInTime is
        /// then null.
        /// </summary>
        public static bool TryParsePointInTime(string text, out PointInTime pointInTime)
        {
            try
            {
                pointInTime = new PointInTime(text, System.Globalization.CultureInfo.CurrentCulture);
                return true;
            }
            catch (Exception)
            {
                pointInTime = null;
                return false;
            }
        }

        /// <summary>
        /// Matches a dollar sign followed by letters anywhere, e.g. "Sheet2$B1", or at the start,
        /// letters followed by a digit, e.g. "B1". Case is ignored, so "b1" also matches.
        /// </summary>
        private static readonly Regex ExcelCellReference = new Regex(@"\$[A-Z][A-Z]*[0-9]*|^[A-Z][A-Z]*[0-9]", RegexOptions.Singleline | RegexOptions.IgnoreCase);
        public static void SetStartDateOrReference(ICustomPointInTimeHandler instance, IOutputDefinition dataStore, string value)
        {
            // Parsing comes first, so text that is valid both as a date and as a reference is
            // stored as a date.
            if (!TryParsePointInTime(value, out PointInTime startDate))
            {
                if (instance.IsCustomPointInTime(value))
                {
                    dataStore.UseCellReferenceForStartDate = true;
                    dataStore.StartDateCell = value;
                }
                else
                {
                    throw new FormatException(value + " is not recognized as a point in time or a reference to a cell");
                }
            }
            else
            {
                dataStore.UseCellReferenceForStartDate = false;
                dataStore.StartDate = startDate;
            }
        }

        /// <summary>
        /// Same order and outcomes as the start-date setter, applied to the end-date fields.
        /// </summary>
        public static void SetEndDateOrReference(ICustomPointInTimeHandler instance, IOutputDefinition dataStore, string value)
        {
            if (!TryParsePointInTime(value, out PointInTime endDate))
            {
                if (instance.IsCustomPointInTime(value))
                {
                    dataStore.UseCellReferenceForEndDate = true;
                    dataStore.EndDateCell = value;
                }
                else
                {
                    throw new FormatException(value + " is not recognized as a point in time or a reference to a cell");
                }
            }
            else
            {
                dataStore.UseCellReferenceForEndDate = false;
                dataStore.EndDate = endDate;
            }
        }
    }
}
