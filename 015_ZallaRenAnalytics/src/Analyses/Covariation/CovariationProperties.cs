/*
 * Holds one analysis-wide covariation setting: how a missing input series is handled, using
 * MissingInputMode from the Scalar2 namespace, with Error as the declared default.
 */
namespace ZallaRen.Analytics.Analyses.Covariation
{
    using ZallaRen.Analytics.Analyses.Scalar2;
    using ZallaRen.Analytics.Document;
    using ZallaRen.Utilities;

    public class CovariationProperties : PropertyChangedBase
    {
        private MissingInputMode m_selectedMissingInputMode;

        [ManuscriptProperty(
            "The way we should handle missing series",
            Default = MissingInputMode.Error)]
        public MissingInputMode SelectedMissingInputMode
        {
            get => m_selectedMissingInputMode;
            set => this.UpdateProperty(ref m_selectedMissingInputMode, value);
        }
    }
}
