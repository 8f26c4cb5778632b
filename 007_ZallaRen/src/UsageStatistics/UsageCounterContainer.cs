/*
 * Collects usage counts in memory under one lock and moves them to a SQLite table keyed by day and
 * counter name. Increment and IncrementError add to the in-memory dictionary. Store swaps that
 * dictionary for an empty one and adds its totals to today's rows, so counts made during a write
 * go to the next store. StoreAndSend runs Store and then Send on the thread pool; Send hands each
 * day before today to the optional sender and deletes that day's rows. StopUsageCounter shuts off
 * further counting before its last Store.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Unity;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;

namespace ZallaRen.UsageStatistics
{
  /// <summary>
  /// The program's usage counter: counts in memory, adds the counts of the day to the usage
  /// statistics database when stored, and hands the days before today to the sender (when one is
  /// registered), removing them once sent. Nothing is stored while the statistics are switched off.
  /// </summary>
  public sealed class UsageCounterContainer : IUsageCounter, IUsageCounterContainer
  {
    private readonly ISettingsRepository m_settings;
    private readonly ILogger m_logger;
    /// <summary>
    /// Guards m_names, m_counts and m_stopped together; the database work runs outside it.
    /// </summary>
    private readonly object m_lock = new();
    /// <summary>
    /// Holds every name counted since construction, because Store doesn't clear it, so Counters
    /// also lists names whose counts are already stored.
    /// </summary>
    private readonly SortedSet<string> m_names = new(StringComparer.Ordinal);
    /// <summary>
    /// Store replaces this dictionary rather than clearing it, so the old one can be written
    /// without holding the lock.
    /// </summary>
    private Dictionary<string, (int Count, int Errors)> m_counts = new(StringComparer.Ordinal);
    /// <summary>
    /// Set by StopUsageCounter; from then on Add drops every count.
    /// </summary>
    private bool m_stopped;

    public UsageCounterContainer(ISettingsRepository settings, ILogger logger)
    {
      m_settings = settings;
      m_logger = logger;
    }

    [OptionalDependency]
    public ISendStatisticsToServer Sender { get; set; }

    [OptionalDependency]
    public CounterLoggerService CounterLogger { get; set; }

    public IReadOnlyCollection<string> Counters
    {
      get
      {
        // Copies the names under the lock, so callers can enumerate the copy while counting goes
        // on.
        lock (m_lock)
          return m_names.ToList();
      }
    }

    public void Increment(string counterName) => Add(counterName, 1, 0);

    public void IncrementError(string counterName) => Add(counterName, 0, 1);

    public void Store()
    {
      Dictionary<string, (int Count, int Errors)> counts;
      lock (m_lock)
      {
        counts = m_counts;
        m_counts = new(StringComparer.Ordinal);
      }

      var configuration = m_settings.Load<IUsageStatisticsConfiguration>().Result;
      // The counts were already taken out above, so while the statistics are switched off they are
      // dropped, not kept for later.
      if (!configuration.IsActive || counts.Count == 0)
        return;

      using var connection = Open(configuration);
      // One transaction for all rows: either every counter of this store is added or none is.
      using var transaction = connection.BeginTransaction();
      foreach (var (name, (count, errors)) in counts)
      {
        // The upsert adds to an existing (Day, Name) row: storing Count 2, Errors 0 for one name
        // twice on one day leaves Count 4, Errors 0.
        using var command = new SQLiteCommand(
          "INSERT INTO Counters (Day, Name, Count, Errors) VALUES (@day, @name, @count, @errors) " +
          "ON CONFLICT (Day, Name) DO UPDATE SET Count = Count + @count, Errors = Errors + @errors",
          connection, transaction);
        command.Parameters.AddWithValue("@day", Today());
        command.Parameters.AddWithValue("@name", name);
        command.Parameters.AddWithValue("@count", count);
        command.Parameters.AddWithValue("@errors", errors);
        command.ExecuteNonQuery();
      }

      transaction.Commit();
    }

    /// <summary>
    /// An exception from either step is caught and logged, not passed to the returned task; counts
    /// taken by a failed Store are not put back.
    /// </summary>
    public Task StoreAndSend() => Task.Run(() =>
    {
      try
      {
        Store();
        Send();
      }
      catch (Exception ex)
      {
        m_logger.LogError(ex, "Failed to store or send usage statistics");
      }
    });

    public Task StopUsageCounter()
    {
      lock (m_lock)
        m_stopped = true;

      // Counts made before the flag was set are still in m_counts and go to the database here.
      return Task.Run(Store);
    }

    private void Add(string counterName, int count, int errors)
    {
      lock (m_lock)
      {
        if (m_stopped)
          return;

        m_names.Add(counterName);
        // A missing name gives the default (0, 0), so the first Increment leaves (1, 0).
        m_counts.TryGetValue(counterName, out var current);
        m_counts[counterName] = (current.Count + count, current.Errors + errors);
      }

      CounterLogger?.Log(counterName, count, errors);
    }

    /// <summary>
    /// Sends each finished day (today's counts can still grow) and deletes it once sent.
    /// </summary>
    private void Send()
    {
      var sender = Sender;
      var configuration = m_settings.Load<IUsageStatisticsConfiguration>().Result;
      // Without a database file there is nothing to send, and Open would create one.
      if (sender == null || !configuration.IsActive || !File.Exists(configuration.DatabaseFilePath))
        return;

      using var connection = Open(configuration);
      var days = new SortedDictionary<string, List<UsageCounter>>(StringComparer.Ordinal);
      // Days are "yyyy-MM-dd" strings, which sort in date order, so "< today" selects finished
      // days and the SortedDictionary sends them oldest first.
      using (var command = new SQLiteCommand("SELECT Day, Name, Count, Errors FROM Counters WHERE Day < @today", connection))
      {
        command.Parameters.AddWithValue("@today", Today());
        using var reader = command.ExecuteReader();
        while (reader.Read())
        {
          var day = reader.GetString(0);
          if (!days.TryGetValue(day, out var counters))
            days.Add(day, counters = new List<UsageCounter>());
          counters.Add(new UsageCounter(reader.GetString(1), reader.GetInt32(2), reader.GetInt32(3)));
        }
      }

      foreach (var (day, counters) in days)
      {
        // A day's rows are deleted only after Send returns for it; if Send throws, that day and
        // the later ones stay for the next attempt.
        sender.Send(counters, DateTime.ParseExact(day, "yyyy-MM-dd", CultureInfo.InvariantCulture));
        using var delete = new SQLiteCommand("DELETE FROM Counters WHERE Day = @day", connection);
        delete.Parameters.AddWithValue("@day", day);
        delete.ExecuteNonQuery();
      }
    }

    private static SQLiteConnection Open(IUsageStatisticsConfiguration configuration)
    {
      // The folder of the database file must exist before SQLite opens the path.
      Directory.CreateDirectory(Path.GetDirectoryName(configuration.DatabaseFilePath)!);
      var connection = new SQLiteConnection(new SQLiteConnectionStringBuilder
      {
        DataSource = configuration.DatabaseFilePath,
        Pooling = configuration.ConnectionPooling,
      }.ConnectionString);
      connection.Open();
      // Runs on every open, so a new or deleted database file gets the table before any query.
      using var create = new SQLiteCommand(
        "CREATE TABLE IF NOT EXISTS Counters (Day TEXT NOT NULL, Name TEXT NOT NULL, Count INTEGER NOT NULL, Errors INTEGER NOT NULL, PRIMARY KEY (Day, Name))",
        connection);
      create.ExecuteNonQuery();
      return connection;
    }

    private static string Today() => DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
  }
}
