using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.CalculatedSeries
{
    internal static class TaskExtensions
    {
        /// <summary>
        /// Splits a task for count results into count tasks, the i-th giving the i-th result; each
        /// fails or is cancelled as the outer task is.
        /// </summary>
        public static IEnumerable<Task<T>> TransformToInnerTask<T>(this Task<IEnumerable<T>> task, int count)
        {
            var list = task.ContinueWith(t => t.Result.ToList(), TaskScheduler.Default);
            return Enumerable.Range(0, count)
                .Select(i => list.ContinueWith(t => t.Result[i], TaskContinuationOptions.ExecuteSynchronously))
                .ToList();
        }
    }
}
