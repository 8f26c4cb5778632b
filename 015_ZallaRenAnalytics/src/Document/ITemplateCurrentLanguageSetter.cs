/*
 * Sets the language on the given manuscript properties.
 */
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Document
{
    public interface ITemplateCurrentLanguageSetter
    {
        void SetLanguage(ManuscriptPropertiesBase properties);
    }
}
