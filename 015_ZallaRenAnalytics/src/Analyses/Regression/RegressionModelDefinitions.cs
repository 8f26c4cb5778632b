using System.Collections.ObjectModel;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.Regression
{
    /// <summary>
    /// A collection of models
    /// </summary>
    public class RegressionModelDefinitions : PropertyChangedBase
    {
        /// <summary>
        /// Gets the models.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<RegressionModelDefinition> RegressionModels { get; } = new ObservableCollection<RegressionModelDefinition>();
    }
}
