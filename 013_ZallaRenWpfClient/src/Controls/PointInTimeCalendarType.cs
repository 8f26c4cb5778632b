/*
 * Calendar type of a point in time; Unknown is zero and the default.
 */
namespace ZallaRen.WpfClient.Controls;

public enum PointInTimeCalendarType
{
	Unknown,
	Date,
	Ordinal
}
