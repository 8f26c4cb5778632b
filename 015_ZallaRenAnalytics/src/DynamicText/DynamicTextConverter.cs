/*
 * Converts text written for one culture into another. It parses the text with the source culture
 * through the shared provider, then renders the parse again for the target culture, swapping ids
 * as given in the replacement map.
 */
namespace ZallaRen.Analytics.DynamicText
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    /// <summary>
    /// Converts dynamic text between cultures
    /// </summary>
    public sealed class DynamicTextConverter : IDynamicTextConverter
    {
        private readonly DynamicTextProvider m_provider;

        public DynamicTextConverter(DynamicTextProvider provider)
        {
            m_provider = provider;
        }

        public string Convert(string text, CultureInfo sourceCulture, CultureInfo targetCulture, IReadOnlyDictionary<string, string> idReplacements)
        {
            // Null or empty text is returned as it is, without being parsed.
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            var parsedText = m_provider.Parse(new ParseConfiguration { Culture = sourceCulture, FailFast = true }, text);
            // Any parse error returns the original text unchanged, so a bad placeholder never
            // yields a half-converted result.
            return parsedText.Errors.Count > 0
                       ? text
                       : parsedText.Replace(targetCulture, idReplacements);
        }
    }
}
