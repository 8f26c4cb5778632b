using ZallaRen.Common;
using ZallaRen.Common.Translations;
using System.Text.Json.Serialization;

namespace ZallaRen.ClientContract.Settings;

/// <summary>
/// Settings for the language.
/// </summary>
public sealed record LanguageSettings(ZallaRen.Common.Translations.Language CurrentLanguage) : ClientContractSettings()
{}
