/*
 * Declares bar chart column kinds and graph group kinds, plus an interface for configuration
 * targets that carry a default cell text and a switch for using custom cell text.
 */
using ZallaRen.Common;
using ZallaRen.Common.Utilities;
using System;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
    public enum ColumnType
    {
        Text,
        Graph,
        Symbol
    }

    public enum BarChartGraphGroupType
    {
        Text,
        Bar,
        StackedBar,
        Line,
        Marker,
        Pie,
        Bubble,
        Range,
    }

    public interface IColumnConfigurationTarget
    {
        string DefaultCellText { get; set; }

        bool UseCustomCellText { get; set; }
    }
}
