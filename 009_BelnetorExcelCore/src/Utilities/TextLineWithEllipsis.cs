using System;
using System.Collections.Generic;
using System.Linq;

namespace Belnetor.Excel.Core.Utilities
{
    /// <summary>
    /// Shortens a line of text to what fits, keeping its start and end.
    /// </summary>
    public static class TextLineWithEllipsis
    {
        private const string Ellipsis = "...";

        /// <summary>
        /// Removes words from the middle, marked by an ellipsis, until the text fits. Text that fits
        /// is returned as it is; with one word left the text is returned even if it does not fit.
        /// </summary>
        public static string ReduceWordsMiddle(string text, Func<string, bool> fits)
        {
            var words = new List<string>(text.Split(' '));
            var result = text;
            while (!fits(result) && words.Count > 1)
            {
                words.RemoveAt(words.Count / 2);
                var middle = (words.Count + 1) / 2;
                result = string.Join(" ", words.Take(middle).Append(Ellipsis).Concat(words.Skip(middle)));
            }

            return result;
        }
    }
}
