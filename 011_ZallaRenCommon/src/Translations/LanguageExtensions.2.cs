/*
 * Maps each Language value to its code from Constants.Codes; any value other than English, Chinese
 * or Japanese throws InvalidOperationException.
 */
using System;

namespace ZallaRen.Common.Translations
{
   public static class LanguageExtensions
   {
      public static string GetCode(this Language language)
      {
         return language switch
         {
            Language.English => Constants.Codes.English,
            Language.Chinese => Constants.Codes.Chinese,
            Language.Japanese => Constants.Codes.Japanese,
            _ => throw new InvalidOperationException()
         };
      }
   }
}
