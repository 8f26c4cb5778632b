/*
 * Supplies units, classes and currency information as read-only lists, alongside an asynchronous
 * Initialize that returns a Task.
 */
namespace ZallaRen.WpfClient.Modules.SeriesEditor {
    using ZallaRen.WpfClient.Modules.ExcelProvider;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using ZallaRen.DataSeries;
    using ZallaRen.WpfClient.Communication;

    public interface IDocumentSeriesAttributeValueProvider {
        Task Initialize();

        IReadOnlyList<AttributeValueViewModel> Units { get; }
        IReadOnlyList<AttributeValueViewModel> Classes { get; }
        IReadOnlyList<ExchangeRateCurrencyInformation> Currencies { get; }
    }
}
