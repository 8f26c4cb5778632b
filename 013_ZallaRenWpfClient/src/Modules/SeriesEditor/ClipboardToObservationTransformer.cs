using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Modules.SeriesEditor
{
    /// <summary>
    /// Reads the cells on the clipboard (<see cref="IClipboardDataProvider"/>) as observations: a cell
    /// holding a number in the given culture's format is a value, any other cell a missing value.
    /// Empty rows are left out.
    /// </summary>
    public sealed class ClipboardToObservationTransformer : IClipboardToObservationTransformer
    {
        private readonly IClipboardDataProvider m_clipboardDataProvider;

        public ClipboardToObservationTransformer(IClipboardDataProvider clipboardDataProvider)
        {
            m_clipboardDataProvider = clipboardDataProvider;
        }

        public ClipboardTransformationResult TransformClipboardData(CultureInfo culture)
        {
            var rows = m_clipboardDataProvider.GetClipboardData()
                .Where(row => row.Any(cell => !string.IsNullOrWhiteSpace(cell)))
                .Select(row => (IReadOnlyList<ObservationValue>)row.Select(cell => ToObservation(cell, culture)).ToList())
                .ToList();
            return new ClipboardTransformationResult(rows);
        }

        private static ObservationValue ToObservation(string cell, CultureInfo culture)
            => double.TryParse(cell.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, culture, out var value)
                ? new ObservationValue(value)
                : ObservationValue.Missing;
    }
}
