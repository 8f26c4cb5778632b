/*
 * A transpose title component: its Id also names a TitleOptions member, and IsIncluded is a stored
 * flag.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System;

namespace ZallaRen.Analytics.Analyses.Transpose
{
    public class TransposeTitleComponent : PropertyChangedBase
    {
        [ManuscriptChannelIdProperty]
        public string Id { get; set; }

        private bool m_isIncluded;

        [ManuscriptProperty("Is included")]
        public bool IsIncluded
        {
            get { return m_isIncluded; }
            set { UpdateProperty(ref m_isIncluded, value); }
        }

        /// <summary>
        /// Parsed again on each read; a null Id, or one that names no TitleOptions member, makes
        /// Enum.Parse throw.
        /// </summary>
        public TitleOptions Option => (TitleOptions)Enum.Parse(typeof(TitleOptions), Id);
    }
}
