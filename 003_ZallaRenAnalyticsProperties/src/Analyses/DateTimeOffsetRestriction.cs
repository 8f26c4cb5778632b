using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using ZallaRen.Common;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.AnalyticsProperties.Analyses;

/// <summary>
/// Implements a variable restriction for <see cref="DateTimeOffset"/> values.
/// </summary>
public sealed partial class DateTimeOffsetRestriction : VariableRestriction, IDataErrorInfo
{
    /// <summary>
    /// Gets or sets the minimum.
    /// </summary>
    /// <value>The minimum.</value>
    [property: ManuscriptProperty("Min")]
    [ObservableProperty]
    private DateTimeOffset? min;

    /// <summary>
    /// Gets or sets the maximum.
    /// </summary>
    /// <value>The maximum.</value>
    [property: ManuscriptProperty("Max")]
    [ObservableProperty]
    private DateTimeOffset? max;

    /// <summary>
    /// Gets or sets the minimum.
    /// </summary>
    /// <value>The double minimum.</value>
    [JsonIgnore]
    public double DoubleMin
    {
        get
        {
            // A missing Min reads as 0.0, the same number as DateTimeOffset.MinValue, so "unset"
            // and "earliest" cannot be told apart here. Example: 0001-01-02 00:00 +00:00 gives
            // 1440.
            return Min == null ? 0.0 : (Min.Value - DateTimeOffset.MinValue).TotalMinutes;
        }
        set
        {
            if (value != DoubleMin)
            {
                // The rebuilt base has a zero offset, so every Min set through this path carries
                // UTC offset zero whatever offset it had before.
                var datetime = new DateTimeOffset(DateTimeOffset.MinValue.Ticks, new TimeSpan());
                Min = datetime.AddMinutes(value);
                // DoubleMin is not a generated property, so its change is announced by hand after
                // Min raises its own notice.
                OnPropertyChanged(nameof(DoubleMin));
            }
        }
    }

    /// <summary>
    /// Gets or sets the maximum.
    /// </summary>
    /// <value>The double maximum.</value>
    [JsonIgnore]
    public double DoubleMax
    {
        get
        {
            // A missing Max also reads as 0.0; minutes are counted from DateTimeOffset.MinValue.
            return Max == null ? 0.0 : (Max.Value - DateTimeOffset.MinValue).TotalMinutes;
        }
        set
        {
            if (value != DoubleMax)
            {
                var datetime = new DateTimeOffset(DateTimeOffset.MinValue.Ticks, new TimeSpan());
                // The result always has offset zero; a value past the DateTimeOffset range makes
                // AddMinutes throw.
                Max = datetime.AddMinutes(value);
                OnPropertyChanged(nameof(DoubleMax));
            }
        }
    }

    /// <summary>
    /// Gets an error message indicating what is wrong with this object.
    /// </summary>
    /// <value>An error message indicating what is wrong with this object. The default is an empty string ("").</value>
    [JsonIgnore]
    public string Error { get; } = string.Empty;

    /// <summary>
    /// Gets the error message for the property with the given name.
    /// </summary>
    /// <value>The error message for the property. The default is an empty string ("").</value>
    [JsonIgnore]
    public string this[string columnName] => columnName switch
    {
        "Min" => (Min == null) ? "Min cannot be empty" : string.Empty,
        "Max" => (Max == null) ? "Max cannot be empty" : string.Empty,
        _ => string.Empty
    };

    /// <summary>
    /// Validates this restriction against the specified variable.
    /// </summary>
    /// <param name="variable">The variable.</param>
    /// <returns>A description of the error, if there is one. <see cref="string.Empty"/>, otherwise.</returns>
    public override string Validate(DocumentVariable variable)
    {
        if (variable is not DateTimeOffsetVariable x)
        {
            return "Restriction is not compatible with variable type";
        }

        if (!variable.Restriction.Enabled)
        {
            return string.Empty;
        }

        DateTimeOffset? value = x.Value;

        // An enabled restriction requires a value even when neither bound is set.
        if (value == null)
        {
            return "No value specified";
        }

        if (Min != null)
        {

            var v = value.Value;
            var m = Min.Value;

            // Bounds are inclusive, and DateTimeOffset compares the UTC instant, so different
            // offsets for the same moment count as equal.
            if (v.CompareTo(m) < 0)
            {
                // The bound's default string form is used, so the message follows the current
                // culture.
                return "Values below " + Min + " are not allowed";
            }
        }
        
        if (Max != null)
        {
            var v = value.Value;
            var m = Max.Value;

            // A value equal to Max passes; only later instants fail.
            if (v.CompareTo(m) > 0)
            {
                return "Values above " + Max + " are not allowed";
            }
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
    }
}
