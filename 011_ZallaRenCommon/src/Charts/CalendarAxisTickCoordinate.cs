using System.Globalization;

namespace ZallaRen.Common.Charts;

/// <summary>
/// Represents a tick coordinate for either a calendar axis or 
/// a log axis.</summary>
/// <param name="Index">Index of tick can be used 
/// to get formatted string for the tick using statement 
/// string tickLabel = axis.GetTickLabel(Index). This is 
/// helpful for both log axes and calendar axes.</param>
/// <param name="Coordinate">The X or Y coordinate of the tick 
/// it is within the coordinate bounds of the axis.</param>
/// <param name="IsMajor">IsMajor is true if the tick is a
/// major tick. Major ticks should be highlighted.</param>
public readonly record struct CalendarAxisTickCoordinate(
  int Index, double Coordinate, bool IsMajor)
{
  /// <summary>
  /// Returns the tick as "[Index, Coordinate, IsMajor]" using the
  /// invariant culture and a round-trippable coordinate.</summary>
  public override string ToString() =>
    string.Format(CultureInfo.InvariantCulture, "[{0}, {1:r}, {2}]",
      Index, Coordinate, IsMajor);
}
