using ZallaRen.Settings2;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Providers.Excel
{
    /// <summary>
    /// Where the Excel provider keeps its series definitions. Empty by default, and then the Excel
    /// provider is not offered.
    /// </summary>
    public sealed class ExcelDefinitionConfiguration : SettingsBase, IExcelDefinitionConfiguration
    {
        /// <inheritdoc />
        [Setting("")]
        public string DefinitionFileLocation => PathUtilities.ExpandSpecialFolders(GetValue<string>())!;
    }
}
