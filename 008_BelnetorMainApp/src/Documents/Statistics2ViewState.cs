using System.Collections.ObjectModel;
using ZallaRen;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using Prism.Mvvm;

namespace Belnetor.MainApp.Documents
{
    /// <summary>
    /// Represents the last known view settings for the formula view.
    /// </summary>
    public interface IFormulaViewPropertiesState : IViewPropertiesState
    {
        /// <summary>
        /// Gets or sets the split height1.
        /// </summary>
        /// <value>The split height1.</value>
        string SplitHeight1 { get; set; }
    }

    /// <summary>
    /// REgression view source
    /// </summary>
    public interface IRegressionChannelViewSource
    {
        /// <summary>
        /// Gets the channels.
        /// </summary>
        /// <value>The channels.</value>
        ObservableCollection<RegressionChannelViewProperties> Channels { get; }
    }
}
