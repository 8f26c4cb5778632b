/*
 * Converts dynamic text from a source culture to a target culture, taking an id-replacement map.
 */
using System.Collections.Generic;
using System.Globalization;

namespace ZallaRen.Analytics.DynamicText
{
    public interface IDynamicTextConverter
    {
        string Convert(string text, CultureInfo sourceCulture, CultureInfo targetCulture,
            IReadOnlyDictionary<string, string> idReplacements);
    }
}
