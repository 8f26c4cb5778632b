using ZallaRen.Common.Entities;

namespace Belnetor.Excel
{
    /// <summary>
    /// Shows the information window for an entity's metadata.
    /// </summary>
    public interface IExcelEntityInformationController
    {
        void ShowInformation(MetaAttributeCollection meta);

        void Close();
    }
}
