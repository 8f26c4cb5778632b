/*
 * Blocks until a ValueTask finishes and returns its result, reading Result directly when it has
 * already completed.
 */
using System.Threading.Tasks;

namespace ZallaRen.Common.Extensions
{
	public static class ValueTaskExtensions
	{
		public static T WaitAndGetResult<T>(this ValueTask<T> task)
		{
			return task.IsCompleted ? task.Result : task.AsTask().GetAwaiter().GetResult();
		}
	}
}
