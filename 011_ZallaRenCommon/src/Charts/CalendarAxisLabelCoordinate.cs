using System.Globalization;
 
namespace ZallaRen.Common.Charts;
 
/// <summary>
/// Defines a label coordinate for calendar axis.
/// </summary>
/// <param name="Coordinate">The cooridinate.</param>
/// <param name="Label">The label.</param>
/// <param name="IsPriorityLabel">Whether this is a priority label.</param>
public readonly record struct CalendarAxisLabelCoordinate(double Coordinate, string Label, bool IsPriorityLabel = false)
{
    /// <summary>
    /// Gets the coordinate.
    /// </summary>
    public double Coordinate { get; init; } = Coordinate;
 
    /// <summary>
    /// Gets the label.
    /// </summary>
    public string Label { get; init; } = Label;
 
    /// <summary>
    /// Gets whether the label has higher priority, hence it is diplayed instead of neighbour labels if overlap happens.
    /// </summary>
    public bool IsPriorityLabel { get; init; } = IsPriorityLabel;
 
    /// <summary>
    /// "r" gives a round-trip form of the double, and the invariant culture keeps the decimal point
    /// fixed. Example: 0.1 and "Jan" give "[0.1, Jan]". IsPriorityLabel is not shown.
    /// </summary>
    public override string ToString()
    {
        return string.Format(CultureInfo.InvariantCulture, "[{0:r}, {1}]", Coordinate, Label);
    }
}
