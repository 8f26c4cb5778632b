using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Belnetor.MainApp.Modules.UnreachableServersNotification;
using Unity;
using Xunit;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.PerformanceTest;
using ZallaRen.UsageStatistics;
using ZallaRen.Unity;
using ZallaRen.WpfClient.Infrastructure;

namespace Belnetor.Tests.MainApp
{
    /// <summary>
    /// The hourly check of the main application: unreachable data centers give an error
    /// notification; once all are reachable again, the error notifications go.
    /// </summary>
    public class UnreachableServersNotificationTests
    {
        private sealed class Performance : ICommunicationPerformanceController
        {
            public IReadOnlyCollection<string> Unreachable = new List<string>();
            public int Cleared;
            public void StartServerSelection(bool unconditional) { }
            public Task<IReadOnlyCollection<string>> GetListOfUnreachableServers(bool includeTransient = false) => Task.FromResult(Unreachable);
            public Task ClearListOfUnreachableServers() { Cleared++; return Task.CompletedTask; }
        }

        [Fact]
        public void UnreachableServersShowAnErrorUntilAllAreReachableAgain()
        {
            var performance = new Performance { Unreachable = new List<string> { "https://dc2.example/" } };
            var notifications = new NotificationService();
            notifications.Add(new Notification(NotificationType.Update, "Update available", _ => true));
            var controller = new UnreachableServersNotificationController(notifications,
                new UnityContainerAdapter(new UnityContainer()), performance, NullLogger.Instance, new NullUsageCounter());

            controller.CheckAnyServersUnreachable();

            var error = notifications.Notifications.Single(n => n.Type == NotificationType.Error);
            Assert.Equal("One or more Quanovel data centers cannot be reached", error.Message);
            // The close button closes it without asking and leaves the list of servers alone.
            Assert.True(error.CloseAction(true));
            Assert.Equal(0, performance.Cleared);

            performance.Unreachable = new List<string>();
            controller.CheckAnyServersUnreachable();

            Assert.Equal(new[] { NotificationType.Update }, notifications.Notifications.Select(n => n.Type));
        }
    }
}
