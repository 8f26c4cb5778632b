using ZallaRen.DataSeries.FormulaLanguage;

namespace Belnetor.MainApp.Activities
{
    /// <summary>
    /// Shows the editor of the user defined functions (the command Edit user defined functions).
    /// </summary>
    public interface IFunctionEditorController
    {
        void ShowEditor(IFunctionProviderSource source);
    }
}
