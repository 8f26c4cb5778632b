/*
 * Top-level vector autoregression settings, wrapping one VectorAutoregressionModels object.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.VectorAutoregression
{
    public class VectorAutoregressionProperties : PropertyChangedBase
    {
        private VectorAutoregressionModels m_models = new VectorAutoregressionModels();

        [ManuscriptNestedProperty]
        public VectorAutoregressionModels Models
        {
            // The setter swaps the instance without UpdateProperty or OnPropertyChanged, so a
            // replacement is not announced.
            get { return m_models; }
            set { m_models = value; }
        }
    }
}
