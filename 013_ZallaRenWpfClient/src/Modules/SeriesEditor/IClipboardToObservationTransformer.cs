/*
 * Turns clipboard data into a ClipboardTransformationResult, parsing with the given culture.
 */
using ZallaRen.Common.Entities;

using System.Globalization;

namespace ZallaRen.WpfClient.Modules.SeriesEditor
{
    public interface IClipboardToObservationTransformer
    {
        ClipboardTransformationResult TransformClipboardData(CultureInfo culture);
    }
}
