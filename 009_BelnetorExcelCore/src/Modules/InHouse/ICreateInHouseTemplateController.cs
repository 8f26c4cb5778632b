namespace Belnetor.Excel.Core.Modules.InHouse
{
    /// <summary>
    /// Commands for the template in the active sheet.
    /// </summary>
    public interface ICreateInHouseTemplateController
    {
        /// <summary>
        /// Creates an InHouse template in the current sheet where the selection is.
        /// </summary>
        void CreateTemplate();

        /// <summary>
        /// Modify an InHouse template.
        /// </summary>
        void ModifyTemplate();
    }
}
