using System.Windows.Input;

namespace Belnetor.Excel.EmbeddedDataStore.Reports;

/// <summary>
/// A report in the report browser, whose entities can be moved up and down.
/// </summary>
public interface IReportTemplate
{
    ICommand MoveEntityUp { get; }

    ICommand MoveEntityDown { get; }
}
