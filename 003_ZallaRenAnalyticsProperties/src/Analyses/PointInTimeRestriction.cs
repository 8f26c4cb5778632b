using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.AnalyticsProperties.Analyses;

/// <summary>
/// Restriction for point-in-time variables.
/// </summary>
public sealed partial class PointInTimeRestriction : VariableRestriction
{
    /// <summary>
    /// Gets or sets the minimum.
    /// </summary>
    /// <value>The minimum value.</value>
    [property: ManuscriptProperty("Min", Default = "")]
    [ObservableProperty]
    private PointInTime min = PointInTime.Empty;

    /// <summary>
    /// Gets or sets the maximum.
    /// </summary>
    /// <value>The maximum value.</value>
    [property: ManuscriptProperty("Max", Default = "")]
    [ObservableProperty]
    private PointInTime max = PointInTime.Empty;

    /// <summary>
    /// Gets the minimum ordinal value.
    /// </summary>
    /// <value>The integer minimum.</value>
    [JsonIgnore]
    public int IntMin
    {
        // The lower bound takes the start index of an ambiguous period, so a minimum covers the
        // whole of its period.
        get => ToInteger(Min, false);
    }

    /// <summary>
    /// Gets the maximum ordinal value.
    /// </summary>
    /// <value>The integer maximum.</value>
    [JsonIgnore]
    public int IntMax
    {
        // The upper bound takes the end index of an ambiguous period, so a maximum still admits
        // values inside its last period.
        get => ToInteger(Max, true);
    }

    /// <summary>
    /// Gets the minimum as a <see cref="DateTime"/>.
    /// </summary>
    /// <value>The date minimum.</value>
    [JsonIgnore]
    public DateTime DateMin
    {
        // Throws InvalidOperationException while Frequency is Ordinal, as ToInteger does.
        get => ToDateTime(Min, false);
    }

    /// <summary>
    /// Gets the maximum as a <see cref="DateTime"/>.
    /// </summary>
    /// <value>The date maximum.</value>
    [JsonIgnore]
    public DateTime DateMax
    {
        get => ToDateTime(Max, true);
    }

    /// <summary>
    /// Gets a list of valid frequency values.
    /// </summary>
    /// <value>The frequencies.</value>
    public static List<ValueDescription<SeriesCalendarFrequency>> Frequencies
    {
        // A new list is built on every read, so callers may change it without affecting other
        // callers. Ordinal is left out because the conversions here reject it.
        get => new List<ValueDescription<SeriesCalendarFrequency>>(8)
        {
            new ValueDescription<SeriesCalendarFrequency>(SeriesCalendarFrequency.Annual, "Annual"),
            new ValueDescription<SeriesCalendarFrequency>(SeriesCalendarFrequency.SemiAnnual, "Semiannual"),
            new ValueDescription<SeriesCalendarFrequency>(SeriesCalendarFrequency.QuadMonthly, "Quadmonthly"),
            new ValueDescription<SeriesCalendarFrequency>(SeriesCalendarFrequency.Quarterly, "Quarterly"),
            new ValueDescription<SeriesCalendarFrequency>(SeriesCalendarFrequency.BiMonthly, "Bimonthly"),
            new ValueDescription<SeriesCalendarFrequency>(SeriesCalendarFrequency.Monthly, "Monthly"),
            new ValueDescription<SeriesCalendarFrequency>(SeriesCalendarFrequency.Weekly, "Weekly"),
            new ValueDescription<SeriesCalendarFrequency>(SeriesCalendarFrequency.Daily, "Daily")
        };
    }

    /// <summary>
    /// Gets or sets the frequency.
    /// </summary>
    /// <value>The frequency.</value>
    [property: ManuscriptProperty("Frequency", Default = SeriesCalendarFrequency.Daily)]
    [ObservableProperty]
    private SeriesCalendarFrequency frequency = SeriesCalendarFrequency.Daily;

    /// <summary>
    /// Gets or sets the calendar.
    /// </summary>
    /// <value>The calendar.</value>
    [ObservableProperty]
    private SeriesCalendar? calendar;

