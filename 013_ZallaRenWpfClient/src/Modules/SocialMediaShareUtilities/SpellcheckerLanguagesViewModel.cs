/*
 * Presents the spellchecker language choices and keeps the chosen language in step with a
 * persisted setting string. The constructor turns that string into an XmlLanguage. An empty string
 * gives the provider's default, "none" gives XmlLanguage.Empty, and an unsupported tag also falls
 * back to the default. The setter writes back the reverse mapping and raises change notifications.
 * The offered list puts a no-spellchecking entry ahead of the provider's languages.
 */
using System.Collections.Generic;
using System.Windows.Markup;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Utilities;
using ZallaRen.Utilities.ValueDescription;
using ZallaRen.WpfClient.Utilities;
using PropertyChangedBase = ZallaRen.Utilities.PropertyChangedBase;
using log4net;

namespace ZallaRen.WpfClient.Modules.SocialMediaShareUtilities
{
    /// <summary>
    /// Provides information about available spellchecker languages and a view on the currently selected language
    /// </summary>
    public sealed class SpellcheckerLanguagesViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Stored in the setting to tell an explicit opt-out apart from an empty setting, which
        /// means use the default.
        /// </summary>
        private const string NoSpellcheckingSetting = "none";

        private readonly ISpellcheckerLanguageProvider m_spellcheckerLanguageProvider;
        private readonly ISpellcheckerState m_state;
        private XmlLanguage m_language;
        
        public SpellcheckerLanguagesViewModel(ISpellcheckerLanguageProvider spellcheckerLanguageProvider, ISpellcheckerState state)
        {
            m_spellcheckerLanguageProvider = spellcheckerLanguageProvider;
            m_state = state;
            var settingsLanguage = m_state.SpellcheckerLanguage;
            if (string.IsNullOrEmpty(settingsLanguage))
                m_language = m_spellcheckerLanguageProvider.DefaultXmlLanguage;
            else if (settingsLanguage == NoSpellcheckingSetting)
                m_language = XmlLanguage.Empty;
            else
                m_language = m_spellcheckerLanguageProvider.IsSupportedLanguage(settingsLanguage)
                    ? XmlLanguage.GetLanguage(settingsLanguage)
                    : m_spellcheckerLanguageProvider.DefaultXmlLanguage;
        }

        /// <summary>
        /// The iterator runs again on every enumeration, so the provider is queried each time the
        /// list is read.
        /// </summary>
        public IEnumerable<ValueDescription<XmlLanguage>> SpellcheckerLanguages
        {
            get
            {
                yield return NoSpellchecking;
                foreach (var language in m_spellcheckerLanguageProvider.SpellingLanguagesWithDescriptions()) 
                    yield return language;
            }
        }

        /// <summary>
        /// Its value is XmlLanguage.Empty, the same value CurrentSpellcheckerLanguage holds when
        /// checking is off.
        /// </summary>
        private static readonly ValueDescription<XmlLanguage> NoSpellchecking = new(XmlLanguage.Empty, "Do not check spelling");

        /// <summary>
        /// The currently selected spellchecker language.
        /// </summary>
        /// <remarks>May be XmlLanguage.Empty if spellchecking should not be done</remarks>
        public XmlLanguage CurrentSpellcheckerLanguage
        {
            get => m_language;
            set
            {
                // Assigning the current language again writes nothing to the state and raises no
                // events.
                if (m_language == value)
                    return;
                // Computed before the assignment, since enablement changes only when moving into
                // or out of Empty. For example, en-US to de-DE raises one notification, while
                // en-US to Empty raises two.
                var fireEnableChanged = m_language == XmlLanguage.Empty || value == XmlLanguage.Empty;
                m_language = value;
                // Empty is persisted as "none" so that the constructor restores the opt-out. Any
                // other language is stored as its IETF tag.
                m_state.SpellcheckerLanguage = m_language == XmlLanguage.Empty ? NoSpellcheckingSetting : m_language.IetfLanguageTag;
                OnPropertyChanged(nameof(CurrentSpellcheckerLanguage));
                if (fireEnableChanged)
                    OnPropertyChanged(nameof(IsSpellcheckingEnabled));
            }
        }

        public bool IsSpellcheckingEnabled => m_language != XmlLanguage.Empty;
    }
}
