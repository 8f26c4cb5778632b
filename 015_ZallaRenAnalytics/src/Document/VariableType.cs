/*
 * Kinds of variable values, from numbers, text and booleans to chart styling settings such as
 * colors, fonts, markers, axis, legend and border options. Members count up implicitly from
 * Integer at zero, so inserting or reordering one shifts the number of every later member. Several
 * names match TimeChart enums, such as AxisTickMode and LegendLocation, but here they are only
 * members of this one enum, with their own numbers.
 */
using System;

namespace ZallaRen.Analytics.Document
{
    public enum VariableType
    {
        Integer,
        Decimal,
        Text,
        Boolean,
        Color,
        Gradient,
        Pattern,
        LineStyle,
        LineWidth,
        MarkerStyle,
        MarkerSize,
        Font,
        TextAlignment,
        ContentAlignment,
        AxisMinimumDetail,
        AxisTickMode,
        AxisManualStepUnit,
        ScaleMode,
        Dock,
        SyncScaleMode,
        AxisTitleLocation,
        ArrowStyle,
        LegendLayoutMode,
        LegendLocation,
        LineEndStyle,
        BalloonStyle,
        AnchorStyle,
        BorderSides,
        Orientation,
        AxisLocation,
        Margin,
        Size,
        ChartTextMode,
        SizeAlignment
    }
}
