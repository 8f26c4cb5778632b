using System.Threading;

namespace ZallaRen;

/// <summary>
/// Represents a tool that can be used to report progress when performing calculations.
/// </summary>
/// <remarks>
/// The implementation of this interface shouldn't rely on the caller calling properties or methods in a specific order!
/// </remarks>
public interface IProgressReportTracker : System.IDisposable
{
	/// <summary>
	/// Gets a value indicating whether cancellation is requested by the user
	/// </summary>
	bool CancellationPending { get; }

	/// <summary>
	/// Gets a <see cref="System.Threading.CancellationToken" />
	/// </summary>
	CancellationToken CancellationToken { get; }

	/// <summary>
	/// Note progress during the calculation.
	/// </summary>
	/// <param name="steps">The number of steps that the tick <b>increases</b> the progress with.</param>
	void Tick(int steps);

	/// <summary>
	/// Gets or sets the number of steps that have given
	/// </summary>
	int Steps { get; set; }

	/// <summary>
	/// Create a progress subtracker on the calls
	/// </summary>
	/// <param name="target">The target number of steps that the sub-tracker will increment.</param>
	/// <param name="steps">The initial number of steps.</param>
	/// <returns></returns>
	IProgressReportTracker CreateSubTracker(int target, int steps);
}
