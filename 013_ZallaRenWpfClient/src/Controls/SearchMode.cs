/*
 * Modes that trigger a search; Instant has value zero and is the default.
 */
namespace ZallaRen.WpfClient.Controls;

public enum SearchMode
{
	Instant,
	StoppableInstant,
	Immediate,
	Delayed,
	AlwaysEnabled,
	ExternalDecision
}
