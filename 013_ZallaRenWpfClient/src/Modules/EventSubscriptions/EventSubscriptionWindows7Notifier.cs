/*
 * Turns subscription-update events into desktop alerts. The constructor subscribes ShowToast to
 * the event agency, and each payload must pass TestShowToast. A startup payload yields one shared
 * startup alert. Any other payload yields a three-line alert built from the item's text, its
 * formatted folder and its stored metadata. The string overload moves to the foreground scheduler
 * before showing the Telerik alert, and clicking the alert starts a process with the item's Mri.
 */
using ZallaRen.Globalization;
using ZallaRen.Services.Events;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Modules.ToastNotifications;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ZallaRen.FileStorage;
using Telerik.Windows.Controls;
using ZallaRen.Utilities;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Modules.EventSubscriptions
{
	public sealed class EventSubscriptionWindows7Notifier : WindowsToastNotificationBase
	{
		private readonly IForeground m_foreground;
		private readonly IProcessStart m_processStart;
		private readonly IStorageRepository m_storageRepository;
		private readonly RadDesktopAlertManager m_desktopAlertManager;
		private const int ShowDuration = 5000;
		private readonly object m_lock = new object();
		/// <summary>
		/// Guarded by m_lock so that concurrent startup events produce only one startup alert per
		/// notifier instance.
		/// </summary>
		private bool m_hasTriggeredStartupEvent;

		public EventSubscriptionWindows7Notifier(IEventAgency events, IForeground foreground, IProcessStart processStart, IStorageRepository storageRepository)
		{
			m_foreground = foreground;
			m_processStart = processStart;
			m_storageRepository = storageRepository;

			m_desktopAlertManager = new RadDesktopAlertManager();

			events.GetEvent<EventSubscriptionEvent, SubscriptionUpdatedPayload>().Subscribe(ShowToast);
		}

		private async Task ShowToast(SubscriptionUpdatedPayload arg)
		{
			if (!TestShowToast(arg))
				return;

			if (arg != null && arg.IsStartupEvent)
			{
				lock (m_lock)
				{
					if (m_hasTriggeredStartupEvent)
						return;

					m_hasTriggeredStartupEvent = true;
				}

				ShowToast("One or more documents and folders have been updated", new Mri("https://updates.example/shownotifications"));
				return;
			}

			var eventArgs = arg.Payload;

			// Confirmed updates raise no alert.
			if (eventArgs.Update == ItemUpdate.Confirmed)
				return;

			var text = GetText(eventArgs);

			// Metadata is looked up under the new path when there is one, else under the current
			// path; it may come back null.
			var metadata = await m_storageRepository.TryLoadMetadata(eventArgs.NewPath ?? eventArgs.Path).ConfigureAwait(false);

			// Gives an author line when LastSavedBy is set; otherwise "At" with LastModified,
			// falling back to the event Timestamp when metadata or LastModified is null.
			var time = metadata != null && !metadata.LastSavedBy.IsNullOrEmpty()
				? FormattableStringEx.CurrentCulture($"By {metadata.LastSavedBy} at {metadata.LastModified?.LocalDateTime}")
				: FormattableStringEx.CurrentCulture($"At {metadata?.LastModified?.LocalDateTime ?? eventArgs.Timestamp}");

			var folder = await m_storageRepository.FormatPath(eventArgs.Path).ConfigureAwait(false);

			ShowToast(text + "\n" + folder + "\n" + time, eventArgs.NewPath);
		}

		private async void ShowToast(string content, Mri mri)
		{
			// The earlier awaits used ConfigureAwait(false), so this resumes on the foreground
			// scheduler before the alert control is created.
			await m_foreground.TaskScheduler;

			// Without an Mri, the alert has no click command.
			var command = mri != null ? new DelegateCommand(x => ShowMri(mri)) : null;

			m_desktopAlertManager.ShowAlert(new RadDesktopAlert
			{
				Header = "Quanovel",
				Content = content,
				Command = command,
				ShowDuration = ShowDuration,
				Icon = IconImage.Value,
				IconColumnWidth = 48,
				IconMargin = new Thickness(10, 0, 20, 0),
				Background = new SolidColorBrush(Color.FromArgb(240, 245, 245, 245)),
				Foreground = Brushes.Black
			}, reuse: true);

			void ShowMri(Mri path)
			{
				m_processStart.Start(path.ToString());
			}
		}
	}
}
