/*
 * Builds display titles for groups of input channels from the titles in a TitleGeneratorResult,
 * where each title is made of tokens joined by a separator marker. CalculateGroupTitle and
 * CalculatePartitionGroupTitle first look for error titles and return the first line of one if
 * found. Otherwise they either format a single title with the markers turned into commas, or pass
 * the first and last titles to FindCommonTitle. CreateGroupTitle then turns that split into text
 * of the form "common : first - last".
 */
using ZallaRen.Collections;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication.Entity;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ZallaRen.Analytics.Analyses.Scalar
{
    public static class ScalarAnalysisHelper
    {
        /// <summary>
        /// A title that starts with this prefix, compared with the current culture, is treated as
        /// an error message and not as a real title.
        /// </summary>
        private const string ErrorInInputChannelText = "Error in input channel: ";
        /// <summary>
        /// Marker that splits a title into tokens; tokens at the same position in different titles
        /// are compared with each other.
        /// </summary>
        private const string TitleSeparator = "<--SEPARATOR-->";

        /// <summary>
        /// groupInputStartIndex is a group number, not a title index. For example, group 2 with 3
        /// channels per group and 7 titles starts at index 6. The count is min(3, 7 - 6) = 1, so
        /// the range holds one title and the single-title branch formats it.
        /// </summary>
        public static string CalculateGroupTitle(int groupInputStartIndex, int channelsPerGroup, TitleGeneratorResult titleResult)
        {
            // Converts the group number into the index of the group's first title.
            groupInputStartIndex *= channelsPerGroup;
            var count = Math.Min(channelsPerGroup, titleResult.UniqueTitles.Count - groupInputStartIndex);

            // An error anywhere in the group's range wins over any title built from the other
            // channels.
            if (TitleRangeHasError(titleResult,
                                   groupInputStartIndex,
                                   groupInputStartIndex + count - 1,
                                   out string errorTitle))
            {
                // return first line in case we have a multi-line error message
                var titleParts = errorTitle.FirstLine();
                return titleParts;
            }
            else if (count > 1)
            {
                // Only the first and last titles of the range are compared, so channels in the
                // middle play no part in the result.
                var title1 = titleResult.UniqueTitles[groupInputStartIndex];
                var title2 = titleResult.UniqueTitles[groupInputStartIndex + count - 1];
                var subTitleResult = FindCommonTitle(new[] { title1, title2 });
                return CreateGroupTitle(subTitleResult);
            }
            else
            {
                return String.Format(CultureInfo.CurrentCulture, "{0}", titleResult.UniqueTitles[groupInputStartIndex].Replace(TitleSeparator, ", "));
            }
        }

        /// <summary>
        /// With fewer than two individual parts, the one part is shown with its markers turned into
        /// commas. Otherwise the first two parts are joined by " - ", after the common part and " :
        /// " when a common part exists.
        /// </summary>
        private static string CreateGroupTitle(Pair<string, string[]> subTitleResult)
        {
            var subTitles = subTitleResult.Second;
            if (subTitles.Length < 2)
            {
                var subTitle = subTitles[0];
                if (String.IsNullOrEmpty(subTitle)) return String.Empty;
                return String.Format(CultureInfo.CurrentCulture, "{0}", subTitle.Replace(TitleSeparator, ", "));
            }
            else if (String.IsNullOrEmpty(subTitleResult.First))
            {
                return String.Format(CultureInfo.CurrentCulture, "{0} - {1}", subTitles[0], subTitles[1]);
            }
            else
            {
                return String.Format(CultureInfo.CurrentCulture, "{0} : {1} - {2}", subTitleResult.First, subTitles[0], subTitles[1]);
            }
        }

        /// <summary>
        /// Works like CalculateGroupTitle, but the channels are picked by an arbitrary list of
        /// title indexes, in the order given, instead of a contiguous block.
        /// </summary>
        public static string CalculatePartitionGroupTitle(IEnumerable<int> titleIndexes, TitleGeneratorResult titleResult)
        {
            IList<string> titles = titleResult.UniqueTitles;
            List<string> partitionTitles = new List<string>();

            foreach (var groupTitleIndex in titleIndexes)
            {
                var title = titles[groupTitleIndex];
                // Stops at the first error title met in enumeration order, so no later title is
                // looked at.
                if (IsErrorTitle(title))
                {
                    // return first line in case we have a multi-line error message
                    var firstLine = title.FirstLine();
                    return firstLine;
                }
                partitionTitles.Add(title);
            }

            if (partitionTitles.Count == 1)
            {
                return String.Format(CultureInfo.CurrentCulture, "{0}", partitionTitles[0].Replace(TitleSeparator, ", "));
            }

            // As in CalculateGroupTitle, only the first and last picked titles are compared when
            // there are several.
            var subTitleResult = partitionTitles.Count > 1 ?
                FindCommonTitle(new[] { partitionTitles.First(), partitionTitles.Last() }) :
                FindCommonTitle(partitionTitles);

            return CreateGroupTitle(subTitleResult);
        }

        /// <summary>
        /// Determines if an input title is actually an error message.
        /// </summary>
        /// <param name="title">The title to check for an error message.</param>
        /// <returns>True if the title is an error message and false otherwise.</returns>
        private static bool IsErrorTitle(string title)
        {
            return title.StartsWith(ErrorInInputChannelText, false, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Compares the input titles and Separates out common sections.
        /// NOTE: If there are no common sections then no common title is returned
        /// and instead the splitIndividualTitles returns all the individual portions
        /// of the title.
        /// </summary>
        /// <param name="titles">The titles to compare.</param>
        /// <returns>Pair where First is the common portion of the title and Second
        /// is a list of each individual title portion.</returns>
        public static Pair<string, string[]> FindCommonTitle(IReadOnlyCollection<string> titles)
        {
            var result = String.Empty;
            var splitIndividualTitles = new string[titles.Count];
            var tokenLocations = BuildTitleTokenMap(titles);

            // Token positions are visited in ascending order so that output parts keep title
            // order. For example, "A|X" and "A|Y" (with | as the separator) map to {0:[A,A],
            // 1:[X,Y]}. This gives the common part "A" and the individual parts ["X","Y"], which
            // CreateGroupTitle renders as "A : X - Y".
            foreach (var tokenIndex in tokenLocations.Keys.OrderBy(x => x))
            {
                // A non-null result marks the position as shared, so its token is added once to
                // the common part.
                var allTokensSame = tokenLocations[tokenIndex].AllSameOrDefault();
                if (allTokensSame != null)
                {
                    if (result.Length > 0)
                    {
                        result = $"{result}, {allTokensSame}";
                    }
                    else
                    {
                        result += allTokensSame;
                    }
                }
                else
                {
                    // Differing tokens are added to each title's own part, joined by ", " after
                    // the first token.
                    for (int i = 0; i < tokenLocations[tokenIndex].Count; i++)
                    {
                        var token = tokenLocations[tokenIndex][i];
                        if (String.IsNullOrEmpty(splitIndividualTitles[i]))
                        {
                            splitIndividualTitles[i] += token;
                        }
                        else
                        {
                            splitIndividualTitles[i] += $", {token}";
                        }
                    }
                }
            }

            return Pair.Create(result, splitIndividualTitles);
        }

        /// <summary>
        /// Maps each token position to the trimmed tokens found at that position, listed in title
        /// order. Titles with fewer tokens are simply absent from the lists of later positions.
        /// </summary>
        private static Dictionary<int, List<string>> BuildTitleTokenMap(IEnumerable<string> titles)
        {
            var tokenLocations = new Dictionary<int, List<string>>();

            foreach (var title in titles)
            {
                // Empty entries are kept, so the positions stay lined up between titles.
                var tokens = title.Split(new[] { TitleSeparator }, StringSplitOptions.None);
                for (int i = 0; i < tokens.Length; i++)
                {
                    List<string> currentTokens;
                    if (!tokenLocations.TryGetValue(i, out currentTokens))
                    {
                        currentTokens = new List<string>();
                        tokenLocations.Add(i, currentTokens);
                    }

                    currentTokens.Add(tokens[i].Trim());
                }
            }

            return tokenLocations;
        }

        /// <summary>
        /// Looks at titles from rangeStart to rangeEnd inclusive, capped at the list length, and
        /// returns the first error title found.
        /// </summary>
        private static bool TitleRangeHasError(TitleGeneratorResult titleResult, int rangeStart, int rangeEnd, out string errorTitle)
        {
            errorTitle = null;
            if (rangeStart >= titleResult.UniqueTitles.Count)
            {
                return false;
            }
            for (int i = rangeStart; i <= rangeEnd && i < titleResult.UniqueTitles.Count; i++)
            {
                if (IsErrorTitle(titleResult.UniqueTitles[i]))
                {
                    errorTitle = titleResult.UniqueTitles[i];
                    return true;
                }
            }
            return false;
        }
    }
}
