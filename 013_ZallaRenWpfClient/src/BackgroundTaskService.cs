using System;
using System.Threading;
using Prism.Events;
using ZallaRen.Common;

namespace ZallaRen.WpfClient
{
	/// <summary>
	/// Publishes the background task events while the program runs: <see cref="ThirtySecondTaskEvent"/>,
	/// <see cref="FiveMinuteTaskEvent"/> and <see cref="HourlyTaskEvent"/> when that long has passed
	/// since the last one, <see cref="DailyTaskEvent"/> when the date changes and
	/// <see cref="NightlyTaskEvent"/> once a night, between midnight and <see cref="NightEndHour"/>.
	/// The subscribers choose their thread; the events are published from a timer thread.
	/// </summary>
	public sealed class BackgroundTaskService : IDisposable
	{
		public const int NightEndHour = 5;

		private static readonly TimeSpan TickInterval = TimeSpan.FromSeconds(30);

		private readonly IEventAggregator m_eventAggregator;
		private readonly IClock m_clock;
		private readonly object m_lock = new object();
		private Timer? m_timer;
		private DateTime m_lastThirtySecond;
		private DateTime m_lastFiveMinute;
		private DateTime m_lastHourly;
		private DateTime m_lastDaily;
		private DateTime m_lastNightly;

		public BackgroundTaskService(IEventAggregator eventAggregator, IClock clock)
		{
			m_eventAggregator = eventAggregator;
			m_clock = clock;
			// Counting starts at construction: nothing is due at once.
			m_lastThirtySecond = m_lastFiveMinute = m_lastHourly = m_lastDaily = m_lastNightly = clock.Now;
		}

		/// <summary>
		/// Starts the timer that calls <see cref="Tick"/> every thirty seconds.
		/// </summary>
		public void Run()
		{
			m_timer ??= new Timer(_ => Tick(), null, TickInterval, TickInterval);
		}

		/// <summary>
		/// Publishes the events that are due at the clock's present time.
		/// </summary>
		public void Tick()
		{
			bool thirtySecond, fiveMinute, hourly, daily, nightly;
			lock (m_lock)
			{
				var now = m_clock.Now;

				thirtySecond = IsDue(ref m_lastThirtySecond, now, TimeSpan.FromSeconds(30));
				fiveMinute = IsDue(ref m_lastFiveMinute, now, TimeSpan.FromMinutes(5));
				hourly = IsDue(ref m_lastHourly, now, TimeSpan.FromHours(1));

				daily = now.Date != m_lastDaily.Date;
				if (daily)
					m_lastDaily = now;

				nightly = now.Hour < NightEndHour && now.Date != m_lastNightly.Date;
				if (nightly)
					m_lastNightly = now;
			}

			if (thirtySecond)
				m_eventAggregator.GetEvent<ThirtySecondTaskEvent>().Publish();
			if (fiveMinute)
				m_eventAggregator.GetEvent<FiveMinuteTaskEvent>().Publish();
			if (hourly)
				m_eventAggregator.GetEvent<HourlyTaskEvent>().Publish();
			if (daily)
				m_eventAggregator.GetEvent<DailyTaskEvent>().Publish();
			if (nightly)
				m_eventAggregator.GetEvent<NightlyTaskEvent>().Publish();
		}

		private static bool IsDue(ref DateTime last, DateTime now, TimeSpan interval)
		{
			if (now - last < interval)
				return false;

			last = now;
			return true;
		}

		public void Dispose()
		{
			m_timer?.Dispose();
			m_timer = null;
		}
	}
}
