/*
 * Defines the enum-valued document variables: a generic base that stores an enum Value and hands
 * it back as a member of any requested enum type, and concrete types for line style, marker style,
 * content alignment, axis detail, tick mode, step unit and scale mode, plus two double-valued ones
 * for line width and marker size. Every class registers a static callback with ManuscriptUtilities
 * from its static constructor. Each callback passes its own direct base type to ApplyVariables, so
 * each level names the level above it. Several classes also carry a fixed table pairing enum
 * values with display text, which is shared by all instances and returned as is by a property.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Enums;
using ContentAlignment = ZallaRen.AnalyticsProperties.Analyses.TimeChart.ContentAlignment;

namespace ZallaRen.AnalyticsProperties.Analyses;

public abstract partial class EnumVariable<T> : PrimitiveVariable<T> where T : struct, Enum
{
    /// <summary>
    /// Ignores field and boxes the stored value's number as a member of the requested enum type, so
    /// a caller asking for a different enum gets that enum's member with the same number; for
    /// example, a stored value numbered 2 becomes type's member numbered 2. Enum.ToObject throws
    /// ArgumentException when type is not an enum.
    /// </summary>
    public override object? ValueFromField(Type type, string field)
    {
        return Enum.ToObject(type, Value);
    }


    /// <summary>
    /// C# runs this once per closed type, such as EnumVariable&lt;LineDashStyle&gt;, before its
    /// first instance or static member is used, so each enum instantiation registers its own
    /// callback.
    /// </summary>
    static EnumVariable()
    {
        ManuscriptUtilities.RegisterApplyVariables<EnumVariable<T>>(ApplyVariablesGenerated);
    }

    /// <summary>
    /// This is the callback registered above; it adds nothing for this level and forwards to
    /// ApplyVariables with PrimitiveVariable&lt;T&gt;, the direct base.
    /// </summary>
    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
        ManuscriptUtilities.ApplyVariables(typeof(PrimitiveVariable<T>), __store, __variables, __converter);
    }
}

/// <summary>
/// A concrete variable over LineDashStyle; TypeName is the display text and InstanceType the tag
/// identifying this kind of variable.
/// </summary>
public class LineStyleVariable : EnumVariable<LineDashStyle>
{
    public override string TypeName => "Line style";

    public override VariableType InstanceType => VariableType.LineStyle;


    static LineStyleVariable()
    {
        ManuscriptUtilities.RegisterApplyVariables<LineStyleVariable>(ApplyVariablesGenerated);
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
        ManuscriptUtilities.ApplyVariables(typeof(EnumVariable<LineDashStyle>), __store, __variables, __converter);
    }
}

/// <summary>
/// Holds a plain double rather than an enum, so it derives from PrimitiveVariable&lt;double&gt; and
/// its callback forwards to that type; it has no value table.
/// </summary>
public class LineWidthVariable : PrimitiveVariable<double>
{
    public override string TypeName => "Line width";

    public override VariableType InstanceType => VariableType.LineWidth;


    static LineWidthVariable()
    {
        ManuscriptUtilities.RegisterApplyVariables<LineWidthVariable>(ApplyVariablesGenerated);
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
        ManuscriptUtilities.ApplyVariables(typeof(PrimitiveVariable<double>), __store, __variables, __converter);
    }
}

public class MarkerStyleVariable : EnumVariable<MarkerStyle>
{
    public override string TypeName => "Marker style";

    public override VariableType InstanceType => VariableType.MarkerStyle;


    static MarkerStyleVariable()
    {
        ManuscriptUtilities.RegisterApplyVariables<MarkerStyleVariable>(ApplyVariablesGenerated);
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
        ManuscriptUtilities.ApplyVariables(typeof(EnumVariable<MarkerStyle>), __store, __variables, __converter);
    }
}

/// <summary>
/// Same shape as LineWidthVariable: a double value, with the callback forwarding to
/// PrimitiveVariable&lt;double&gt;.
/// </summary>
public class MarkerSizeVariable : PrimitiveVariable<double>
{
    public override string TypeName => "Marker size";

    public override VariableType InstanceType => VariableType.MarkerSize;


    static MarkerSizeVariable()
    {
        ManuscriptUtilities.RegisterApplyVariables<MarkerSizeVariable>(ApplyVariablesGenerated);
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
        ManuscriptUtilities.ApplyVariables(typeof(PrimitiveVariable<double>), __store, __variables, __converter);
    }
}

public class ContentAlignmentVariable : EnumVariable<ContentAlignment>
{
    public override string TypeName => "Content alignment";

    public override VariableType InstanceType => VariableType.ContentAlignment;

    /// <summary>
    /// Shared by all instances; the order here is the order in which Alignments yields entries, and
    /// only these three members are offered through it.
    /// </summary>
    private static readonly IReadOnlyCollection<ValueDescription<ContentAlignment>> AlignmentTable =
        [
            new ValueDescription<ContentAlignment>(ContentAlignment.LeftTop, "Left/Top"),
            new ValueDescription<ContentAlignment>(ContentAlignment.CenterMiddle, "Center/Middle"),
            new ValueDescription<ContentAlignment>(ContentAlignment.RightBottom, "Right/Bottom")
        ];

    /// <summary>
    /// Returns the shared table itself rather than a copy, typed as IEnumerable so callers can only
    /// enumerate it.
    /// </summary>
    public IEnumerable<ValueDescription<ContentAlignment>> Alignments
    {
        get { return AlignmentTable; }
    }


    static ContentAlignmentVariable()
    {
        ManuscriptUtilities.RegisterApplyVariables<ContentAlignmentVariable>(ApplyVariablesGenerated);
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
        ManuscriptUtilities.ApplyVariables(typeof(EnumVariable<ContentAlignment>), __store, __variables, __converter);
    }
}

public class AxisMinimumDetailVariable : EnumVariable<TimeAxisMinimumDetail>
{
    /// <summary>
    /// Listed from finest to coarsest detail; only these three members are offered through
    /// MinimumDetailValues.
    /// </summary>
    private static readonly IReadOnlyCollection<ValueDescription<TimeAxisMinimumDetail>> AllMinimumDetailValues =
        [
            new ValueDescription<TimeAxisMinimumDetail>(TimeAxisMinimumDetail.Day, "Year, month and day"),
            new ValueDescription<TimeAxisMinimumDetail>(TimeAxisMinimumDetail.Month, "Year and month"),
            new ValueDescription<TimeAxisMinimumDetail>(TimeAxisMinimumDetail.Year, "Year")
        ];

    public override string TypeName => "Axis minimum detail";

    public override VariableType InstanceType => VariableType.AxisMinimumDetail;

    public IEnumerable<ValueDescription<TimeAxisMinimumDetail>> MinimumDetailValues
    {
        get { return AllMinimumDetailValues; }
    }


    static AxisMinimumDetailVariable()
    {
        ManuscriptUtilities.RegisterApplyVariables<AxisMinimumDetailVariable>(ApplyVariablesGenerated);
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
        ManuscriptUtilities.ApplyVariables(typeof(EnumVariable<TimeAxisMinimumDetail>), __store, __variables, __converter);
    }
}

public class AxisTickModeVariable : EnumVariable<AxisTickMode>
{
    /// <summary>
    /// Four tick modes whose display text equals the member name; the order here is the enumeration
    /// order of TickModes.
    /// </summary>
    private static readonly IReadOnlyCollection<ValueDescription<AxisTickMode>> AllAxisTickModes =
        [
            new ValueDescription<AxisTickMode>(AxisTickMode.None, "None"),
            new ValueDescription<AxisTickMode>(AxisTickMode.Outside, "Outside"),
            new ValueDescription<AxisTickMode>(AxisTickMode.Inside, "Inside"),
            new ValueDescription<AxisTickMode>(AxisTickMode.Cross, "Cross"),
        ];

    public override string TypeName => "Axis tick";

    public override VariableType InstanceType => VariableType.AxisTickMode;

    public IEnumerable<ValueDescription<AxisTickMode>> TickModes
    {
        get { return AllAxisTickModes; }
    }


    static AxisTickModeVariable()
    {
        ManuscriptUtilities.RegisterApplyVariables<AxisTickModeVariable>(ApplyVariablesGenerated);
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
        ManuscriptUtilities.ApplyVariables(typeof(EnumVariable<AxisTickMode>), __store, __variables, __converter);
    }
}

public class AxisManualStepUnitVariable : EnumVariable<TimeAxisManualStepUnit>
{
    /// <summary>
    /// Ordered from the longest unit to the shortest, each label allowing singular or plural, such
    /// as Year(s).
    /// </summary>
    private static readonly IReadOnlyCollection<ValueDescription<TimeAxisManualStepUnit>> AllManualStepUnits =
        [
            new ValueDescription<TimeAxisManualStepUnit>(TimeAxisManualStepUnit.Year, "Year(s)"),
            new ValueDescription<TimeAxisManualStepUnit>(TimeAxisManualStepUnit.Quarter, "Quarter(s)"),
            new ValueDescription<TimeAxisManualStepUnit>(TimeAxisManualStepUnit.Month, "Month(s)"),
            new ValueDescription<TimeAxisManualStepUnit>(TimeAxisManualStepUnit.Week, "Week(s)"),
            new ValueDescription<TimeAxisManualStepUnit>(TimeAxisManualStepUnit.Day, "Day(s)"),
        ];

    public override string TypeName => "Axis step unit";

    public override VariableType InstanceType => VariableType.AxisManualStepUnit;

    public IEnumerable<ValueDescription<TimeAxisManualStepUnit>> ManualStepUnits
    {
        get { return AllManualStepUnits; }
    }


    static AxisManualStepUnitVariable()
    {
        ManuscriptUtilities.RegisterApplyVariables<AxisManualStepUnitVariable>(ApplyVariablesGenerated);
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
        ManuscriptUtilities.ApplyVariables(typeof(EnumVariable<TimeAxisManualStepUnit>), __store, __variables, __converter);
    }
}

public class ScaleModeVariable : EnumVariable<ChartScaleMode>
{
    /// <summary>
    /// Automatic comes first, then None and the powers of a thousand in ascending size; labels are
    /// singular, so Thousands is shown as Thousand.
    /// </summary>
    private static readonly IReadOnlyCollection<ValueDescription<ChartScaleMode>> AllScaleModes =
        [
            new ValueDescription<ChartScaleMode>(ChartScaleMode.Automatic, "Automatic"),
            new ValueDescription<ChartScaleMode>(ChartScaleMode.None, "None"),
            new ValueDescription<ChartScaleMode>(ChartScaleMode.Thousands, "Thousand"),
            new ValueDescription<ChartScaleMode>(ChartScaleMode.Millions, "Million"),
            new ValueDescription<ChartScaleMode>(ChartScaleMode.Billions, "Billion"),
            new ValueDescription<ChartScaleMode>(ChartScaleMode.Trillions, "Trillion"),
        ];

    public override string TypeName => "Scale mode";

    public override VariableType InstanceType => VariableType.ScaleMode;

    public IEnumerable<ValueDescription<ChartScaleMode>> ScaleModes
    {
        get { return AllScaleModes; }
    }


    static ScaleModeVariable()
    {
        ManuscriptUtilities.RegisterApplyVariables<ScaleModeVariable>(ApplyVariablesGenerated);
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
        ManuscriptUtilities.ApplyVariables(typeof(EnumVariable<ChartScaleMode>), __store, __variables, __converter);
    }
}
