/*
 * Declares the current Language, whether it is translated, the available languages, and a
 * subscription whose asynchronous callback receives a DbLanguageAccessor.ChangedEventPayload.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Common.Translations;

namespace ZallaRen.Translations
{
  public interface IDbLanguageAccessor
  {
    bool IsTranslated
    {
      get;
    }

    Language Language
    {
      get;
    }

    IReadOnlyCollection<Language> AvailableLanguages();

    void Subscribe(Func<DbLanguageAccessor.ChangedEventPayload, Task> action);
  }
}
