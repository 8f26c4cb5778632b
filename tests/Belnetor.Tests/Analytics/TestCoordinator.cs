using System.Threading;
using ZallaRen;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Communication;

namespace Belnetor.Tests.Analytics
{
    // The coordinator an analysis or calculator gets from the calculation controller, with no
    // progress, no cancellation and a fresh calculation context.
    internal sealed class TestCoordinator : ICalculationCoordinator
    {
        public void IncrementProgress(object taskId, int progressIncrease)
        {
        }

        public bool CancellationPending => false;

        public CancellationToken CancellationToken => CancellationToken.None;

        public CachePreference CachePreference => default;

        public CalculationContext CalculationContext { get; } = new();
    }
}
