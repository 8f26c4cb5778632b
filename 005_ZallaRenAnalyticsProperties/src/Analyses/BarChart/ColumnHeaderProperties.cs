/*
 * Describes one column header: inherited text formatting, plus a ShowScaling flag, a per-instance
 * default for that flag, and an optional variable source that can drive it. The overrides of
 * HasDefaultValue and GetDefaultValue report DefaultShowScaling as the default for ShowScaling,
 * and the loader uses that default when the store has no value. ApplyVariablesGenerated,
 * registered in the static constructor, resolves the inherited variables. Then, if the stored
 * source names a known variable, it writes that variable's boolean value into ShowScaling in the
 * store. ApplyTo copies the flag and its source, but not DefaultShowScaling.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Windows;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart;

/// <summary>
/// Ein einzelner Header in der Spaltenkopfzeile.
/// <para>
/// Der Default-Konstruktor belässt <see cref="DefaultShowScaling"/> auf <c>false</c>.
/// </para>
/// </summary>
[ManuscriptGeneratorAttribute]
[System.CLSCompliant(false)]
public class ColumnHeaderProperties : TextProperties
{
    private bool m_showScaling;
    private string? m_showScalingSource;

    /// <summary>
    /// Used by JSON deserialization; DefaultShowScaling is then set from its "defaultShowScaling"
    /// JSON property, or stays false.
    /// </summary>
    [JsonConstructor]
    public ColumnHeaderProperties() : base() { }

    /// <summary>
    /// Konstruktor mit <paramref name="defaultShowScaling"/>-Override und fetter Schrift.
    /// </summary>
    /// <param name="defaultShowScaling">
    /// Default-Wert für <see cref="ShowScaling"/>, abgelegt in <see cref="DefaultShowScaling"/>.
    /// </param>
    public ColumnHeaderProperties(bool defaultShowScaling)
        : this(new FontProperties(FontWeights.Bold), defaultShowScaling) { }

    /// <summary>
    /// Sets only DefaultShowScaling. ShowScaling itself stays false until it is loaded or set
    /// explicitly.
    /// </summary>
    protected ColumnHeaderProperties(FontProperties font, bool defaultShowScaling)
        : base(font, null) => DefaultShowScaling = defaultShowScaling;

    /// <summary>
    /// On an IPropertyDefault instance with no stored value, the loader uses GetDefaultValue below
    /// instead of this attribute's true. That gives false for the parameterless constructor and
    /// true for new ColumnHeaderProperties(true).
    /// </summary>
    [ManuscriptPropertyAttribute("Show scaling", Default = true)]
    public bool ShowScaling
    {
        get => m_showScaling;
        set => UpdateProperty(ref m_showScaling, value);
    }

    /// <inheritdoc />
    public override bool HasDefaultValue(string propertyName) =>
        propertyName == nameof(ShowScaling) || base.HasDefaultValue(propertyName);

    /// <inheritdoc />
    public override object? GetDefaultValue(string propertyName) =>
        propertyName == nameof(ShowScaling) ? DefaultShowScaling : base.GetDefaultValue(propertyName);

    /// <summary>
    /// Default-Wert für <see cref="ShowScaling"/>, geliefert über <see cref="GetDefaultValue"/>.
    /// </summary>
    [JsonPropertyName("defaultShowScaling")]
    public bool DefaultShowScaling { get; set; }

    /// <summary>
    /// Names the source whose variable feeds ShowScaling; ApplyVariablesGenerated reads it from the
    /// store under this property's name.
    /// </summary>
    [ManuscriptPropertyAttribute("Variable source", VariableTargets = new[] { nameof(ShowScaling) }, IsSource = true)]
    public string? ShowScalingSource
    {
        get => m_showScalingSource;
        set => SetProperty(ref m_showScalingSource, value);
    }

    static ColumnHeaderProperties()
    {
        ManuscriptUtilities.RegisterApplyVariables<ColumnHeaderProperties>(ApplyVariablesGenerated);
    }

    /// <inheritdoc />
    public override void ApplyTo(TextProperties target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
    {
        if (target == null)
            throw new ArgumentNullException(nameof(target));
        // Base text settings go first. The two values below are copied only to a
        // ColumnHeaderProperties target, and DefaultShowScaling is never copied, so the target
        // keeps its own default.
        base.ApplyTo(target, recordFactory, filter);

        if (target is not ColumnHeaderProperties other)
            return;

        if (filter == null || filter(this, nameof(ShowScaling)))
            other.ShowScaling = ShowScaling;

        if (filter == null || filter(this, nameof(ShowScalingSource)))
            other.ShowScalingSource = ShowScalingSource;
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
        ManuscriptUtilities.ApplyVariables(typeof(TextProperties), __store, __variables, __converter);

        // Read without a converter. Only text starting with the literal prefix Variable\ is
        // resolved; anything else returns with the store unchanged.
        var source = __store.GetProperty<string>(nameof(ShowScalingSource), (IConverter?)null);
        if (source == null || !source.StartsWith("Variable\\", StringComparison.Ordinal))
            return;

        // A source that names a variable missing from the dictionary is cleared in the store, and
        // the stored ShowScaling is left as it is.
        if (!__variables.TryGetValue(source, out var variable))
        {
            __store.StoreProperty(nameof(ShowScalingSource), (object?)null);
            return;
        }

        // A null result leaves the stored ShowScaling untouched. A non-bool result is converted to
        // bool before it replaces the stored value.
        var value = variable.ValueFromField(typeof(bool), (string?)null);
        if (value != null)
        {
            if (value is not bool)
                value = __converter.ChangeType(typeof(bool), value);
            __store.StoreProperty(nameof(ShowScaling), value);
        }
    }

    /// <inheritdoc />
    protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
        base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

        var rawShowScaling = __store.GetPropertyObject(nameof(ShowScaling));
        if (rawShowScaling != null)
        {
            // A stored bool is used directly; any other non-null value goes through the converter.
            ShowScaling = rawShowScaling is bool showScaling
                ? showScaling
                : __converter.ChangeType<bool>(rawShowScaling);
        }
        else if (this is IPropertyDefault defaults && defaults.HasDefaultValue(nameof(ShowScaling)))
        {
            // HasDefaultValue in this class answers true for ShowScaling, so this branch handles
            // every missing value on an IPropertyDefault instance. A null default would leave
            // ShowScaling unchanged.
            var defaultValue = defaults.GetDefaultValue(nameof(ShowScaling));
            if (defaultValue is bool defaultShowScaling)
                ShowScaling = defaultShowScaling;
            else if (defaultValue != null)
                ShowScaling = __converter.ChangeType<bool>(defaultValue);
        }
        else
        {
            // Reached only when this instance is not an IPropertyDefault, or when a subclass
            // reports no default; the result then matches the attribute's default of true.
            ShowScaling = true;
        }

        var rawSource = __store.GetPropertyObject(nameof(ShowScalingSource));
        if (rawSource != null)
        {
            ShowScalingSource = rawSource is string sourceText
                ? sourceText
                : __converter.ChangeType<string>(rawSource);
        }
        else
        {
            // An absent source is set to null directly, with no default lookup.
            ShowScalingSource = null;
        }

        (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }
}
