/*
 * Declares one settable Language value and nothing else.
 */
using ZallaRen.Common.Translations;

namespace ZallaRen.Translations
{
  public interface IDbLanguageConfiguration
  {
    Language Language
    {
      get;
      set;
    }
  }
}
