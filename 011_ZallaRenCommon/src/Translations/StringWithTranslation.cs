/*
 * Holds a required English string and an optional Chinese translation, with factories that build
 * one from language–text pairs, an async per-language callback, or a plain string. Lookups fall
 * back to English when Chinese is missing, and Japanese always resolves to English. Transform and
 * combine helpers keep a missing Chinese side missing unless the other operand supplies one, and
 * ordering compares English before Chinese.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace ZallaRen.Common.Translations;

public sealed record StringWithTranslation : IComparable {
    /// <summary>
    /// Shared instance with an empty English string and no Chinese.
    /// </summary>
    public static StringWithTranslation Empty { get; } = new StringWithTranslation(string.Empty);

    [JsonConstructor]
    public StringWithTranslation(string English, string? Chinese = null) {
        this.English = English;
        this.Chinese = Chinese;
    }

    public string English { get; init; }

    public string? Chinese { get; init; }

    /// <summary>
    /// Lets the enumerable constructor chain through the tuple returned by FindTranslations, since
    /// a constructor initializer can only call one other constructor.
    /// </summary>
    private StringWithTranslation((string English, string? Chinese) translations) : this(translations.English,
        translations.Chinese) {
    }

    public StringWithTranslation(IEnumerable<(Language Language, string Text)> langAndDisplayUnits) : this(
        FindTranslations(langAndDisplayUnits)) {
    }

    private static (string English, string? Chinese) FindTranslations(
        IEnumerable<(Language Language, string Text)> langAndDisplayUnits) {
        string? english = null;
        string? chinese = null;
        // When a language repeats, the last pair wins, so [(English,"a"),(English,"b")] gives "b";
        // pairs for any other language are ignored.
        foreach ((var lang, string unit) in langAndDisplayUnits) {
            switch (lang) {
            case Language.English:
                english = unit;

                break;
            case Language.Chinese:
                chinese = unit;

                break;
            }
        }

        // A sequence with only Chinese pairs, or an empty one, fails here.
        if (english is null) throw new ArgumentException("English translation is required.", nameof(langAndDisplayUnits));

        return (english, chinese);
    }

    /// <summary>
    /// Awaits func once per listed language, in order and one at a time, even for languages whose
    /// text is then discarded; an empty list or one without English or Chinese yields null.
    /// </summary>
    public static async Task<StringWithTranslation?> CreateAsync(IReadOnlyCollection<Language> languages,
        Func<Language, ValueTask<string>> func) {
        string? english = null;
        string? chinese = null;
        foreach (var language in languages) {
            string text = await func(language).ConfigureAwait(false);
            switch (language) {
            case Language.English:
                english = text;

                break;
            case Language.Chinese:
                chinese = text;

                break;
            }
        }

        if ((english, chinese) is (null, null)) return null;

        // Reached with only Chinese set, this throws instead of returning null.
        return new StringWithTranslation(
            english ?? throw new ArgumentOutOfRangeException(nameof(languages), "English translation is required."),
            chinese);
    }

    /// <summary>
    /// Empty or whitespace Chinese is stored as null, so HasTranslation stays false for it.
    /// </summary>
    public static StringWithTranslation CreateWithWhiteSpaceAsNulll(string english, string? chinese)
        => new(english, string.IsNullOrWhiteSpace(chinese) ? null : chinese);

    /// <summary>
    /// A plain string becomes an English-only value; any other type, or null, gives null.
    /// </summary>
    public static StringWithTranslation? AsStringWithTranslation(object? value) =>
        value switch {
            StringWithTranslation stringWithTranslation => stringWithTranslation,
            string text => new StringWithTranslation(text),
            _ => null
        };

    public bool Contains(string text, StringComparison comparison)
        => English.Contains(text, comparison) || Chinese?.Contains(text, comparison) == true;

    public bool StartsWith(string text, StringComparison comparison)
        => English.StartsWith(text, comparison) || Chinese?.StartsWith(text, comparison) == true;

    [JsonIgnore]
    public string Default => English;

    /// <summary>
    /// Chinese falls back to English when absent, so this never returns null for the listed
    /// languages.
    /// </summary>
    public string? GetTranslation(Language language) =>
        language switch {
            Language.English => English,
            Language.Chinese => Chinese ?? English,
            Language.Japanese => English
        };

    public bool HasTranslation() => Chinese is not null;

    public bool HasTranslation(Language language) =>
        language switch {
            Language.English => true,
            Language.Chinese => Chinese is not null,
            Language.Japanese => false
        };

    /// <summary>
    /// English is implied and never listed; only Chinese appears, and only when present.
    /// </summary>
    [JsonIgnore]
    public List<Language> AvailableTranslations {
        get {
            if (Chinese is not null) return new List<Language>(1) { Language.Chinese };

            return new List<Language>();
        }
    }

    public static readonly Language[] Languages = { Language.English, Language.Chinese };

    /// <summary>
    /// Values that are not StringWithTranslation, including strings, pass through unchanged.
    /// </summary>
    public static object? GetTranslation(object? value, Language language) =>
        value is StringWithTranslation stringWithTranslation ? stringWithTranslation.GetTranslation(language) ?? string.Empty : value;

    public StringWithTranslation GetPrefixed(string prefix) => Apply(s => prefix + s);
    public StringWithTranslation GetSuffixed(string suffix) => Apply(s => s + suffix);

    /// <summary>
    /// func runs on Chinese only when it exists, so a missing translation stays missing.
    /// </summary>
    public StringWithTranslation Apply(Func<string, string> func) =>
        new(func(English), Chinese is null ? null : func(Chinese));

    public StringWithTranslation AppendTranslations(StringWithTranslation? other, Func<string, string, string> aggregator){
        if (other is null) return this;

        // Either side's missing Chinese is filled by its English, e.g. ("Red","红") joined with
        // ("Car",null) by " " gives Chinese "红 Car" and English "Red Car"; Chinese stays null only
        // if both lack it.
        string? chinese = (Chinese is null && other.Chinese is null)
            ? null
            : aggregator(Chinese ?? English, other.Chinese ?? other.English);

        return new StringWithTranslation(aggregator(English, other.English), chinese);
    }

    public StringWithTranslation AppendTranslations(StringWithTranslation? other, string separator)
        => AppendTranslations(other, (t, o) => t + separator + o);

    /// <summary>
    /// For Chinese "红", English "Red" and separation " / " this gives "红 / Red"; English, or a
    /// language without a translation, gives just "Red".
    /// </summary>
    public string BuildTranslationAndEnglishDescription(Language language, string separation) {
        StringBuilder sb = StringBuilderCache.GetOrCreate();

        if (language != Language.English && HasTranslation(language)) {
            sb.Append(GetTranslation(language)).Append(separation);
        }

        sb.Append(English);

        return sb.GetStringAndReturn();
    }

    /// <summary>
    /// Orders ordinally by English, then by Chinese; a string is compared against English alone,
    /// and any other object, including null, sorts before this one.
    /// </summary>
    public int CompareTo(object? obj) {
        if (obj is StringWithTranslation other) {
            int result = string.CompareOrdinal(English, other.English);
            if (result != 0) return result;

            return string.CompareOrdinal(Chinese, other.Chinese);
        }

        if (obj is string str) return string.CompareOrdinal(English, str);

        return 1;
    }


    /// <summary>
    /// Passes null through instead of building an instance with a null English.
    /// </summary>
    public static StringWithTranslation? NewOrNull(string? english) => english is null ? null : new(english);

    public void Deconstruct(out string English, out string? Chinese) {
        English = this.English;
        Chinese = this.Chinese;
    }
}
