/*
 * Abstracts the current local and UTC time, conversion to local time, and cancellable delayed
 * tasks.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Common
{
	public interface IClock
	{
		DateTime Now { get; }

		DateTime UtcNow { get; }

		DateTime ToLocalTime(DateTime dateTime);

		Task CreateDelayedTask(int millisecondsDelay, CancellationToken cancellationToken);
	}
}
