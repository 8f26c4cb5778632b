/*
 * Spell-checker language support: the default language as a tag and as an XmlLanguage, support
 * checks for either form, language lists with or without descriptions, and a flag for a failed
 * spell-checker load.
 */
using System.Collections.Generic;
using System.Windows.Markup;

namespace ZallaRen.WpfClient.Utilities
{
    using ZallaRen.AnalyticsProperties;

    public interface ISpellcheckerLanguageProvider
    {
        string DefaultLanguage { get; }

        XmlLanguage DefaultXmlLanguage { get; }

        bool IsSupportedLanguage( string languageTag );

        bool IsSupportedLanguage( XmlLanguage languageTag );

        IEnumerable<string> SpellingLanguages();

        IEnumerable<ValueDescription<XmlLanguage>> SpellingLanguagesWithDescriptions();

        bool FailedToLoadSpellChecker { get; }
    }
}
