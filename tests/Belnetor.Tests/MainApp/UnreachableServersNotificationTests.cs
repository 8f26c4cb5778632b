using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Belnetor.MainApp.Modules.UnreachableServersNotification;
using Belnetor.Tests.Communication;
using Unity;
using Xunit;
using ZallaRen.Communication.PerformanceTest;
using ZallaRen.WpfClient.Infrastructure;

namespace Belnetor.Tests.MainApp
{
    /// <summary>
    /// The hourly check of the main application, as the programs' registrations build it, with
    /// the stand-in server and a server that nothing answers at: a server that fails two tests
    /// running gives an error notification; once it no longer does, the error notifications go.
    /// </summary>
    public class UnreachableServersNotificationTests : IClassFixture<DataServerFixture>
    {
        private readonly DataServerFixture m_server;

        public UnreachableServersNotificationTests(DataServerFixture server) => m_server = server;

        private static async Task Until(System.Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
            {
                await Task.Delay(50);
            }
        }

        [Fact]
        public async Task AServerThatFailsTwiceShowsAnErrorUntilItIsDismissed()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var silent = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            listener.Stop();
            var container = CommunicationRegistrationTests.CreateContainer(CommunicationRegistrationTests.User(m_server.Url + ";" + silent));
            var notifications = new NotificationService();
            notifications.Add(new Notification(NotificationType.Update, "Update available", _ => true));
            container.RegisterInstance<INotificationService>(notifications);
            var performance = container.Resolve<ICommunicationPerformanceController>();
            var controller = container.Resolve<UnreachableServersNotificationController>();

            // A first failure is transient.
            Assert.Empty(await performance.GetListOfUnreachableServers());

            controller.CheckAnyServersUnreachable();
            await Until(() => notifications.Notifications.Any(n => n.Type == NotificationType.Error));

            var error = notifications.Notifications.Single(n => n.Type == NotificationType.Error);
            Assert.Equal("One or more Quanovel data centers cannot be reached", error.Message);
            // The close button closes it without asking and leaves the list of servers alone.
            Assert.True(error.CloseAction(true));
            Assert.Equal(new[] { silent }, await performance.GetListOfUnreachableServers(false));

            await performance.ClearListOfUnreachableServers();
            controller.CheckAnyServersUnreachable();
            await Until(() => notifications.Notifications.All(n => n.Type != NotificationType.Error));

            Assert.Equal(new[] { NotificationType.Update }, notifications.Notifications.Select(n => n.Type));
        }
    }
}
