/*
 * Wraps the ordered series definitions of one VAR model in a readonly observable collection. The
 * list object stays fixed while entries are added, removed or moved, with change notifications.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System.Collections.ObjectModel;

namespace ZallaRen.Analytics.Analyses.VectorAutoregression
{
    public class VectorAutoregressionSeriesDefinitions : PropertyChangedBase
    {
        private readonly ObservableCollection<VectorAutoregressionSeriesDefinition> m_inputSeries =
            new ObservableCollection<VectorAutoregressionSeriesDefinition>();

        [ManuscriptChannelsProperty]
        public ObservableCollection<VectorAutoregressionSeriesDefinition> InputSeries
        {
            get { return m_inputSeries; }
        }
    }
}
