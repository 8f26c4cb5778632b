/*
 * Kinds a point in time can take; Empty is zero and the default.
 */
namespace ZallaRen.WpfClient.Controls;

public enum PointInTimeKind
{
	Empty,
	Date,
	YearAndMonth,
	ExplicitYear,
	Relative,
	Index,
	PeriodInYear,
	Custom,
	Error
}
