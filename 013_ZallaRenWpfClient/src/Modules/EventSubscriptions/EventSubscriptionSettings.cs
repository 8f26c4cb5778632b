using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Settings2;

namespace ZallaRen.WpfClient.Modules.EventSubscriptions
{
	/// <summary>
	/// The user's event subscriptions, kept with the settings on the server. The settings keep plain
	/// values, so each subscription is stored in its written form (<see cref="EventSubscriptionTypeConverter"/>).
	/// </summary>
	public sealed class EventSubscriptionSettings : SettingsBase
	{
		private static readonly EventSubscriptionTypeConverter Converter = new();

		public IReadOnlyList<EventSubscription> Subscriptions
		{
			get => (StoredSubscriptions ?? Array.Empty<string>()).Select(s => (EventSubscription)Converter.ConvertFromInvariantString(s)!).ToList();
			set => StoredSubscriptions = value.Select(s => Converter.ConvertToInvariantString(s)!).ToArray();
		}

		[Setting]
		private string[]? StoredSubscriptions
		{
			get => GetValue<string[]?>();
			set => SetValue(value);
		}
	}
}
