/*
 * Async contract for joining title attribute values into one title string. The plain AssembleTitle
 * variants take an optional language and return a string; the AssembleTitleWithTranslation
 * variants take no language and return a StringWithTranslation. All four take format and
 * frequency-language providers and a cancellation token, and each pair has a version with an
 * explicit separator.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;

namespace ZallaRen.Common.Utilities;

public interface ITitleGeneratorBase
{
  Task<string> AssembleTitle(
    IEnumerable<TitleValue> titleAttributeValues,
    Language? language,
    System.IFormatProvider formatProvider,
    IFrequencyLanguageProvider frequencyLanguageProvider,
    CancellationToken cancellationToken);

  /// <summary>
  /// Same as the overload above, with a caller-given separator string.
  /// </summary>
  Task<string> AssembleTitle(
    IEnumerable<TitleValue> titleAttributeValues,
    string separator,
    Language? language,
    System.IFormatProvider formatProvider,
    IFrequencyLanguageProvider frequencyLanguageProvider,
    CancellationToken cancellationToken);

  Task<StringWithTranslation> AssembleTitleWithTranslation(
    IEnumerable<TitleValue> titleAttributeValues,
    System.IFormatProvider formatProvider,
    IFrequencyLanguageProvider frequencyLanguageProvider,
    CancellationToken cancellationToken);

  Task<StringWithTranslation> AssembleTitleWithTranslation(
    IEnumerable<TitleValue> titleAttributeValues,
    string separator,
    System.IFormatProvider formatProvider,
    IFrequencyLanguageProvider frequencyLanguageProvider,
    CancellationToken cancellationToken);
}