    /// <summary>
    /// Validates this restriction against the specified variable.
    /// </summary>
    /// <param name="variable">The variable.</param>
    /// <returns>A description of the error, if there is one. <see cref="string.Empty"/>, otherwise.</returns>
    public override string Validate(DocumentVariable variable)
    {
        // Any other variable type is reported as an error rather than thrown, so the caller always
        // receives a message.
        if (variable is not PointInTimeVariable x)
        {
            return "Restriction is not compatible with variable type";
        }

        // With the restriction off there are no bounds to compare against, so only an absolute
        // value is accepted; a relative or empty value would have nothing to resolve against.
        if (!variable.Restriction.Enabled)
        {
            if ((null == x.Value) || x.Value.IsEmpty || x.Value.IsRelative)
            {
                return $"Value must have an absolute value if it isn't restricted";
            }

            return string.Empty;
        }

        // A null value is treated as empty so that the index conversion below always has a value
        // to work on.
        var val = x.Value ?? PointInTime.Empty;

        // Years below 1000 are rejected before conversion, whatever the bounds are.
        if (val.HasYear && (val.Year < 1000))
        {
            return $"Year must be at least 1000";
        }

        var min = ToInteger(Min, false);
        var max = ToInteger(Max, true);
        // The value is converted as an end point, like Max, so a value inside the maximum's period
        // does not exceed it.
        var v = ToInteger(val, true);

        // Both ends are inclusive: a value whose index equals min or max passes.
        if ((v < min) || (v > max))
        {
            var calendar = GetOrCreateCalendar();

            // An empty or relative bound has no readable form of its own, so it is shown as the
            // calendar point at its resolved index.
            string Format(PointInTime t, int index) =>
                (t.IsEmpty || t.IsRelative ? new PointInTime(calendar, index) : t).ToString(CultureInfo.CurrentCulture);

            var strMin = Format(Min, min);
            var strMax = Format(Max, max);
            var strValue = Format(val, v);
            
            return $"The value {strValue} must be between {strMin} and {strMax}";
        }

        return string.Empty;
    }

    /// <summary>
    /// Adds the callback invoked when restriction parameters are updated.
    /// </summary>
    /// <param name="action">The action.</param>
    public override void AddUpdateCallback(Action action)
    {
        // Observe changes
        Observe(nameof(Min), action);
        Observe(nameof(Max), action);
        Observe(nameof(Frequency), action);
        Observe(nameof(Calendar), action);
    }

    /// <summary>
    /// Invoked when a property is changed.
    /// </summary>
    /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        // The base call runs first so that Min or Max listeners see the new value before the
        // derived IntMin or IntMax notices arrive.
        base.OnPropertyChanged(e);

        if (e.PropertyName == nameof(Min))
        {
            OnPropertyChanged(nameof(IntMin));
        }
        else if (e.PropertyName == nameof(Max))
        {
            OnPropertyChanged(nameof(IntMax));
        }
        else if ((e.PropertyName == nameof(Frequency)) ||
                 (e.PropertyName == nameof(Calendar)))
        {
            // Frequency and Calendar change how both bounds map to indices, so both derived values
            // are announced.
            OnPropertyChanged(nameof(IntMin));
            OnPropertyChanged(nameof(IntMax));
        }
    }

    /// <summary>
    /// Converts to an ordinal index.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <param name="end">Is this an end date? If so, use the next day when there is ambiguity.</param>
    /// <returns>An ordinal index.</returns>
    public int ToInteger(PointInTime value, bool end)
    {
        // Ordinal frequency has no calendar mapping, so conversion is refused instead of producing
        // an index.
        if (Frequency == SeriesCalendarFrequency.Ordinal)
        {
            throw new InvalidOperationException("Ordinal frequency is not supported");
        }

        var calendar = GetOrCreateCalendar();

        return value.GetCalendarIndex(calendar, end);
    }

    /// <summary>
    /// Converts from an ordinal.
    /// </summary>
    /// <param name="v">The value to convert.</param>
    /// <returns>A PointInTime value.</returns>
    public PointInTime FromInteger(int v)
    {
        return new PointInTime(GetOrCreateCalendar(), v);
    }

    /// <summary>
    /// Converts to a <see cref="DateTime"/>.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <param name="end">Is this an end date? If so, use the next day when there is ambiguity.</param>
    /// <returns>A <see cref="DateTime"/> value.</returns>
    /// <exception cref="InvalidOperationException">Ordinal frequency is not supported</exception>
    public DateTime ToDateTime(PointInTime value, bool end)
    {
        if (Frequency == SeriesCalendarFrequency.Ordinal)
        {
            throw new InvalidOperationException("Ordinal frequency is not supported");
        }

        var calendar = GetOrCreateCalendar();
        var index    = value.GetCalendarIndex(calendar, end);

        return calendar.GetTimeFromIndex(index);
    }

    private SeriesCalendar GetOrCreateCalendar()
    {
        // Without a set Calendar, a new one is built from Frequency and the current time on every
        // call, so results from empty or relative points can shift between calls.
        return Calendar ?? new SeriesCalendar(Frequency, Weekdays.None, DateTime.Now, 0, 0);
    }
}
