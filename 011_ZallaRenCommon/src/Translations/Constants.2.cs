/*
 * Holds the language code strings and the translation count, which equals the number of Language
 * enum values.
 */
using System;

namespace ZallaRen.Common.Translations
{
   public static class Constants
   {
      public static class Codes
      {
         public const String English = "en";
         public const String Chinese = "zh";
         public const String Japanese = "jp";
      }

      public static readonly Int32 MaxNofTranslations = EnumPoly.GetValues<Language>().Length;
   }
}
