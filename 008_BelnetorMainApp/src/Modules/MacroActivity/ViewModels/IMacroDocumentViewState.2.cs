/*
 * Persisted macro document state that stores the meta info width as a string.
 */
namespace Belnetor.MainApp.Modules.MacroActivity.ViewModels
{
    public interface IMacroDocumentViewState
    {
        string MetaInfoWidth
        {
            get;
            set;
        }
    }
}
