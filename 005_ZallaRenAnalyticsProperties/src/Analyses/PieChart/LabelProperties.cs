namespace ZallaRen.AnalyticsProperties.Analyses.PieChart
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ZallaRen.Common;
    using ZallaRen.Common.Extensions;
    using ZallaRen.Common.Collections;
    using ZallaRen.AnalyticsProperties;

    /// <summary>
    /// Defines the styling properties for data labels in a pie-chart.
    /// </summary>
    [ManuscriptGenerator]
    [global::System.CLSCompliant(false)]
    public class LabelProperties : Analyses.Common.TextProperties
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LabelProperties"/> class.
        /// </summary>
        public LabelProperties()
            : this(new global::ZallaRen.AnalyticsProperties.Analyses.Common.FontProperties(), new global::ZallaRen.AnalyticsProperties.Analyses.Common.BorderProperties())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LabelProperties"/> class.
        /// </summary>
        /// <param name="fontProperties">
        /// The optional font properties.
        /// </param>
        /// <param name="borderProperties">
        /// The optional border properties.
        /// </param>
        protected LabelProperties(Analyses.Common.FontProperties fontProperties, Analyses.Common.BorderProperties borderProperties)
            : base(fontProperties, null)
        {
            // Border has no setter, so the instance given here is the one kept for the object's
            // lifetime. ApplyTo and loading write into it rather than replacing it.
            Border = borderProperties;
        }

        /// <summary>   If the labels are inside the pie slize. </summary>
        public bool IsInside { get; set; } = false;

        /// <summary>
        /// Read-only: ApplyTo needs a non-null Border on both sides, and loading skips it when it
        /// is null.
        /// </summary>
        [ManuscriptNestedPropertyAttribute()]
        public Analyses.Common.BorderProperties Border { get; }

        /// <summary>   Use custom distance. </summary>
        private bool m_useCustomDistance = false;

        /// <summary>   Use custom distance. </summary>
        /// <value>   True to use a custom distance. </value>
        [ManuscriptProperty("Use custom distance", Default = false)]
        public bool UseCustomDistance
        {
            get
            {
                return m_useCustomDistance;
            }
            set
            {
                UpdateProperty(ref m_useCustomDistance, value, @"UseCustomDistance");
            }
        }

        /// <summary>   The distance in mm from pie slize to label</summary>
        private double m_distance;

        /// <summary>   The distance in mm from pie slize to label. </summary>
        /// <value>   The distance in mm from pie slize to label. </value>
        [ManuscriptProperty("Distance", Default = 2.0)]
        public double Distance
        {
            get
            {
                return m_distance;
            }
            set
            {
                UpdateProperty(ref m_distance, value, @"Distance");
            }
        }

        /// <summary>
        /// Determines whether the specified property name has a <c>DefaultValue</c> attribute.
        /// </summary>
        /// <param name="propertyName">
        /// The name of the property to check.
        /// </param>
        /// <returns>
        /// <c>true</c> if the property has a default value (and thus <c>GetDefaultValue</c> has a default value);
        /// otherwise <c>false</c>.
        /// </returns>
        public override bool HasDefaultValue(string propertyName)
        {
            // Text and Distance always report a default here. Their hard-coded load fallbacks are
            // reached only if a derived type changes this.
            switch (propertyName)
            {
                case @"Text":
                    return true;
                case @"Distance":
                    return true;
                default:
                    return base.HasDefaultValue(propertyName);
            }
        }

        /// <summary>
        /// Gets the default value of a property that has a <c>DefaultValue</c> attribute.
        /// </summary>
        /// <param name="propertyName">
        /// The name of the property whose default value is fetched.
        /// </param>
        /// <returns>
        /// The default value, if the property has the <c>DefaultValue</c> attribute;
        /// otherwise this method throws a <c>ArgumentException</c> exception.
        /// </returns>
        public override object GetDefaultValue(string propertyName)
        {
            switch (propertyName)
            {
                case @"Text":
                    // The default follows IsInside at the moment of the call. Inside labels get
                    // the value template, outside labels the label template.
                    if (IsInside)
                    {
                        return @"{s .Value}";
                    }
                    else
                    {
                        return @"{s .Label}";
                    }
                case @"Distance":
                    if (IsInside)
                    {
                        // Returned as a boxed int, not a double, so loading takes the converter
                        // branch. For example, inside labels get 80 converted to 80.0, and outside
                        // labels 2 converted to 2.0.
                        return 80;
                    }
                    else
                    {
                        return 2;
                    }
                default:
                    return base.GetDefaultValue(propertyName);
            }
        }


        /// <summary>
        /// The <c>UseCustomDistanceSource</c> property provides the source for the <see cref="UseCustomDistance" />value.
        /// </summary>
        /// <value>The <c>UseCustomDistanceSource</c> property gets/sets the value of the property.</value>
        /// <remarks>If the source value is a variable, the value of <see cref="UseCustomDistance" />
        /// will be changed to the default value of the variable if the default value can be converted to
        /// the type of the <see cref="UseCustomDistance" />property.</remarks>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "UseCustomDistance" })]
        public string UseCustomDistanceSource { get => m_useCustomDistanceSource; set => SetProperty(ref m_useCustomDistanceSource, value); }

        private string m_useCustomDistanceSource;

        /// <summary>
        /// The <c>DistanceSource</c> property provides the source for the <see cref="Distance" />value.
        /// </summary>
        /// <value>The <c>DistanceSource</c> property gets/sets the value of the property.</value>
        /// <remarks>If the source value is a variable, the value of <see cref="Distance" />
        /// will be changed to the default value of the variable if the default value can be converted to
        /// the type of the <see cref="Distance" />property.</remarks>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "Distance" })]
        public string DistanceSource { get => m_distanceSource; set => SetProperty(ref m_distanceSource, value); }

        private string m_distanceSource;

        static LabelProperties()
        {
            global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<LabelProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Applies all properties from the given object to the current object.
        /// </summary>
        /// <param name = "target">The given object.</param>
        /// <param name = "recordFactory">The optional record factory</param>
        /// <param name = "filter">An optional filter function so that only selected properties are applied.</param>
        /// <exception cref = "System.ArgumentNullException"><paramref name = "target" /> is <see langword = "null" /> (<see langword = "Nothing" /> in Visual Basic).</exception>
        public override void ApplyTo(AnalyticsProperties.Analyses.Common.TextProperties target, AnalyticsProperties.IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(@"target");
            }

            // Base text properties are copied first. A target that is not a LabelProperties
            // receives only those.
            base.ApplyTo(target, recordFactory, filter);
            var variableProperties = target as global::ZallaRen.AnalyticsProperties.Analyses.PieChart.LabelProperties;
            if (variableProperties == null)
            {
                return;
            }

            // IsInside is not copied, so the target's Text and Distance defaults keep following
            // its own IsInside.
            if (filter == null || filter(this, @"UseCustomDistance"))
            {
                variableProperties.UseCustomDistance = UseCustomDistance;
            }

            if (filter == null || filter(this, @"Distance"))
            {
                variableProperties.Distance = Distance;
            }
            // The variable source names are copied too, so the target stays linked to the same
            // variables.
            if (filter == null || filter(this, @"UseCustomDistanceSource"))
            {
                variableProperties.UseCustomDistanceSource = UseCustomDistanceSource;
            }
            if (filter == null || filter(this, @"DistanceSource"))
            {
                variableProperties.DistanceSource = DistanceSource;
            }

            if (filter == null || filter(this, @"Border"))
            {
                var properties = Border;
                if (properties == null)
                {
                    throw new ArgumentException("Nested property 'Border' in source must not be null.");
                }

                var properties1 = variableProperties.Border;
                // Unlike the series-matrix orders, a missing target Border cannot be created here
                // because the property has no setter. The copy throws instead.
                if (properties1 == null)
                {
                    throw new ArgumentException("Nested target property 'Border' must not be null because it does not have a setter.");
                }

                global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyProperties2(properties, properties1, recordFactory, filter);
            }
        }
        private static void ApplyVariablesGenerated(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            // Base text variables and the nested Border store are applied before the two sources
            // below.
            global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties), __store, __variables, __converter);
            global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase nestedStore;
            if (__store.TryGetNestedProperty(@"Border", out nestedStore))
            {
                nestedStore.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.BorderProperties), __variables, __converter);
                __store.StoreProperty(@"Border", nestedStore.ManuscriptPropertyStore);
            }

            var s = __store.GetProperty<string>("UseCustomDistanceSource", null);
            // Only sources with the Variable\ prefix are resolved; any other value is left as it
            // is. The full string, prefix included, is the dictionary key.
            if (s != null && s.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(s, out var document))
                {
                    // A source naming an absent variable is cleared, which drops the link but
                    // leaves the stored UseCustomDistance as it was.
                    __store.StoreProperty("UseCustomDistanceSource", null);
                }
                else
                {
                    var v = document.ValueFromField(typeof(bool), null);
                    // A null field value leaves UseCustomDistance in the store unchanged. Anything
                    // else is stored as a bool, converted when needed.
                    if (v != null)
                    {
                        if (!(v is bool))
                        {
                            v = __converter.ChangeType(typeof(bool), v);
                        }
                        __store.StoreProperty("UseCustomDistance", v);
                    }
                }
            }
            s = __store.GetProperty<string>("DistanceSource", null);
            if (s != null && s.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(s, out var document))
                {
                    // An absent variable clears DistanceSource and leaves the stored Distance as
                    // it was.
                    __store.StoreProperty("DistanceSource", null);
                    return;
                }
                else
                {
                    // Handled like the UseCustomDistance source, with the value stored as a
                    // double.
                    var v = document.ValueFromField(typeof(double), null);
                    if (v != null)
                    {
                        if (!(v is double))
                        {
                            v = __converter.ChangeType(typeof(double), v);
                        }
                        __store.StoreProperty("Distance", v);
                    }
                }
            }
        }

        protected override void LoadRecordFromStoreGenerated(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, ZallaRen.AnalyticsProperties.IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            var storedValue = __store.GetPropertyObject(@"UseCustomDistance");
            if (storedValue != null)
            {
                if (storedValue is bool)
                {
#pragma warning disable CS0169
                    var __typeValue = (bool) storedValue;
#pragma warning restore CS0169
                    UseCustomDistance = __typeValue;
                }
                else
                {
                    UseCustomDistance = __converter.ChangeType<bool>(storedValue);
                }
            }
            else
            {
                if (this is global::ZallaRen.AnalyticsProperties.IPropertyDefault default_0 && default_0.HasDefaultValue("UseCustomDistance"))
                {
                    var defaultValue = default_0.GetDefaultValue("UseCustomDistance");
                    if (defaultValue is bool)
                    {
#pragma warning disable CS0169
                        var __typeValue = (bool) defaultValue;
#pragma warning restore CS0169
                        UseCustomDistance = __typeValue;
                    }
                    else if (defaultValue != null)
                    {
                        UseCustomDistance = __converter.ChangeType<bool>(defaultValue);
                    }
                }
                else
                {
                    UseCustomDistance = false;
                }
            }

            // The IPropertyDefault branch depends on IsInside, which this method does not load.
            // Its current value therefore chooses between 80 and 2.
            var value0 = __store.GetPropertyObject(@"Distance");
            if (value0 != null)
            {
                if (value0 is double)
                {
#pragma warning disable CS0169
                    var __typeValue = (double) value0;
#pragma warning restore CS0169
                    Distance = __typeValue;
                }
                else
                {
                    Distance = __converter.ChangeType<double>(value0);
                }
            }
            else if (this is global::ZallaRen.AnalyticsProperties.IPropertyDefault default0 && default0.HasDefaultValue("Distance"))
            {
                var defaultValue0 = default0.GetDefaultValue("Distance");
                if (defaultValue0 is double)
                {
#pragma warning disable CS0169
                    var __typeValue = (double) defaultValue0;
#pragma warning restore CS0169
                    Distance = __typeValue;
                }
                else if (defaultValue0 != null)
                {
                    Distance = __converter.ChangeType<double>(defaultValue0);
                }
            }
            else
            {
                // Reached only when a derived type makes HasDefaultValue report false for
                // Distance.
                Distance = 2.0;
            }

            // Loaded into the existing Border, because the property cannot be replaced. A null
            // Border is skipped.
            var value1 = __store.GetPropertyObject(@"Border") as ImmutableSearchTree<string, object>;
            var properties = Border;
            if (properties != null)
            {
                new global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties(@"Border", value1 ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(properties, __converter, __factory);
            }

            var value = __store.GetPropertyObject(@"UseCustomDistanceSource");
            // A stored null clears the source, unlinking UseCustomDistance from any variable.
            // Non-string values go through the converter.
            if (value != null)
            {
                 var value2 = value as string;
if (value2 != null)
{
                    UseCustomDistanceSource = value2;
} else {
                UseCustomDistanceSource = __converter.ChangeType<string>(value);
}
            }
            else
            {
                UseCustomDistanceSource = null;
            }

            var value5 = __store.GetPropertyObject(@"DistanceSource");
            if (value5 != null)
            {
                 var value6 = value5 as string;
if (value6 != null)
{
                    DistanceSource = value6;
} else {
                DistanceSource = __converter.ChangeType<string>(value5);
}
            }
            else
            {
                DistanceSource = null;
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
