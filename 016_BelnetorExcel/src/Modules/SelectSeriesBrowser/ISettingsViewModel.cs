namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    /// <summary>
    /// A settings panel of the select series dialog, told by the dialog to look again at the
    /// revisions of the series that it includes.
    /// </summary>
    public interface ISettingsViewModel
    {
        void EvaluateIncludedRevisions();
    }
}
