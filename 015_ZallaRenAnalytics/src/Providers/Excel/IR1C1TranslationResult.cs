/*
 * Result of a cell reference translation: success flag, row, column text and number.
 */
namespace ZallaRen.Analytics.Providers.Excel
{
    public interface IR1C1TranslationResult
    {
        bool Success { get; }
        int Row { get; }
        string Column { get; }
        int ColumnNumber { get; }
    }
}
