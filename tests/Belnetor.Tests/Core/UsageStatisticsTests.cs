/*
 * Tests UsageCounterContainer with settings that point at a SQLite file in a temporary folder.
 * Counts are stored, the stored rows are moved back to an earlier day with plain SQL, and more is
 * counted. Sending twice then shows that the earlier day reaches the recording sender only once
 * and that only today's rows are left in the database.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Unity;
using Xunit;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using MemoryRegistry = Belnetor.Tests.Core.SettingsTests.MemoryRegistry;

namespace Belnetor.Tests.Core
{
    /// <summary>
    /// The usage counter that the framework registers: counts kept per day in the statistics
    /// database named by the settings, finished days handed to the sender.
    /// </summary>
    public class UsageStatisticsTests
    {
        [Fact]
        public void CountsAreStoredPerDayAndEachFinishedDayIsSentOnceThenRemoved()
        {
            // A fresh folder per run keeps the database of one run away from another.
            var folder = Path.Combine(Path.GetTempPath(), "belnetor-usage-" + Guid.NewGuid().ToString("N"));
            var database = Path.Combine(folder, "usage.db");
            try
            {
                var user = new MemoryRegistry(SettingsUtilities.UserRegistryName);
                user.Keys["UsageStatistics"] = new Dictionary<string, object> { { "DatabaseFilePath", database } };
                var container = new UnityContainer();
                container.RegisterInstance<IRegistryAccessor>(SettingsUtilities.UserRegistryName, user);
                container.RegisterInstance<IRegistryAccessor>(SettingsUtilities.MachineRegistryName, new MemoryRegistry(SettingsUtilities.MachineRegistryName));
                var settings = new SettingsRepository(new UnityContainerAdapter(container), NullLogger.Instance);
                settings.RegisterRegistrySetting<IUsageStatisticsConfiguration, UsageStatisticsConfiguration>(false, "UsageStatistics");
                var sender = new Sender();
                // The sender records what it is given instead of sending it.
                var counter = new UsageCounterContainer(settings, NullLogger.Instance) { Sender = sender };

                counter.Increment("MainApp.Application.Start");
                counter.Increment("MainApp.Application.Start");
                // The error is counted on the same counter as the two starts.
                counter.IncrementError("MainApp.Application.Start");
                counter.Store();
                // Moving the stored rows to an earlier day makes that day finished.
                Execute(database, "UPDATE Counters SET Day = '2026-01-02'");
                counter.Increment("MainApp.Application.Start");
                counter.StoreAndSend().Wait();
                // The second call finds no finished day left, so the sender is still called once.
                counter.StoreAndSend().Wait();

                var (counters, day) = Assert.Single(sender.Sent);
                Assert.Equal(new DateTime(2026, 1, 2), day);
                var sent = Assert.Single(counters);
                // The finished day carries both starts and the error; the start counted after the
                // move is not in it.
                Assert.Equal(("MainApp.Application.Start", 2, 1), (sent.Name, sent.Count, sent.ErrorCount));
                // Only the later start is left, so the sent day's rows were removed.
                Assert.Equal(1L, Execute(database, "SELECT SUM(Count) FROM Counters"));
            }
            finally
            {
                // Pooled connections can keep the database file open, which would stop the folder
                // from being deleted.
                SQLiteConnection.ClearAllPools();
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Opens a new connection for each statement and returns the first column of the first row.
        /// </summary>
        private static object Execute(string database, string sql)
        {
            using var connection = new SQLiteConnection("Data Source=" + database);
            connection.Open();
            using var command = new SQLiteCommand(sql, connection);
            return command.ExecuteScalar();
        }

        private sealed class Sender : ISendStatisticsToServer
        {
            /// <summary>
            /// Each entry holds one call's counters, copied into a list, and its sample date.
            /// </summary>
            public List<(List<UsageCounter> Counters, DateTime Day)> Sent { get; } = new();

            /// <summary>
            /// The includeExtraCounters argument is ignored.
            /// </summary>
            public void Send(IEnumerable<UsageCounter> counters, DateTime sampleDate, bool includeExtraCounters = true)
                => Sent.Add((counters.ToList(), sampleDate));
        }
    }
}
