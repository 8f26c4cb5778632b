/*
 * Picks the text a group description shows: its translation for the database language when an
 * accessor is given, otherwise English; ToString returns that same text.
 */
using ZallaRen.Common.Translations;
using ZallaRen.Translations;

namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// The description a group of entities shows, in the language of the database.
    /// </summary>
    public sealed class EntityGroupDescription
    {
        private readonly IDbLanguageAccessor m_dbLanguageAccessor;

        public EntityGroupDescription(StringWithTranslation description, IDbLanguageAccessor dbLanguageAccessor)
        {
            DescriptionWithTranslation = description;
            m_dbLanguageAccessor = dbLanguageAccessor;
        }

        public StringWithTranslation DescriptionWithTranslation { get; }

        /// <summary>
        /// English is used both when there is no accessor and when GetTranslation returns null for
        /// the language.
        /// </summary>
        public string Description => (m_dbLanguageAccessor != null ? DescriptionWithTranslation.GetTranslation(m_dbLanguageAccessor.Language) : null)
            ?? DescriptionWithTranslation.English;

        public override string ToString() => Description;
    }
}
