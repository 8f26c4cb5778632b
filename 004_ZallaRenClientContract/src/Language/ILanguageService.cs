/*
 * Asynchronously sets or reads the current Language value.
 */
namespace ZallaRen.ClientContract.Language;

using System.Threading.Tasks;
using ZallaRen.Common.Translations;

public interface ILanguageService
{
    Task SetCurrentLanguage(Language newLang);
    Task<Language> GetCurrentLanguage();
}
