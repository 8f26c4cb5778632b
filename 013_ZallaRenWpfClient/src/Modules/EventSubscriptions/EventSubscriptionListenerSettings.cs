/*
 * Declares one timestamp setting, defaulting to the earliest date at offset zero, kept by the base
 * class.
 */
using System;
using ZallaRen.Settings2;

namespace ZallaRen.WpfClient.Modules.EventSubscriptions
{
	public sealed class EventSubscriptionListenerSettings : SettingsBase
	{
		[Setting("1/1/0001 12:00:00 AM +00:00")]
		public DateTimeOffset TimeStamp {
			get { return (DateTimeOffset)GetValue(); }
			set { SetValue(value); }
		}
	}
}
