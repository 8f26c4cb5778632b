/*
 * Builds new document variables for each VariableType from one static table of factory delegates
 * keyed by kind. Every delegate creates a fresh variable carrying the given name, a new channel id
 * from Manuscript.CreateChannelId and a default restriction for that kind. Instantiate reads the
 * kind from a properties store's InstanceType entry, Instantiate2 takes it from an existing
 * variable and FromType takes it directly, and all three end in the same table. RegisterType adds
 * kinds at run time, and the static constructor calls VariableSetup.Setup before any member is
 * used.
 */
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties
{
    /// <summary>
    /// Provides methods to create document variables from properties, type enum and existing variables.
    /// </summary>
    public static class VariableFactory
    {
        /// <summary>
        /// The kinds whose variables stand in the Variables namespace (colour, gradient, pattern,
        /// font, text alignment, margin, size) are registered by VariableSetup before the factory
        /// is first used.
        /// </summary>
        static VariableFactory() => Variables.VariableSetup.Setup();

        /// <summary>
        /// Static field initializers run before the static constructor body, so this table already
        /// holds the built-in kinds when VariableSetup.Setup runs, and anything added then sits
        /// beside them. Each lambda calls Manuscript.CreateChannelId on every invocation, so two
        /// variables made for the same kind and name still get separate channel ids. Most kinds get
        /// a NullRestriction. List gets an enabled ListRestriction. Integer, Decimal, DateTime,
        /// DateTimeOffset, PointInTime and the rate-of-change, statistics and seasonal-adjustment
        /// kinds each get a restriction class of their own. SmoothingFactorType builds an
        /// HPFilterFactorTypeVariable with an HPFilterFactorTypeRestriction.
        /// </summary>
        private static readonly Dictionary<VariableType, Func<string, DocumentVariable>> TypeTable =
            new Dictionary<VariableType, Func<string, DocumentVariable>>
            {
                [VariableType.ListItem] = name => new ListItemVariable { Name = name, ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new NullRestriction() },
                [VariableType.List] = name => new ListVariable { Name = name, ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new ListRestriction { Enabled = true } },
                [VariableType.Integer] = name => new IntegerVariable { Name = name, ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new IntegerRestriction() },
                [VariableType.Decimal] = name => new DecimalVariable { Name = name, ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new DecimalRestriction() },
                [VariableType.Text] = name => new TextVariable { Name = name, ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new NullRestriction() },
                [VariableType.Boolean] = name => new BooleanVariable { Name = name, ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new NullRestriction() },
                [VariableType.LineStyle] = name => new LineStyleVariable { Name = name, ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new NullRestriction() },
                [VariableType.LineWidth] = name => new LineWidthVariable { Name = name, ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new NullRestriction() },
                [VariableType.MarkerStyle] = name => new MarkerStyleVariable { Name = name, ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new NullRestriction() },
                [VariableType.MarkerSize] = name => new MarkerSizeVariable { Name = name, ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new NullRestriction() },
                [VariableType.ContentAlignment] = name => new ContentAlignmentVariable { Name = name,
                    ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
                [VariableType.AxisMinimumDetail] = name => new AxisMinimumDetailVariable { Name = name,
                    ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
                [VariableType.AxisTickMode] = name => new AxisTickModeVariable { Name = name,
                    ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
                [VariableType.AxisManualStepUnit] = name => new AxisManualStepUnitVariable { Name = name,
                    ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
                [VariableType.ScaleMode] = name => new ScaleModeVariable { Name = name, ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new NullRestriction() },
                [VariableType.Dock] = name => new DockVariable { Name = name, ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new NullRestriction() },
                [VariableType.SyncScaleMode] = name => new SyncScaleModeVariable { Name = name, ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new NullRestriction() },
                [VariableType.AxisTitleLocation] = name => new AxisTitleLocationVariable { Name = name,
                    ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
                [VariableType.ArrowStyle] = name => new ArrowStyleVariable { Name = name, ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new NullRestriction() },
                [VariableType.LegendLayoutMode] = name => new LegendLayoutModeVariable { Name = name,
                    ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
                [VariableType.LegendLocation] = name => new LegendLocationVariable { Name = name,
                    ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
                [VariableType.LineEndStyle] = name => new LineEndStyleVariable { Name = name,
                    ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
                [VariableType.BalloonStyle] = name => new BalloonStyleVariable { Name = name,
                    ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new NullRestriction() },
                [VariableType.AnchorStyle] = name => new AnchorStyleVariable { Name = name,
                    ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
                [VariableType.BorderSides] = name => new BorderSidesVariable { Name = name,
                    ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
                [VariableType.Orientation] = name => new OrientationVariable { Name = name,
                    ChannelId = Manuscript.CreateChannelId(), Restriction = new NullRestriction() },
                [VariableType.AxisLocation] = name => new AxisLocationVariable { Name = name, ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new NullRestriction() },
                [VariableType.ChartTextMode] = name => new ChartTextModeVariable { Name = name, ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new NullRestriction() },
                [VariableType.DateTimeOffset] = name => new DateTimeOffsetVariable { Name = name,
                    ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new DateTimeOffsetRestriction() },
                [VariableType.RateOfChangeMethod] = name => new RateOfChangeMethodVariable { Name = name,
                    ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new RateOfChangeMethodRestriction()},
                [VariableType.RateOfChangeMode] = name => new RateOfChangeModeVariable { Name = name,
                    ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new RateOfChangeModeRestriction() },
                [VariableType.Frequency] = name => new FrequencyVariable { Name = name,
                    ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new NullRestriction() },
                [VariableType.PointInTime] = name => new PointInTimeVariable { Name = name,
                    ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new PointInTimeRestriction() },
                [VariableType.Lag] = name => new LagVariable { Name = name,
                    ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new NullRestriction() },
                [VariableType.StatisticsCalculationMethod] = name => new StatisticsCalculationMethodVariable { Name = name,
                    ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new StatisticsCalculationMethodRestriction() },
                [VariableType.SmoothingFactorType] = name => new HPFilterFactorTypeVariable {
                    Name = name, ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new HPFilterFactorTypeRestriction()},
                [VariableType.DateTime] = name => new DateTimeVariable { Name = name,
                    ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new DateTimeRestriction() },
                [VariableType.SeasonalAdjustmentMethod] = name => new SeasonalAdjustmentMethodVariable { Name = name,
                    ChannelId = Manuscript.CreateChannelId(),
                    Restriction = new SeasonalAdjustmentMethodRestriction() }
            };

        /// <summary>
        /// Instantiates document variable name and properties.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="properties">The properties.</param>
        /// <returns>Document variable instance or null if failed.</returns>
        public static DocumentVariable Instantiate(string name, ManuscriptPropertiesBase properties)
        {
            // Both arguments are checked for null before the store is read.
            ArgumentNullExceptionEx.ThrowIfNull(name, nameof(name));
            ArgumentNullExceptionEx.ThrowIfNull(properties, nameof(properties));

            // derive instance type from properties and check validity
            var type = properties.GetProperty<VariableType>("InstanceType", null);
            // An enum variable can hold any number of its underlying type, for example 999 cast to
            // VariableType; IsEnumDefined is false for such a value, so the method returns null
            // before the table is consulted.
            if (!typeof(VariableType).IsEnumDefined(type))
            {
                return null;
            }

            // A declared kind that has neither a built-in entry nor a registered one also ends in
            // null here. Instantiate2 and FromType index the table directly instead, and throw
            // KeyNotFoundException for the same kind.
            if (TypeTable.TryGetValue(type, out var init))
            {
                // Only InstanceType is read from the store. The variable returned is built from
                // the name alone, with a fresh channel id and the kind's default restriction.
                return init(name);
            }

            return null;
        }

        /// <summary>
        /// Instantiates from an existing variable.
        /// </summary>
        /// <param name="name">The variable name.</param>
        /// <param name="v">The existing instance.</param>
        /// <returns>Variable instance.</returns>
        public static DocumentVariable Instantiate2(string name, DocumentVariable v)
        {
            // As in Instantiate, both arguments are checked for null first; v must be non-null
            // because its InstanceType and Name are read below.
            ArgumentNullExceptionEx.ThrowIfNull(name, nameof(name));
            ArgumentNullExceptionEx.ThrowIfNull(v, nameof(v));

            // The new variable shares only its kind and name with v. Its channel id and
            // restriction are not carried over but made anew by the table entry. An InstanceType
            // with no entry makes the dictionary indexer throw KeyNotFoundException.
            return TypeTable[v.InstanceType](v.Name);
        }

        /// <summary>
        /// Instantiates from a VariableType enum.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>A new document variable of the given type.</returns>
        public static DocumentVariable FromType(VariableType type)
        {
            // There is no null result here. An unregistered kind throws KeyNotFoundException from
            // the indexer; otherwise a new variable with an empty name is returned.
            return TypeTable[type](string.Empty);
        }

        /// <summary>
        /// Registers a VariableType enum to construct function.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="init">The function to initialize.</param>
        public static void RegisterType(VariableType type, Func<string, DocumentVariable> init)
        {
            // Dictionary.Add throws ArgumentException when the kind is already present, so a
            // built-in kind cannot be replaced and each kind can be registered only once. Because
            // the table is static, a registration affects every later call from any caller.
            TypeTable.Add(type, init);
        }
    }
}
