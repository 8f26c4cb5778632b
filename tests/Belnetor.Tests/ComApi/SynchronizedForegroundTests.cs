using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Belnetor.ComApi;
using Xunit;
using ZallaRen;

namespace Belnetor.Tests.ComApi
{
    /// <summary>
    /// The COM API's foreground (no UI thread): foreground work runs one piece at a time, and
    /// Invoke from foreground work runs at once instead of waiting for itself.
    /// </summary>
    public class SynchronizedForegroundTests
    {
        [Fact]
        public void ForegroundWorkRunsOneAtATimeAndInvokeFromItDoesNotWaitForItself()
        {
            IForeground foreground = new SynchronizedForeground();
            int running = 0, most = 0;
            Action work = () =>
            {
                int now = Interlocked.Increment(ref running);
                most = Math.Max(most, now);
                Thread.Sleep(5);
                Interlocked.Decrement(ref running);
            };

            Task.WaitAll(Enumerable.Range(0, 8).Select(_ => foreground.BeginInvoke(work, ForegroundPriority.Normal)).ToArray());
            Assert.Equal(1, most);

            bool inner = false;
            var outer = foreground.BeginInvoke(new Action(() =>
            {
                foreground.VerifyAccess();
                foreground.Invoke(new Action(() => inner = foreground.CheckAccess()), ForegroundPriority.Normal);
            }), ForegroundPriority.Normal);
            Assert.True(outer.Wait(TimeSpan.FromSeconds(10)));
            Assert.True(inner);
            Assert.False(foreground.CheckAccess());
            Assert.Throws<InvalidOperationException>(() => foreground.VerifyAccess());
        }
    }
}
