/*
 * Pairs one common title with a list of per-item unique titles, each a StringWithTranslation. Both
 * are set once in the constructor, and the properties never change which objects they refer to.
 */
using System.Collections.Generic;
using ZallaRen.Common.Translations;

namespace ZallaRen.Communication.Entity
{
    /// <summary>
    /// A <see cref="TitleGeneratorResult"/> with the titles in each language.
    /// </summary>
    public class TitleGeneratorResultWithTranslation
    {
        public TitleGeneratorResultWithTranslation(StringWithTranslation commonTitle, IList<StringWithTranslation> uniqueTitles)
        {
            CommonTitle = commonTitle;
            UniqueTitles = uniqueTitles;
        }

        public StringWithTranslation CommonTitle { get; }

        public IList<StringWithTranslation> UniqueTitles { get; }
    }
}
