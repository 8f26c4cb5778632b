using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Communication;

namespace ZallaRen.WpfClient.Documents
{
	/// <summary>
	/// A document whose manuscript is calculated: whether it needs a calculation (or will after the
	/// running one), and the calculation itself.
	/// </summary>
	public interface ICalculationTarget
	{
		bool IsCalculationDirty { get; }

		bool HasPendingCalculationDirty { get; }

		bool IsCalculating { get; }

		event EventHandler IsCalculationDirtyChanged;

		event EventHandler HasPendingCalculationDirtyChanged;

		event AsyncCompletedEventHandler CalculationsCompleted;

		void CancelCalculation();

		Task CalculateWithPriorityAsync(CachePreference? cachePreference, CancellationToken cancellationToken);
	}
}
