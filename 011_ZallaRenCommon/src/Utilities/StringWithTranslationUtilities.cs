/*
 * Builds tab-separated tables of translatable text and merges three translated strings into one. A
 * Language column and translated lines appear only when some cell has a translation in the
 * requested language.
 */
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.Common.Utilities
{
    public static class StringWithTranslationUtilities
    {
        private const string Tab = "\t";

        public static string GetTranslationsTable<TDto>(Language language, IEnumerable<TDto> rowDtos, params (string ColumnTitle, Func<TDto, StringWithTranslation?> Accessor)[] columns)
        {
            bool shouldHaveLangColumn = false;

            // The lambda sets shouldHaveLangColumn as a side effect, so ToList must run it over
            // every row before the flag is read below.
            var contents = rowDtos
                .Select(dto =>
                {
                    var rowContent = new StringWithTranslation[columns.Length];

                    for (int i = 0; i < columns.Length; i++)
                    {
                        var t = columns[i].Accessor(dto);
                        
                        if(t != null)
                        {
                            rowContent[i] = t;

                            shouldHaveLangColumn |= t.HasTranslation(language);
                        }
                    }
                        
                    return rowContent;
                })
                .ToList();

            // No cell anywhere is translated: a header line, then one English line per row, with
            // null cells as empty text.
            if (!shouldHaveLangColumn)
            {
                return columns.Select(column => column.ColumnTitle).JoinStrings(Tab) + "\r\n" +
                       contents.Select(rowContent =>
                                    rowContent.Select(t => t?.English ?? string.Empty).JoinStrings(Tab))
                          .JoinStrings(Environment.NewLine);
            }

            return nameof(Language) + Tab +
                columns.Select(column => column.ColumnTitle).JoinStrings(Tab) + "\r\n" +
                contents.Select(rowContent =>
                {
                    // Rows with no translated cell get an empty Language cell and English text;
                    // other rows print a translated line labelled with the language name and then
                    // an English line.
                    if (!rowContent.WhereNotNull().Any(t => t.HasTranslation(language)))
                    {
                        return Tab + rowContent.Select(t => t?.English ?? string.Empty).JoinStrings(Tab);
                    }

                    return language.GetName() + Tab +
                        rowContent.Select(t => t?.GetTranslation(language)).JoinStrings(Tab) + "\r\n" +

                        nameof(Language.English) + Tab + rowContent.Select(t => t?.English ?? string.Empty).JoinStrings(Tab);
                })
                       .JoinStrings(Environment.NewLine);
        }

        /// <summary>
        /// English is always aggregated; Chinese only when any input has it, each input lacking it
        /// falling back to its English, so with only s1 translated the call is
        /// aggregator(s1.Chinese, s2.English, s3.English).
        /// </summary>
        public static StringWithTranslation AggregateTranslations(StringWithTranslation s1, StringWithTranslation s2, StringWithTranslation s3, Func<string?, string?, string?, string> aggreagator)
        {
            var chinese = s1.HasTranslation(Language.Chinese) || s2.HasTranslation(Language.Chinese) || s3.HasTranslation(Language.Chinese)
                ? aggreagator(s1.Chinese ?? s1.English, s2.Chinese ?? s2.English, s3.Chinese ?? s3.English)
                : null;

            return new StringWithTranslation(aggreagator(s1.English, s2.English, s3.English), chinese);
        }
    }
}
