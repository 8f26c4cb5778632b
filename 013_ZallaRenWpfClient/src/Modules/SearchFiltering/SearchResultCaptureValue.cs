/*
 * Stores a single value as a type tag plus invariant-culture text and restores it later. Create
 * sets the tag from the runtime type and ToObject parses by that tag, so the tag strings in both
 * switches must match.
 */
using System;
using System.Globalization;

namespace ZallaRen.WpfClient.Modules.SearchFiltering;

public sealed record SearchResultCaptureValue(string Type, string Value)
{
    public static SearchResultCaptureValue Create(object? value)
    {
        // Numbers use invariant culture, a double uses the R format so its text parses back to the
        // same double, and a date uses the O format. A StringWithTranslation keeps only its
        // English text, and any type not listed throws NotSupportedException.
        return value switch
        {
            string text => new SearchResultCaptureValue("String", text),
            int number => new SearchResultCaptureValue("Int32", number.ToString(CultureInfo.InvariantCulture)),
            long number => new SearchResultCaptureValue("Int64", number.ToString(CultureInfo.InvariantCulture)),
            double number => new SearchResultCaptureValue("Double", number.ToString("R", CultureInfo.InvariantCulture)),
            decimal number => new SearchResultCaptureValue("Decimal", number.ToString(CultureInfo.InvariantCulture)),
            bool boolean => new SearchResultCaptureValue("Boolean", boolean ? "true" : "false"),
            DateTime date => new SearchResultCaptureValue("DateTime", date.ToString("O", CultureInfo.InvariantCulture)),
            Common.Translations.StringWithTranslation text => new SearchResultCaptureValue("StringWithTranslation", text.English),
            _ => throw new NotSupportedException($"Capturing values of type '{value.GetType().FullName}' is not supported.")
        };
    }

    public object? ToObject()
    {
        // Parsing mirrors Create: RoundtripKind restores the date Kind written by the O format, a
        // StringWithTranslation is rebuilt from its English text with null as the second argument,
        // and an unknown tag throws.
        return Type switch
        {
            "String" => Value,
            "Int32" => int.Parse(Value, CultureInfo.InvariantCulture),
            "Int64" => long.Parse(Value, CultureInfo.InvariantCulture),
            "Double" => double.Parse(Value, CultureInfo.InvariantCulture),
            "Decimal" => decimal.Parse(Value, CultureInfo.InvariantCulture),
            "Boolean" => bool.Parse(Value),
            "DateTime" => DateTime.Parse(Value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
            "StringWithTranslation" => new Common.Translations.StringWithTranslation(Value, null),
            _ => throw new NotSupportedException($"Captured value type '{Type}' is not supported.")
        };
    }
}
