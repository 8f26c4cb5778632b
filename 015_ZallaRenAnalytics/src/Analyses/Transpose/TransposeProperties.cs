/*
 * Settings for the transpose analysis: a base output id plus three nested collections, two holding
 * TextAndDefault entries for output labels and series and one holding title components.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.Transpose
{
    public class TransposeProperties : PropertyChangedBase
    {
        private string m_baseOutputId;

        [ManuscriptProperty("Base id")]
        public string BaseOutputId
        {
            get { return m_baseOutputId; }
            set { UpdateProperty(ref m_baseOutputId, value); }
        }

        /// <summary>
        /// These collections are get-only and created with the instance, so they are never null;
        /// callers change their contents, not the reference.
        /// </summary>
        [ManuscriptNestedProperty]
        public NestedItems<TextAndDefault> OutputLabels { get; } =
            new NestedItems<TextAndDefault>();

        [ManuscriptNestedProperty]
        public NestedItems<TextAndDefault> OutputSeries { get; } =
            new NestedItems<TextAndDefault>();

        [ManuscriptNestedProperty]
        public NestedItems<TransposeTitleComponent> TitleComponents { get; } =
            new NestedItems<TransposeTitleComponent>();
    }
}
