using System;
using System.Collections.ObjectModel;
using System.Linq;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Regression;

namespace Belnetor.MainApp.Documents
{
    /// <summary>
    /// View model helper class that contains methods that are shared between the regression analysis command line
    /// embedder and the summary functions.
    /// </summary>
    public static class RegressionViewHelper
    {
        /// <summary>
        /// Gets a new name for a regression model.
        /// </summary>
        /// <param name="models">The list of model names that need to be unique.</param>
        /// <returns>A unique model name.</returns>
        public static string GetUniqueModelName(ObservableCollection<RegressionModelDefinition> models)
        {
            // Numbering begins at 2, so the first name produced is "Model 2", even when "Model 1"
            // is not in use.
            int startValue = 2;
            string name;
            do
            {
                name = "Model ";
                name += startValue++;
            } while (models.Any(m => name.Equals(m.ModelName, StringComparison.OrdinalIgnoreCase)));

            return name;
        }
    }
}
