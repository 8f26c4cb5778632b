/*
 * Describes one output channel for Excel: a settable series, a read-only list result, identifiers,
 * a description, metadata attributes, an error message and a blank flag.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Entities;

namespace Belnetor.Excel.Core.EmbeddedDataStore.OutputFormatters
{
    public interface IExcelOutputChannel
    {
        bool IsBlank { get; }

        Series Series { get; set; }

        string ErrorMessage { get; }

        string Id { get; }

        string Description { get; }

        string ListId { get; }

        MetaAttributeCollection MetaAttributes { get; }

        ReadOnlyListChannelCalculationResult List { get; }
    }
}
