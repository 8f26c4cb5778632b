/*
 * A paste-capable editor that exposes the observations view model of one series.
 */
namespace ZallaRen.WpfClient.Modules.SeriesEditor.ViewModels
{
    public interface ISingleSeriesEditor : IObservationPaste
    {
        ObservationsViewModel Observations { get; }
    }
}
