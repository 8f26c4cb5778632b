/*
 * Holds the VAR models in one observable collection. The collection is created with the instance
 * and never replaced, and adding or removing models raises collection change notifications.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System.Collections.ObjectModel;

namespace ZallaRen.Analytics.Analyses.VectorAutoregression
{
    /// <summary>
    /// The collection of vector autoregression models.
    /// </summary>
    public class VectorAutoregressionModels : PropertyChangedBase
    {
        [ManuscriptChannelsProperty]
        public ObservableCollection<VectorAutoregressionModel> Models { get; } =
            new ObservableCollection<VectorAutoregressionModel>();
    }
}
