/*
 * Translates a reference string using caller-supplied row and column letters.
 */
namespace ZallaRen.Analytics.Providers.Excel
{
    public interface IR1C1Translator
    {
        IR1C1TranslationResult Translate(string value, string rowLetter, string columnLetter);
    }
}
