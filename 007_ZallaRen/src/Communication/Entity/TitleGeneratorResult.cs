using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.Communication.Entity
{
    /// <summary>
    /// The title shared by a set of entities and, per entity in the same order, what is left of
    /// its title after the common part.
    /// </summary>
    public class TitleGeneratorResult
    {
        public TitleGeneratorResult(string commonTitle, IList<string> uniqueTitles)
        {
            CommonTitle = commonTitle;
            UniqueTitles = uniqueTitles;
        }

        public string CommonTitle { get; }

        public IList<string> UniqueTitles { get; }

        /// <summary>
        /// The common title followed by the unique titles, leaving out the empty parts.
        /// </summary>
        public string CreateCompositeTitleWithoutEmptyUniqueParts()
        {
            return string.Join(", ", new[] { CommonTitle }.Concat(UniqueTitles).Where(t => !string.IsNullOrEmpty(t)));
        }
    }
}
