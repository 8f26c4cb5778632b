/*
 * Event carrying the new language after an external language change.
 */
using ZallaRen.Common.Translations;

namespace ZallaRen.ClientContract.Events
{
    public record ExternalLanguageChangedEvent(ZallaRen.Common.Translations.Language NewLanguage);

}
