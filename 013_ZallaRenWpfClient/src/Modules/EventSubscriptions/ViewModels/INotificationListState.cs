/*
 * Notification filter state: one Boolean per notification key.
 */
using System;
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.EventSubscriptions.ViewModels {
	public interface INotificationListState {

		IDictionary<String, Boolean> NotificationFilter { get; }
	}
}
