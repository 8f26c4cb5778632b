/*
 * Declares two mutable lists of recent search phrases, one general and one for files.
 */
using System.Collections.Generic;
using ZallaRen.Settings2;

namespace ZallaRen.RecentSearches
{
  public interface IRecentSearchPhraseSettings
  {
    IList<string> SearchPhrases
    {
      get;
    }

    IList<string> FileSearchPhrases
    {
      get;
    }
  }
}
