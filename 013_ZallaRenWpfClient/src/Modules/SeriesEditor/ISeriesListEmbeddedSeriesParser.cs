/*
 * Parses series from the clipboard asynchronously. getUniqueName receives a set of strings and
 * returns a name asynchronously. The culture parameter is optional and defaults to null.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Modules.SeriesEditor
{
    public interface ISeriesListEmbeddedSeriesParser
    {
        Task<IReadOnlyCollection<Series>> ParseSeriesFromClipboard(System.Func<System.Collections.Generic.HashSet<string>, System.Threading.Tasks.Task<string>> getUniqueName, CultureInfo culture = null);
    }
}
