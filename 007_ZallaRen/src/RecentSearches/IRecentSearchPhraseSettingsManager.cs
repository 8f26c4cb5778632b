/*
 * Declares reading recent searches and adding a search term, both asynchronously.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.RecentSearches
{
  public interface IRecentSearchPhraseSettingsManager
  {
    Task<IEnumerable<string>> GetRecentSearches();

    Task AddSearchTerm(string search);
  }
}
