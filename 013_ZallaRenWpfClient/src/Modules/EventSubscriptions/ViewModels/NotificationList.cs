using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Prism.Events;
using ZallaRen.Services.Events;
using ZallaRen.WpfClient.Modules.Notifications;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.EventSubscriptions.ViewModels
{
	/// <summary>
	/// The notifications of the start page: the updates of documents and folders whose subscription
	/// shows them on the start page, newest first, of the kinds that the filter of the state leaves
	/// shown (a kind not in the filter is shown). An update that is not the user's own makes the notifications new
	/// (<see cref="NewNotificationsEvent"/>).
	/// </summary>
	public sealed class NotificationList : ViewModelBase
	{
		private readonly INotificationListState m_state;
		private readonly IEventAggregator m_eventAggregator;
		private readonly IForeground m_foreground;

		public NotificationList(INotificationListState state, IEventAgency events, IEventAggregator eventAggregator, IForeground foreground)
		{
			m_state = state;
			m_eventAggregator = eventAggregator;
			m_foreground = foreground;
			events.GetEvent<EventSubscriptionEvent, SubscriptionUpdatedPayload>().Subscribe(HandleUpdate);
		}

		public ObservableCollection<ItemUpdatedPayload> Items { get; } = new();

		public bool IsShown(ItemUpdatedPayload item) =>
			!m_state.NotificationFilter.TryGetValue(item.Update.ToString(), out var shown) || shown;

		private Task HandleUpdate(SubscriptionUpdatedPayload update)
		{
			if (update.IsOwnChange || !update.Subscription.ShowOnStartPage || !IsShown(update.Payload))
				return Task.CompletedTask;

			return Task.Factory.StartNew(() =>
			{
				Items.Insert(0, update.Payload);
				if (!update.IsStartupEvent && !update.Payload.IsOld)
					m_eventAggregator.GetEvent<NewNotificationsEvent>().Publish(true);
			}, System.Threading.CancellationToken.None, TaskCreationOptions.None, m_foreground.TaskScheduler);
		}
	}
}
