using System.Collections.Generic;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;

namespace Belnetor.Excel.EmbeddedDataStore.Overview
{
    /// <summary>
    /// An overview data set: one template applied to the entities listed, with its output
    /// settings. The output order and period date type are set through their own methods.
    /// </summary>
    public interface IOverviewDataStoreDefinition : IOutputDefinition
    {
        TitleMode TitleMode { get; set; }

        string? TemplateSource { get; set; }

        IList<string> Entities { get; }

        bool MultipleEntityParameter { get; set; }

        void SetOutputOrder(ExcelOutputOrder outputOrder);

        void SetPeriodDateType(ExcelPeriodDateType periodDateType);
    }
}
