/*
 * Async data source for the Garderen worksheet functions; each method resolves a series name, with
 * a date range or a metadata name, to a cell result.
 */
using System.Threading.Tasks;

namespace Belnetor.Excel.Udf
{
  public interface IUdfDataRetriever
  {
    Task<object> GetValue(string primaryName, UdfDateIndicator date1, UdfDateIndicator date2);
    Task<object> GetObservations(string primaryName, UdfDateIndicator date1, UdfDateIndicator date2);
    Task<object> GetDate(string primaryName, UdfDateIndicator date1, UdfDateIndicator date2);
    Task<object> GetMetadata(string primaryName, string metaName);
  }
}
