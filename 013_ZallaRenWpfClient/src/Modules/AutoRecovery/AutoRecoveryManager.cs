using System;
using Prism.Events;
using ZallaRen.Common;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Activities;

namespace ZallaRen.WpfClient.Modules.AutoRecovery
{
	/// <summary>
	/// Runs the auto-recovery of one activity (the auto-save user): at the start it hands the
	/// files that the previous session left to the activity to reopen (where it restores), then it
	/// writes the activity's state every five minutes while auto-recovery is on.
	/// </summary>
	public sealed class AutoRecoveryManager : IAutoRecoveryManager
	{
		private readonly IAutoSaveUser m_user;
		private readonly bool m_restore;
		private readonly IAutoRecovery m_autoRecovery;
		private readonly IAutoRecoveryPersistence m_persistence;
		private readonly ISettingsRepository m_settings;
		private readonly IEventAggregator m_events;
		private readonly IErrorSink m_errorSink;

		public AutoRecoveryManager(IAutoSaveUser user, bool restore, IAutoRecovery autoRecovery, IAutoRecoveryPersistence persistence,
			ISettingsRepository settings, IEventAggregator events, IErrorSink errorSink)
		{
			m_user = user;
			m_restore = restore;
			m_autoRecovery = autoRecovery;
			m_persistence = persistence;
			m_settings = settings;
			m_events = events;
			m_errorSink = errorSink;
		}

		public void Start()
		{
			if (m_restore && IsEnabled)
			{
				try
				{
					var documents = m_persistence.Load().GetAwaiter().GetResult();
					if (documents.Length != 0)
						m_user.OpenAutoSave(documents);
				}
				catch (Exception ex)
				{
					m_errorSink.ReportError(ex, "The auto-recovered {0} could not be opened.", m_user.ItemDescription);
				}
			}

			m_events.GetEvent<FiveMinuteTaskEvent>().Subscribe(Persist, ThreadOption.UIThread, true);
		}

		private bool IsEnabled => m_settings.Load<IAutoRecoveryGlobalSettings>().Result.Enabled;

		private async void Persist()
		{
			if (!IsEnabled)
				return;

			try
			{
				await m_autoRecovery.PersistAndFlush().ConfigureAwait(true);
			}
			catch (Exception ex)
			{
				m_errorSink.ReportError(ex, "The auto-recovery of {0} could not be written.", m_user.ItemDescription);
			}
		}
	}
}
