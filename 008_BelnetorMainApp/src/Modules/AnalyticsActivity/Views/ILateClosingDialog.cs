using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.Views
{
    /// <summary>
    /// Interface implemented by analytics views whose view models support closing "as soon as possible"
    /// </summary>
    public interface ILateClosingDialog
    {
        /// <summary>
        /// View model that is checked for CloseAsap and IsBusy before the dialog closes.
        /// </summary>
        IChangeDocumentKeyMetaViewModel ViewModel { get; }
    }
}
