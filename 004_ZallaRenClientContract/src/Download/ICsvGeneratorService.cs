/*
 * A synchronous contract that produces a CSV file from series names and takes a cancellation
 * token.
 */
namespace ZallaRen.ClientContract.Download;

using System.Collections.Generic;
using System.Threading;

public interface ICsvGeneratorService
{
    void GenerateCsvFile(IEnumerable<string> seriesNames, CancellationToken cancellationToken);
}
