/*
 * Re-renders dynamic text for another culture through the injected DynamicTextProvider. The text
 * is parsed with the source culture and rebuilt with the target culture and optional id
 * replacements. Any input that cannot be converted is returned unchanged.
 */
using System.Collections.Generic;
using System.Globalization;

namespace ZallaRen.Analytics.DynamicText;

public sealed class DynamicTextConverter(DynamicTextProvider provider) : IDynamicTextConverter
{
    private readonly DynamicTextProvider m_provider = provider;

    public string Convert(string? text, CultureInfo? sourceCulture, CultureInfo targetCulture,
        IReadOnlyDictionary<string, string>? idReplacements)
    {
        // A null or empty input comes back as it is, so a null text returns null.
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }

        // FailFast is set, and any parse error makes the method return the original text instead
        // of a partial conversion.
        var parsed = m_provider.Parse(new ParseConfiguration { Culture = sourceCulture, FailFast = true }, text);
        if (parsed.Errors.Count > 0)
        {
            return text;
        }

        return parsed.Replace(targetCulture, idReplacements);
    }
}
