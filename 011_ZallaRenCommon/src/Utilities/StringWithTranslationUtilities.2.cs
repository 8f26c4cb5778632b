/*
 * Builds tab-separated text tables from rows of translated strings, and merges three translated
 * strings into one. GetTranslationsTable runs every column selector on each row and records
 * whether any cell holds the requested language, which decides between a plain English table and
 * one with a leading Language column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;

namespace ZallaRen.Common.Utilities
{
   public static class StringWithTranslationUtilities
   {
      const string Tab = "\t";

      public static string GetTranslationsTable<TDto>(Language language, IEnumerable<TDto> rowDtos, params (string Name, Func<TDto, StringWithTranslation> Selector)[] columns)
      {
         var shouldHaveLangColumn = false;

         // ToList runs every selector here, so shouldHaveLangColumn is final before the test
         // below; a null selector result leaves that cell null.
         var contentList = rowDtos.Select(dto =>
         {
            var rowContent = new StringWithTranslation[columns.Length];

            // ReSharper disable once ForCanBeConvertedToForeach
            for (var c = 0; c < columns.Length; c++)
            {
               var translation = columns[c].Selector(dto);

               if (translation != null)
               {
                  rowContent[c] = translation;
                  shouldHaveLangColumn |= translation.HasTranslation(language);
               }
            }
            return rowContent;
         }).ToList();

         // An empty rowDtos makes this index throw ArgumentOutOfRangeException.
         var headerContent = contentList[0];
         if (!shouldHaveLangColumn)
         {
            // No translations at all
            return $"{columns.Select(column => column.Name).JoinStrings(Tab)}"
               + $"{Environment.NewLine}"
               + $"{contentList.Select(GetEnglishRow<TDto>).JoinStrings(Environment.NewLine)}";
         }

         var fullTable = "Language" + Tab + columns.Select(column => column.Name).JoinStrings(Tab) +
            $"{Environment.NewLine}" +
            contentList.Select(rowContent =>
            {
               // no translation for this row
               if (!rowContent.WhereNotNull().Any(t => t.HasTranslation(language)))
               {
                  // A row with no translation gets an empty Language cell followed by its English
                  // texts; null cells become empty strings.
                  return Tab + rowContent.Select(t => t?.English ?? string.Empty).JoinStrings(Tab);
               }

               // A translated row becomes two lines: for Chinese, the language name with the
               // translated cells, then "English" with the source cells.
               return $"{language.GetName()}{Tab}{rowContent.Select(t => t?.GetTranslation(language)).JoinStrings(Tab)}"
                 + $"{Environment.NewLine}English{Tab}{rowContent.Select(t => t?.English ?? string.Empty).JoinStrings(Tab)}";
            }).JoinStrings(Environment.NewLine);

         return fullTable;
      }

      public static StringWithTranslation AggregateTranslations(
         StringWithTranslation s1, StringWithTranslation s2, StringWithTranslation s3,
         Func<string, string, string, string> aggreagator)
      {
         // Chinese is built only when at least one input has it, and inputs without Chinese fall
         // back to English: if only s2 has Chinese, the aggregator gets s1.English, s2.Chinese and
         // s3.English.
         var chinese =
            s1.HasTranslation(Language.Chinese) || s2.HasTranslation(Language.Chinese) || s3.HasTranslation(Language.Chinese)
               ? aggreagator(s1.Chinese ?? s1.English, s2.Chinese ?? s2.English, s3.Chinese ?? s3.English)
               : null;

         return new StringWithTranslation(aggreagator(s1.English, s2.English, s3.English), chinese);
      }

      private static string GetEnglishRow<TDto>(StringWithTranslation[] rowContent) =>
         rowContent.Select(t => t?.English ?? string.Empty).JoinStrings(Tab);
   }
}
