using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using ZallaRen.Common;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.AnalyticsProperties.Analyses;

/// <summary>
/// Implements a variable restriction for <see cref="DateTime"/> values.
/// </summary>
public sealed partial class DateTimeRestriction : VariableRestriction, IDataErrorInfo
{
    /// <summary>
    /// Gets or sets the minimum.
    /// </summary>
    /// <value>The minimum.</value>
    [property: ManuscriptProperty("Min")]
    [ObservableProperty]
    private DateTime? min;

    /// <summary>
    /// Gets or sets the maximum.
    /// </summary>
    /// <value>The maximum.</value>
    [property: ManuscriptProperty("Max")]
    [ObservableProperty]
    private DateTime? max;

    /// <summary>
    /// Gets or sets the minimum.
    /// </summary>
    /// <value>The double minimum.</value>
    [JsonIgnore]
    public double DoubleMin
    {
        get
        {
            // A missing Min reads as 0.0, the same as DateTime.MinValue. Example: 0001-01-01 06:00
            // gives 360.
            return Min == null ? 0.0 : (Min.Value - DateTime.MinValue).TotalMinutes;
        }
        set
        {
            if (value != DoubleMin)
            {
                // The rebuilt base has Kind Unspecified, so any Kind the previous Min had is
                // dropped.
                var datetime = new DateTime(DateTime.MinValue.Ticks, DateTimeKind.Unspecified);
                Min = datetime.AddMinutes(value);
                // Min raises its own change notice; DoubleMin is announced here because it is not
                // generated.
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
            // A missing Max reads as 0.0; minutes are counted from DateTime.MinValue.
            return Max == null ? 0.0 : (Max.Value - DateTime.MinValue).TotalMinutes;
        }
        set
        {
            if (value != DoubleMax)
            {
                var datetime = new DateTime(DateTime.MinValue.Ticks, DateTimeKind.Unspecified);
                // A minute count beyond the DateTime range makes AddMinutes throw before Max
                // changes.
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
        if (variable is not DateTimeVariable x)
        {
            return "Restriction is not compatible with variable type";
        }

        if (!variable.Restriction.Enabled)
        {
            return string.Empty;
        }

        DateTime? value = x.Value;

        // An enabled restriction requires a value even when neither bound is set.
        if (value == null)
        {
            return "No value specified";
        }

        if (Min != null)
        {

            var v = value.Value;
            var m = Min.Value;

            // DateTime comparison uses ticks only and ignores Kind, so a local and a UTC time with
            // the same clock reading count as equal. Both bounds are inclusive.
            if (v.CompareTo(m) < 0)
            {
                return "Values below " + Min + " are not allowed";
            }
        }
        
        if (Max != null)
        {
            var v = value.Value;
            var m = Max.Value;

            if (v.CompareTo(m) > 0)
            {
                // The message uses DateTime's default ToString, so its format depends on the
                // current culture.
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
