/*
 * Handles pasting observations, starting at a given index.
 */
namespace ZallaRen.WpfClient.Modules.SeriesEditor.ViewModels
{
    public interface IObservationPaste
    {
        void HandlePaste(int startIndex);
    }
}
