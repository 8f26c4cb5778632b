using Prism.Events;

namespace Belnetor.MainApp.Modules.AnalyticsActivity;

/// <summary>
/// Published when series of an in-house provider were saved: the provider ("mb" for my calculated
/// series), the series when only one changed, and how the save went.
/// </summary>
public sealed class InHouseSeriesChangedEvent : PubSubEvent<(string Provider, string? PrimaryName, InHouseSaveResults Result)>
{
}

/// <summary>
/// How a save of in-house series went, as far as the saver knows.
/// </summary>
public enum InHouseSaveResults
{
	Unknown,
}
