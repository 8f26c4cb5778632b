/*
 * Builds document variables from a VariableType key using one static table of creation delegates.
 * Each delegate makes a new concrete variable, sets its Name and gives it a fresh ChannelId from
 * Manuscript.CreateChannelId. Instantiate reads the type from a properties bag, FromType takes it
 * directly, and both go through the same table. FromAll walks the whole table and hands each type
 * key with its variable's TypeName to a caller-supplied projection.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ZallaRen.Analytics;
using ZallaRen.Common;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Variables;

// ReSharper disable once CheckNamespace
namespace ZallaRen.Analytics
{
    /// <summary>
    /// Has no instance state; all the shared state is the read-only TypeTable, which is filled once
    /// by the static initializer and never changed after.
    /// </summary>
    public static class VariableFactory
    {
        /// <summary>
        /// Maps each supported VariableType to a delegate that takes the variable name. Every call
        /// runs the delegate again, so two calls with the same type and name still give two
        /// separate objects with different ChannelIds. A type with no entry here cannot be created,
        /// because the indexer in Instantiate and FromType throws KeyNotFoundException for it. The
        /// Orientation and AxisLocation entries name their types in full so they come from the
        /// Analyses namespace. To add a variable kind, add one entry in the same shape and set both
        /// Name and ChannelId.
        /// </summary>
        private static readonly Dictionary<VariableType, Func<string, DocumentVariable>> TypeTable = new()
        {
            [VariableType.Integer] = (name) => new IntegerVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.Decimal] = (name) => new DecimalVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.Text] = (name) => new TextVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.Boolean] = (name) => new BooleanVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.Color] = (name) => new ColorVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.Gradient] = (name) => new GradientVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.Pattern] = (name) => new PatternVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.LineStyle] = (name) => new LineStyleVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.LineWidth] = (name) => new LineWidthVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.MarkerStyle] = (name) => new MarkerStyleVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.MarkerSize] = (name) => new MarkerSizeVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.Font] = (name) => new FontVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.TextAlignment] = (name) => new TextAlignmentVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.ContentAlignment] = (name) => new ContentAlignmentVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.AxisMinimumDetail] = (name) => new AxisMinimumDetailVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.AxisTickMode] = (name) => new AxisTickModeVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.AxisManualStepUnit] = (name) => new AxisManualStepUnitVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.ScaleMode] = (name) => new ScaleModeVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.Dock] = (name) => new DockVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.SyncScaleMode] = (name) => new SyncScaleModeVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.AxisTitleLocation] = (name) => new AxisTitleLocationVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.ArrowStyle] = (name) => new ArrowStyleVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.LegendLayoutMode] = (name) => new LegendLayoutModeVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.LegendLocation] = (name) => new LegendLocationVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.LineEndStyle] = (name) => new LineEndStyleVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.BalloonStyle] = (name) => new BalloonStyleVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.AnchorStyle] = (name) => new AnchorStyleVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.BorderSides] = (name) => new BorderSidesVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.Orientation] = (name) => new ZallaRen.AnalyticsProperties.Analyses.OrientationVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.AxisLocation] = (name) => new ZallaRen.AnalyticsProperties.Analyses.AxisLocationVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.Margin] = (name) => new MarginVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.Size] = (name) => new SizeVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.ChartTextMode] = (name) => new ChartTextModeVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },

            [VariableType.SizeAlignment] = (name) => new SizeAlignmentVariable()
            {
                Name = name,
                ChannelId = Manuscript.CreateChannelId()
            },
        };

        /// <summary>
        /// Creates a variable whose concrete type is given by the "InstanceType" property of the
        /// properties bag rather than by an argument.
        /// </summary>
        public static DocumentVariable Instantiate(string name, ManuscriptPropertiesBase properties)
        {
            // Both null checks run before any lookup, so a null argument fails here with its
            // parameter name and not later inside the delegate.
            ArgumentNullExceptionEx.ThrowIfNull(properties, nameof(properties));
            ArgumentNullExceptionEx.ThrowIfNull(name, nameof(name));

            // The property key must match the name the properties bag uses exactly. The value read
            // here is used as the table key just as it is.
            var type = properties.GetProperty<VariableType>("InstanceType");
            // If the stored type has no table entry, this throws KeyNotFoundException and nothing
            // is created.
            return TypeTable[type].Invoke(name);
        }

        /// <summary>
        /// Does the same lookup as Instantiate but takes the type directly. It does not check name
        /// for null, so a null name is passed to the delegate and becomes the new variable's Name.
        /// </summary>
        public static DocumentVariable FromType(VariableType type, string name)
        {
            // An unknown type throws KeyNotFoundException from the dictionary indexer.
            return TypeTable[type].Invoke(name);
        }

        /// <summary>
        /// Projects every registered type through func, for example into a list of type keys and
        /// display names. The method is an iterator, so nothing runs until the result is
        /// enumerated. Each new enumeration builds the throwaway instances again.
        /// </summary>
        public static IEnumerable<T> FromAll<T>(Func<VariableType, string, T> func)
        {
            // To learn each TypeName, this builds a temporary variable with an empty name and then
            // drops it. Each one still calls Manuscript.CreateChannelId, so one full pass makes
            // one channel id per table entry. The order of the results follows the dictionary's
            // enumeration order.
            foreach (var (type, tName) in TypeTable.Select(t => (t.Key, t.Value.Invoke(string.Empty).TypeName)))
            {
                // The result of func is yielded one at a time. If func throws, enumeration stops
                // at that entry, and the entries before it have already been yielded.
                yield return func(type, tName);
            }
        }
    }
}
