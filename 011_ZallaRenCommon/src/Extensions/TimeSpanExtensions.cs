using System.Globalization;

namespace ZallaRen.Common.Extensions;

/// <summary>
/// Extensions for the <see cref="TimeSpan"/> type.
/// </summary>
public static class TimeSpanExtensions
{
	/// <summary>
	/// The units must stay ordered from largest to smallest, because the first matching unit
	/// decides the text.
	/// </summary>
	private static readonly UnitInfo[] UnitInfos =
	[
		new UnitInfo(UnitName: "day", From: TimeSpan.FromDays, Format: "%d"),
		new UnitInfo(UnitName: "hour", From: TimeSpan.FromHours, Format: "%h"),
		new UnitInfo(UnitName: "minute", From: TimeSpan.FromMinutes, Format: "%m"),
		new UnitInfo(UnitName: "second", From: TimeSpan.FromSeconds, Format: "%s"),
	];

	/// <summary>
	/// Format a timespan to a floored approximate string, e.g. 43 minutes.
	/// </summary>
	/// <param name="this">The timespan to format.</param>
	/// <returns>The timespan as a string.</returns>
	/// <exception cref="ArgumentException"><paramref name="this"/> is negative.</exception>
	public static string ToFlooredOneUnitString(this TimeSpan @this)
	{
		if (@this < TimeSpan.Zero)
		{
			throw new ArgumentException("TimeSpan cannot be negative.", nameof(@this));
		}

		foreach (UnitInfo unitInfo in UnitInfos)
		{
			// The count is floored to whole units: 47 min 59 s gives "47 minutes", 90 minutes
			// gives "1 hour", and 3 days 5 hours gives "3 days".
			if (@this >= unitInfo.From(2))
			{
				return $"{@this.ToString(unitInfo.Format, CultureInfo.InvariantCulture)} {unitInfo.UnitName}s";
			}
			else if (@this >= unitInfo.From(1))
			{
				return $"1 {unitInfo.UnitName}";
			}
		}

		// Anything under one second, including zero, gives "0 seconds".
		return "0 " + UnitInfos.Last().UnitName + "s";
	}

	private record UnitInfo(
		string UnitName,
		Func<double, TimeSpan> From,
		string Format);
}
