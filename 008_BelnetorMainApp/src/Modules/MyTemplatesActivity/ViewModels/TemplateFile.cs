using ZallaRen.Common;

namespace Belnetor.MainApp.Modules.MyTemplatesActivity.ViewModels
{
    /// <summary>
    /// A template in the template store's list: its title, its file and the group it is filed under.
    /// </summary>
    public sealed record TemplateFile(string Title, Mri Path, string Group);
}
