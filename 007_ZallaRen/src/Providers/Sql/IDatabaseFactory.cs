/*
 * Declares opening an IDatabaseConnection synchronously, or asynchronously with cancellation; the
 * returned connection is IDisposable.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Providers.Sql
{
  public interface IDatabaseFactory
  {
    IDatabaseConnection OpenConnection();

    Task<IDatabaseConnection> OpenConnectionAsync(CancellationToken cancellationToken);
  }
}
