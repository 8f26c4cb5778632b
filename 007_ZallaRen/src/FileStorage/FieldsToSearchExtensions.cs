/*
 * Turns a FieldsToSearch value into query field name strings, one string for each flag that
 * GetFlags yields.
 */
using ZallaRen.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.FileStorage
{
    public static class FieldsToSearchExtensions
    {
        /// <summary>
        /// Each flag maps to a fixed key; for example, Keywords yields "txt" and SeriesPrimaryNames
        /// yields "series_base".
        /// </summary>
        public static IEnumerable<string> ToQueryStrings(this FieldsToSearch @this)
        {
            // Select runs lazily, so the exceptions for All, None or an unlisted value are thrown
            // only when the result is enumerated, not when this method is called.
            return @this.GetFlags().Select(field => field switch
            {
                FieldsToSearch.FileName => "name",
                FieldsToSearch.Title => "title",
                FieldsToSearch.Keywords => "txt",
                FieldsToSearch.Comment => "comment",
                FieldsToSearch.Regions => "regions",
                FieldsToSearch.Companies => "companies",
                FieldsToSearch.SeriesNames => "series",
                FieldsToSearch.SeriesPrimaryNames => "series_base",
                FieldsToSearch.AdditionalTextForSearching => "additionalTextForSearching",
                FieldsToSearch.All => throw new ArgumentException("Only individual values allowed", nameof(field)),
                FieldsToSearch.None => throw new ArgumentException("Only individual values allowed", nameof(field)),
                _ => throw new InvalidOperationException()
            });
        }
    }
}
