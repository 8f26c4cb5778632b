/*
 * Creates DocumentVariable instances from a VariableType through a static table of delegates. Each
 * delegate gives the new variable its name, a fresh channel id from Manuscript.CreateChannelId and
 * a restriction object chosen for that type. Instantiate reads the type from a property store and
 * returns null when the type is undefined or has no entry. Instantiate2 and FromType index the
 * table directly, so an unregistered type throws KeyNotFoundException. RegisterType adds entries
 * at run time to the same table that every caller reads.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using ZallaRen.Common;

#endregion

namespace ZallaRen.AnalyticsProperties.Analyses
{
    /// <summary>
    /// The only state is the shared table, so a type added through RegisterType is used by every
    /// later call in the process.
    /// </summary>
    public static class VariableFactory
    {
        #region Public Methods We Keep
        /// <summary>
        /// Returns null instead of throwing for an unusable stored type, so callers that read
        /// stored documents must handle a null result.
        /// </summary>
        public static DocumentVariable Instantiate(string name, ManuscriptPropertiesBase properties)
        {
            // Both arguments are checked before the store is read, so a null name fails even when
            // the stored type would have been rejected.
            ArgumentNullExceptionEx.ThrowIfNull(name, nameof(name));
            ArgumentNullExceptionEx.ThrowIfNull(properties, nameof(properties));
            // The type is read under the key named after DocumentVariable.InstanceType, so the
            // store must use that exact property name.
            VariableType type = properties.GetProperty<VariableType>(nameof(DocumentVariable.InstanceType), null);
            // IsEnumDefined rejects a numeric value with no named member, such as an integer cast
            // outside the enum, before the table is consulted. A defined type that has no table
            // entry also yields null rather than an exception.
            return !typeof(VariableType).IsEnumDefined(type)
                ? null
                : TypeTable.TryGetValue(type, out Func<string, DocumentVariable> init)
                    ? init(name)
                    : null;
        }
        #endregion

        #region Public Methods To Be Renamed Or Changed
        /// <summary>
        /// Unlike Instantiate, there is no null fallback here: if v.InstanceType is missing from
        /// the table, the indexer throws KeyNotFoundException.
        /// </summary>
        public static DocumentVariable Instantiate2(string name, DocumentVariable v)
        {
            ArgumentNullExceptionEx.ThrowIfNull(name, nameof(name));
            ArgumentNullExceptionEx.ThrowIfNull(v, nameof(v));
            // The result is a new variable, not a copy of v. Only the type and name carry over,
            // and it gets a new channel id and the default restriction for its type.
            return TypeTable[v.InstanceType](v.Name); // Use v.Name instead of name for uniform name processing        
        }

        /// <summary>
        /// Creates a variable with an empty name. For example, FromType(VariableType.Integer) gives
        /// an IntegerVariable named "" with a new channel id and an IntegerRestriction. An unknown
        /// type throws KeyNotFoundException.
        /// </summary>
        public static DocumentVariable FromType(VariableType type)
            => TypeTable[type](string.Empty);
        #endregion

        #region Public Guts We May Change
        /// <summary>
        /// Dictionary.Add throws ArgumentException when the type is already present, so an existing
        /// entry, built-in ones included, cannot be replaced this way.
        /// </summary>
        public static void RegisterType(VariableType type, Func<string, DocumentVariable> init)
            => TypeTable.Add(type, init);
        #endregion

        #region Private Type Instantiaton
        /// <summary>
        /// Each delegate calls Manuscript.CreateChannelId when it runs, not when the table is
        /// built, so every created variable gets its own channel id. Most types get a
        /// NullRestriction. List gets a ListRestriction with Enabled set to true. Integer, Decimal,
        /// DateTime, DateTimeOffset, PointInTime and the rate-of-change, statistics, smoothing and
        /// seasonal method types get their own restriction classes. SmoothingFactorType maps to the
        /// HPFilterFactorType variable and restriction classes.
        /// </summary>
        private static readonly Dictionary<VariableType, Func<string, DocumentVariable>> TypeTable = new Dictionary<VariableType, Func<string, DocumentVariable>>
        {
            [VariableType.ListItem] = name => new ListItemVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
            [VariableType.List] = name => new ListVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new ListRestriction { Enabled = true } },
            [VariableType.Integer] = name => new IntegerVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new IntegerRestriction() },
            [VariableType.Decimal] = name => new DecimalVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new DecimalRestriction() },
            [VariableType.Text] = name => new TextVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
            [VariableType.Boolean] = name => new BooleanVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
            [VariableType.LineStyle] = name => new LineStyleVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
            [VariableType.LineWidth] = name => new LineWidthVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
            [VariableType.MarkerStyle] = name => new MarkerStyleVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
            [VariableType.MarkerSize] = name => new MarkerSizeVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
            [VariableType.ContentAlignment] = name => new ContentAlignmentVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
            [VariableType.AxisMinimumDetail] = name => new AxisMinimumDetailVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
            [VariableType.AxisTickMode] = name => new AxisTickModeVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
            [VariableType.AxisManualStepUnit] = name => new AxisManualStepUnitVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
            [VariableType.ScaleMode] = name => new ScaleModeVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
            [VariableType.Dock] = name => new DockVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
            [VariableType.SyncScaleMode] = name => new SyncScaleModeVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
            [VariableType.AxisTitleLocation] = name => new AxisTitleLocationVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
            [VariableType.ArrowStyle] = name => new ArrowStyleVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
            [VariableType.LegendLayoutMode] = name => new LegendLayoutModeVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
            [VariableType.LegendLocation] = name => new LegendLocationVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
            [VariableType.LineEndStyle] = name => new LineEndStyleVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
            [VariableType.BalloonStyle] = name => new BalloonStyleVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
            [VariableType.AnchorStyle] = name => new AnchorStyleVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
            [VariableType.BorderSides] = name => new BorderSidesVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
            [VariableType.Orientation] = name => new OrientationVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
            [VariableType.AxisLocation] = name => new AxisLocationVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
            [VariableType.ChartTextMode] = name => new ChartTextModeVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
            [VariableType.DateTimeOffset] = name => new DateTimeOffsetVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new DateTimeOffsetRestriction() },
            [VariableType.RateOfChangeMethod] = name => new RateOfChangeMethodVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new RateOfChangeMethodRestriction() },
            [VariableType.RateOfChangeMode] = name => new RateOfChangeModeVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new RateOfChangeModeRestriction() },
            [VariableType.Frequency] = name => new FrequencyVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
            [VariableType.PointInTime] = name => new PointInTimeVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new PointInTimeRestriction() },
            [VariableType.Lag] = name => new LagVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
            [VariableType.StatisticsCalculationMethod] = name => new StatisticsCalculationMethodVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new StatisticsCalculationMethodRestriction() },
            [VariableType.SmoothingFactorType] = name => new HPFilterFactorTypeVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new HPFilterFactorTypeRestriction() },
            [VariableType.DateTime] = name => new DateTimeVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new DateTimeRestriction() },
            [VariableType.SeasonalAdjustmentMethod] = name => new SeasonalAdjustmentMethodVariable { Name = name, ChannelId = Manuscript.CreateChannelId(), Restriction = new SeasonalAdjustmentMethodRestriction() }
        };
        #endregion
    }
}
