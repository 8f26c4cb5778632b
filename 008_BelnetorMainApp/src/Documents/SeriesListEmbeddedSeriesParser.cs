/*
 * Turns the clipboard's Unicode text, split into rows of cells by ClipboardHelper, into series.
 * Each column whose cell matches the culture's short date pattern becomes a SeriesDataSet. The
 * non-date cells to the right of that column on the same row are parsed as observations for that
 * date. An optional first row of text supplies descriptions. After parsing, each data set
 * transposes its rows so that every cell position becomes one series, and names are drawn one at a
 * time through the supplied callback.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using ZallaRen;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Modules.SeriesEditor;
using ZallaRen.WpfClient.Utilities;
using JetBrains.Annotations;
using ZallaRen.Common.Entities;

namespace Belnetor.MainApp.Documents;

/// <summary>
/// Parses embedded series in clipboard.
/// </summary>
[UsedImplicitly]
public sealed class SeriesListEmbeddedSeriesParser : ISeriesListEmbeddedSeriesParser
{
    private readonly IClipboardAccessor m_clipboardAccessor;

    public SeriesListEmbeddedSeriesParser(IClipboardAccessor clipboardAccessor)
    {
        m_clipboardAccessor = clipboardAccessor;
    }

    public async Task<IReadOnlyCollection<Series>?> ParseSeriesFromClipboard(Func<HashSet<string>, Task<string>> getUniqueName, CultureInfo? culture = null)
    {
        var dataObject = m_clipboardAccessor.GetClipboardDataObject();
        // Returns null when there is no clipboard data or it has no Unicode text. Text that holds
        // no date cells yields an empty list instead.
        if (dataObject == null || dataObject.GetData(DataFormats.UnicodeText) is not string excelData)
        {
            return null;
        }

        culture ??= CultureInfo.CurrentCulture;
        IList<string>? descriptions = null;
        var dataSets = new Dictionary<int, SeriesDataSet>();
        // Counts non-empty rows only, because empty rows return before the increment, so the
        // description row can only be the first non-empty row.
        var rowIndex = 0;
        ClipboardHelper.ParseTextFormat(excelData, row =>
        {
            if (row.None())
            {
                return;
            }

            // Holds the date of the latest date cell seen in this row; DateTime.MinValue means no
            // date is in effect, and value cells are then ignored.
            var isDate = DateTime.MinValue;
            SeriesDataSet? dataSet = null;
            for (var colIndex = 0; colIndex < row.Count; colIndex++)
            {
                var value = row[colIndex];

                // Example: a row whose column 0 matches the short date pattern, followed by 1.5
                // and 2.0, opens a data set for column 0 and adds 1.5 and 2.0 at positions 0 and 1
                // under that date.
                if (DateTime.TryParseExact(value, culture.DateTimeFormat.ShortDatePattern, culture, DateTimeStyles.None, out var parsed))
                {
                    isDate = parsed;
                    // Data sets are keyed by the date's column, so later rows with a date in the
                    // same column add to the same set, while a date in a new column opens another
                    // set.
                    if (!dataSets.TryGetValue(colIndex, out dataSet))
                    {
                        dataSet = new SeriesDataSet(descriptions, colIndex);
                        dataSets.Add(colIndex, dataSet);
                    }
                }
                else
                {
                    // A non-date cell in a known date column, such as a blank, ends the current
                    // date, so the cells after it in the row are ignored until another date cell
                    // appears.
                    if (dataSets.ContainsKey(colIndex))
                    {
                        isDate = DateTime.MinValue;
                        continue;
                    }
                        
                    // On the first non-empty row, a non-date cell met before any date cell makes
                    // the whole row the description list and stops processing that row.
                    if (rowIndex == 0 && dataSet == null)
                    {
                        descriptions = row;
                        rowIndex++;
                        return;
                    }

                    // Cells before the first date cell of a row end up here and are dropped.
                    if (isDate == DateTime.MinValue)
                    {
                        continue;
                    }

                    var obs = ObservationRow.ParseObservation(value);
                    if (obs.Properties.HasFlag(ObservationProperties.Skip))
                    {
                        // Skipped cells are stored as null so column positions stay aligned;
                        // they are later dropped instead of becoming values.
                        dataSet?.Add(isDate, null);
                    }
                    else
                    {
                        dataSet?.Add(isDate, obs);
                    }
                }
            }
            rowIndex++;
        });

        var series = new List<Series>();
        foreach (var dataSet in dataSets.Values)
        {
            // Data sets are converted one after another, so one set's naming finishes before the
            // next set starts.
            series.AddRange(await dataSet.ToSeries(getUniqueName).ConfigureAwait(false));
        }

        return series;
    }

    /// <summary>
    /// Collects the observations of one date column: for each date, the values of the cells to its
    /// right in order, with null marking skipped cells.
    /// </summary>
    private sealed class SeriesDataSet
    {
        private readonly IList<string>? m_descriptions;
        private readonly int m_startIndex;
        /// <summary>
        /// Maps each date to that row's values by position; position i later becomes series i.
        /// </summary>
        private readonly Dictionary<DateTime, List<ObservationValue?>> m_observations = new();
        private readonly AsyncLock m_asyncLock = new();

        /// <param name="descriptions">If sent then the first index in descriptions should be the description of embedded series located at index `<paramref name="startIndex"/>`.</param>
        public SeriesDataSet(IList<string>? descriptions, int startIndex)
        {
            m_descriptions = descriptions;
            m_startIndex = startIndex;
        }

        public void Add(DateTime date, ObservationValue? value)
        {
            if (!m_observations.TryGetValue(date, out var items))
            {
                items = [];
                m_observations.Add(date, items);
            }
            items.Add(value);
        }

        /// <summary>
        /// Builds one series per non-empty position. Because Select assigns i before Where filters,
        /// each position keeps its original index, so descriptions and fallback names stay tied to
        /// the column.
        /// </summary>
        public async Task<IEnumerable<Series>> ToSeries(Func<HashSet<string>, Task<string>> getUniqueName)
        {
            var primNames = new HashSet<string>();
            // A position whose cells were all skipped holds no values and makes no series.
            return await Task.WhenAll(GetObservationValues().Select((value, i) => (value, i)).Where(x => x.value.Count > 0).Select(async x =>
            {
                var (value, i) = x;
                string primName;
                // The lock makes the callback calls run one at a time, so each name is produced
                // only after the previous one is in primNames. That set holds only the names made
                // for this data set.
                using (await m_asyncLock.LockAsync().ConfigureAwait(false))
                {
                    primName = await getUniqueName(primNames).ConfigureAwait(false);
                    primNames.Add(primName);
                }

                var attributes = new MetaAttributeCollection
                {
                    { "PrimName", primName },
                    { "Description", get_description(i + 1) },
                }.MakeReadOnly();
                return new Series(primName, primName, value, attributes);
            })).ConfigureAwait(false);

            string get_description(int index)
            {
                // Looks up the header cell at startIndex + index. Example: for a date column at 2,
                // the first position (i = 0, index 1) reads descriptions[3], the column right
                // after the date; if that cell is missing or blank, the name falls back to s1.
                var d = m_descriptions != null && m_descriptions.Count > index + m_startIndex
                    ? m_descriptions[index + m_startIndex]
                    : null;
                if (d.IsNullOrWhiteSpace())
                {
                    d = "s" + index;
                }
                return d;
            }
        }

        /// <summary>
        /// Transposes the per-date lists into per-position lists of (date, value) pairs, visiting
        /// dates in the dictionary's enumeration order.
        /// </summary>
        private IReadOnlyCollection<List<(DateTime IsADate, ObservationValue Value)>> GetObservationValues()
        {
            var observations = new List<List<(DateTime IsADate, ObservationValue Value)>>();
            foreach (var dateTime in m_observations.Keys)
            {
                var items = m_observations[dateTime];
                for (var index = 0; index < items.Count; index++)
                {
                    var observationValue = items[index];
                    // Null entries are skipped; missing lists up to the index are created so
                    // later values keep their position.
                    if (observationValue.HasValue)
                    {
                        var valueTuple = (IsADate: dateTime, Value: observationValue.Value);
                        List<(DateTime IsADate, ObservationValue Value)> valueList;
                        if (observations.Count > index)
                        {
                            valueList = observations[index];
                        }
                        else
                        {
                            while (observations.Count <= index)
                            {
                                observations.Add(new List<(DateTime IsADate, ObservationValue Value)>());
                            }
                            valueList = observations[index];
                        }

                        valueList.Add(valueTuple);
                    }
                }
            }

            return observations;
        }
    }
}
