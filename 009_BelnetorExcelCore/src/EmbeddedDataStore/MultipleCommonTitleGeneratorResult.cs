/*
 * Adds to a title generator result one common title per unique title, and refuses to build when
 * the two lists differ in length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Collections;
using ZallaRen.Communication.Entity;

namespace Belnetor.Excel.Core.EmbeddedDataStore
{
    public sealed class MultipleCommonTitleGeneratorResult : TitleGeneratorResult
    {
        public MultipleCommonTitleGeneratorResult(string commonTitle, IList<string> uniqueTitles, IList<string> commonTitles) : base(commonTitle, uniqueTitles)
        {
            // The common title at each index pairs with the unique title at the same index, so the
            // counts must match; two empty lists pass.
            if (commonTitles.Count != uniqueTitles.Count)
            {
                throw new ArgumentException("the number of commonTitles should be equal to uniqueTitles", nameof(commonTitles));
            }
            CommonTitles = commonTitles;
        }

        public IEnumerable<string> CommonTitles { get; }
    }
}
