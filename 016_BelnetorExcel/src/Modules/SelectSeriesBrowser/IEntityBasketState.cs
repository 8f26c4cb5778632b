using System.Collections.Generic;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    /// <summary>
    /// The column widths of the entity basket that are kept between sessions; Save stores them.
    /// </summary>
    public interface IEntityBasketState
    {
        double TitleColumnWidth { get; set; }

        IDictionary<string, double> ColumnWidth { get; }

        void Save();
    }
}
