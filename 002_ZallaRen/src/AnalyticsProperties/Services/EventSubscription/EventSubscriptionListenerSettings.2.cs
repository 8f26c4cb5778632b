/*
 * Persists a single timestamp setting, defaulting to year 1 at zero offset, the earliest
 * DateTimeOffset.
 */
using System;
using ZallaRen.Settings2;

namespace ZallaRen.AnalyticsProperties.Services.EventSubscription
{
  public sealed class EventSubscriptionListenerSettings : SettingsBase
  {
    [Setting(defaultValue: "1/1/0001 12:00:00 AM +00:00")]
    public DateTimeOffset TimeStamp { get => (DateTimeOffset)GetValue(); set => SetValue(value); }
  }
}
