using ZallaRen.DataSeries;
using System.Windows;

namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// Describes the calculation state of the model.
    /// </summary>
    public enum ViewModelCalculationState
    {
        /// <summary>
        /// The model is up to date. The other two states mark queued and running calculations.
        /// </summary>
        Ready,
        CalculationsPending,
        CalculationsInProgress
    }
}
