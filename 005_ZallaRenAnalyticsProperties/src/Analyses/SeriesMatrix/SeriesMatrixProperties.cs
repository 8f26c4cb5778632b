/*
 * Holds the settings of a series matrix chart: an upper and a lower bound value, a flag per bound
 * for using absolute values, a color per bound, and nested order definitions for columns and rows.
 * Values move along three paths: ApplyTo copies them onto another instance, optionally filtered by
 * property name; the registered ApplyVariablesGenerated resolves document variables inside a
 * property store, including the nested column and row stores; and LoadRecordFromStoreGenerated
 * reads a store back into the properties. Each path runs the VariableProperties step first and
 * then handles this class's own members. When loading, each value comes from the store, else from
 * an IPropertyDefault default, else from a fixed fallback that matches the field initializers.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.SeriesMatrix
{
   using System;
    using System.Collections.Generic;
    using System.Linq;
    using ZallaRen.Common;
    using ZallaRen.Common.Extensions;
    using ZallaRen.Common.Collections;
    using ZallaRen.AnalyticsProperties;

    /// <summary>
    /// Defines the properties for the matrix series chart. 
    /// </summary>
    public class SeriesMatrixProperties : VariableProperties
    {
        /// <summary>   Whether the upper bound uses absolute values. </summary>
        private bool m_isUpperAbsolute = true;

        /// <summary>   Whether the lower bound uses absolute values. </summary>
        private bool m_isLowerAbsolute = true;

        /// <summary>   The m upper bounds color. </summary>
        private System.Windows.Media.Color m_upperBoundsColor = System.Windows.Media.Colors.Blue;

        /// <summary>   The m lower bounds color. </summary>
        private System.Windows.Media.Color m_lowerBoundsColor = System.Windows.Media.Colors.Red;

        /// <summary>
        /// Initializes a new instance of the <see cref="SeriesMatrixProperties"/> class.
        /// </summary>
        public SeriesMatrixProperties()
        {
            
        }

        /// <summary>   Lower bounds value. </summary>
        private double m_lowerBounds;

        /// <summary>   Upper bounds value. </summary>
        private double m_upperBounds;

        /// <summary>
        /// Gets or sets the upper bounds value.
        /// </summary>
        [ManuscriptProperty("Percentual value defining the upper bound values", Default = 0.0)]
        public double UpperBounds
        {
            get
            {
                return m_upperBounds;
            }
            set
            {
                // Unlike the other properties, the bounds use a tolerance test instead of
                // UpdateProperty. A value that NumericalUtilities treats as approximately equal to
                // the current one leaves the field unchanged and raises no change notification.
                if (!ZallaRen.Common.Numerics.NumericalUtilities.AreValuesApproximatelyEqual(value, m_upperBounds))
                {
                    m_upperBounds = value;
                    // The notification is raised only after the field holds the new value, so a
                    // listener that reads UpperBounds sees the updated number.
                    OnPropertyChanged(@"UpperBounds");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the upper bound is calculated using absolute values.
        /// </summary>
        [ManuscriptProperty("If the upper bound should be calculated using absolute values", Default = true)]
        public bool IsUpperAbsolute
        {
            get
            {
                return m_isUpperAbsolute;
            }
            set
            {
                // UpdateProperty gets the field by reference together with the property name, so
                // it can both assign the field and report the change under that name.
                UpdateProperty(ref m_isUpperAbsolute, value, @"IsUpperAbsolute");
            }
        }

        /// <summary>
        /// Gets or sets the upper bounds color.
        /// </summary>
        [ManuscriptProperty("Main title text color", Default = @"Blue")]
        public System.Windows.Media.Color UpperBoundsColor
        {
            get
            {
                return m_upperBoundsColor;
            }
            set
            {
                UpdateProperty(ref m_upperBoundsColor, value, @"UpperBoundsColor");
            }
        }

        /// <summary>
        /// Gets or sets the lower bounds value.
        /// </summary>
        [ManuscriptProperty("Percentual value defining the lower bound values", Default = 0.0)]
        public double LowerBounds
        {
            get
            {
                return m_lowerBounds;
            }
            set
            {
                // Uses the same tolerance rule as UpperBounds. Repeatedly writing nearly equal
                // doubles, for example after a conversion round trip, does not cause repeated
                // change events.
                if (!ZallaRen.Common.Numerics.NumericalUtilities.AreValuesApproximatelyEqual(value, m_lowerBounds))
                {
                    m_lowerBounds = value;
                    OnPropertyChanged(@"LowerBounds");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the lower bound is calculated using absolute values.
        /// </summary>
        [ManuscriptProperty("If the lower bound should be calculated using absolute values", Default = true)]
        public bool IsLowerAbsolute
        {
            get
            {
                return m_isLowerAbsolute;
            }
            set
            {
                UpdateProperty(ref m_isLowerAbsolute, value, @"IsLowerAbsolute");
            }
        }

        /// <summary>
        /// Gets or sets the lower bounds color.
        /// </summary>
        [ManuscriptProperty("Main title text color", Default = @"Red")]
        public System.Windows.Media.Color LowerBoundsColor
        {
            get
            {
                return m_lowerBoundsColor;
            }
            set
            {
                UpdateProperty(ref m_lowerBoundsColor, value, @"LowerBoundsColor");
            }
        }

        /// <summary>
        /// Unlike a read-only nested property, this one has a setter, so ApplyTo and the loader can
        /// replace a null instance with a newly created one.
        /// </summary>
        [ManuscriptNestedProperty()]
        public SeriesMatrixOrderDefinitions ColumnOrder { get; set; } = new SeriesMatrixOrderDefinitions();

        [ManuscriptNestedProperty()]
        public SeriesMatrixOrderDefinitions RowOrder { get; set; } = new SeriesMatrixOrderDefinitions();

        /// <summary>
        /// The static constructor registers ApplyVariablesGenerated for this type with
        /// ManuscriptUtilities. The variable-resolution step for this class therefore depends on
        /// the type having been initialized before variables are applied.
        /// </summary>
        static SeriesMatrixProperties()
        {
            global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<SeriesMatrixProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Applies all properties from the given object to the current object.
        /// </summary>
        /// <param name = "target">The given object.</param>
        /// <param name = "recordFactory">The optional record factory</param>
        /// <param name = "filter">An optional filter function so that only selected properties are applied.</param>
        /// <exception cref = "System.ArgumentNullException"><paramref name = "target" /> is <see langword = "null" /> (<see langword = "Nothing" /> in Visual Basic).</exception>
        public override void ApplyTo(AnalyticsProperties.VariableProperties target, AnalyticsProperties.IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // The null check comes before the base call, so a null target fails at once and
            // nothing is copied.
            if (target == null)
            {
                throw new ArgumentNullException(@"target");
            }

            // The base copies the VariableProperties members first. If the target is only a
            // VariableProperties, that base copy is all it gets, and the method returns at the
            // next check.
            base.ApplyTo(target, recordFactory, filter);
            var variableProperties = target as global::ZallaRen.AnalyticsProperties.Analyses.SeriesMatrix.SeriesMatrixProperties;
            if (variableProperties == null)
            {
                return;
            }

            // Each member is copied only when there is no filter or when the filter, given this
            // source and the member name, returns true. A filter that rejects "UpperBounds" leaves
            // the target's existing value in place.
            if (filter == null || filter(this, @"UpperBounds"))
            {
                variableProperties.UpperBounds = UpperBounds;
            }

            if (filter == null || filter(this, @"IsUpperAbsolute"))
            {
                variableProperties.IsUpperAbsolute = IsUpperAbsolute;
            }

            if (filter == null || filter(this, @"UpperBoundsColor"))
            {
                variableProperties.UpperBoundsColor = UpperBoundsColor;
            }

            if (filter == null || filter(this, @"LowerBounds"))
            {
                variableProperties.LowerBounds = LowerBounds;
            }

            if (filter == null || filter(this, @"IsLowerAbsolute"))
            {
                variableProperties.IsLowerAbsolute = IsLowerAbsolute;
            }

            if (filter == null || filter(this, @"LowerBoundsColor"))
            {
                variableProperties.LowerBoundsColor = LowerBoundsColor;
            }

            if (filter == null || filter(this, @"ColumnOrder"))
            {
                // The source's nested instance must exist, because its values drive the copy. A
                // null here throws ArgumentException rather than silently skipping the column
                // order.
                var properties = ColumnOrder;
                if (properties == null)
                {
                    throw new ArgumentException("Nested property 'ColumnOrder' in source must not be null.");
                }

                var properties1 = variableProperties.ColumnOrder;
                // A missing nested instance on the target is created, not rejected. The record
                // factory gets the type, the property name and the source instance, and a plain
                // new SeriesMatrixOrderDefinitions is used if the factory returns null.
                if (properties1 == null)
                {
                    properties1 = (global::ZallaRen.AnalyticsProperties.Analyses.SeriesMatrix.SeriesMatrixOrderDefinitions)recordFactory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.SeriesMatrix.SeriesMatrixOrderDefinitions), "ColumnOrder", properties) ?? new global::ZallaRen.AnalyticsProperties.Analyses.SeriesMatrix.SeriesMatrixOrderDefinitions();
                    variableProperties.ColumnOrder = properties1;
                }

                // The nested values are copied through ApplyProperties2 with the same record
                // factory and filter, so the filter is also consulted for the members inside the
                // order definitions.
                global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyProperties2(properties, properties1, recordFactory, filter);
            }

            if (filter == null || filter(this, @"RowOrder"))
            {
                var properties = RowOrder;
                if (properties == null)
                {
                    throw new ArgumentException("Nested property 'RowOrder' in source must not be null.");
                }

                // Handled exactly like ColumnOrder: a missing target instance is created through
                // the factory or constructed directly before its values are copied.
                var properties1 = variableProperties.RowOrder;
                if (properties1 == null)
                {
                    properties1 = (global::ZallaRen.AnalyticsProperties.Analyses.SeriesMatrix.SeriesMatrixOrderDefinitions)recordFactory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.SeriesMatrix.SeriesMatrixOrderDefinitions), "RowOrder", properties) ?? new global::ZallaRen.AnalyticsProperties.Analyses.SeriesMatrix.SeriesMatrixOrderDefinitions();
                    variableProperties.RowOrder = properties1;
                }

                global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyProperties2(properties, properties1, recordFactory, filter);
            }
        }

        private static void ApplyVariablesGenerated(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            // Variables declared on the VariableProperties level are resolved in the store before
            // the nested stores are visited.
            global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.VariableProperties), __store, __variables, __converter);
            global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase nestedStore;
            // TryGetNestedProperty yields a separate store for the nested definitions. Variables
            // are applied to it using the SeriesMatrixOrderDefinitions type, and the result is
            // stored back under "ColumnOrder". Without that write-back, the resolved nested values
            // would not reach the parent store.
            if (__store.TryGetNestedProperty(@"ColumnOrder", out nestedStore))
            {
                nestedStore.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.SeriesMatrix.SeriesMatrixOrderDefinitions), __variables, __converter);
                __store.StoreProperty(@"ColumnOrder", nestedStore.ManuscriptPropertyStore);
            }

            // The row order follows the same steps. The nestedStore variable is reused, and
            // TryGetNestedProperty assigns it again through its out parameter. This class declares
            // no variable-source properties of its own, so resolving these two nested stores is
            // all it adds to the base step.
            if (__store.TryGetNestedProperty(@"RowOrder", out nestedStore))
            {
                nestedStore.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.SeriesMatrix.SeriesMatrixOrderDefinitions), __variables, __converter);
                __store.StoreProperty(@"RowOrder", nestedStore.ManuscriptPropertyStore);
            }
        }

        protected override void LoadRecordFromStoreGenerated(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, ZallaRen.AnalyticsProperties.IRecordFactory __factory)
        {
            // The base members are loaded before this class's own members, and the order of the
            // steps below follows the order of the properties.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            // GetPropertyObject returns the raw stored object, and null stands for "not stored". A
            // stored double is assigned directly. Any other type, for example an int 5, fails the
            // "is double" test and goes through the converter.
            var storedValue = __store.GetPropertyObject(@"UpperBounds");
            if (storedValue != null)
            {
                if (storedValue is double)
                {
#pragma warning disable CS0169
                    var __typeValue = (double) storedValue;
#pragma warning restore CS0169
                    UpperBounds = __typeValue;
                }
                else
                {
                    UpperBounds = __converter.ChangeType<double>(storedValue);
                }
            }
            else if (this is global::ZallaRen.AnalyticsProperties.IPropertyDefault default0 && default0.HasDefaultValue("UpperBounds"))
            {
                // Reached only when nothing is stored and the instance implements IPropertyDefault
                // and reports a default. If GetDefaultValue then returns null, neither branch
                // below runs, and UpperBounds keeps whatever value it had.
                var defaultValue = default0.GetDefaultValue("UpperBounds");
                if (defaultValue is double)
                {
#pragma warning disable CS0169
                    var __typeValue = (double) defaultValue;
#pragma warning restore CS0169
                    UpperBounds = __typeValue;
                }
                else if (defaultValue != null)
                {
                    UpperBounds = __converter.ChangeType<double>(defaultValue);
                }
            }
            else
            {
                // This fallback is used when no default provider applies, and it matches the
                // attribute's Default of 0.0 and the field's initial value.
                UpperBounds = 0.0;
            }

            var value0 = __store.GetPropertyObject(@"IsUpperAbsolute");
            if (value0 != null)
            {
                if (value0 is bool)
                {
#pragma warning disable CS0169
                    var __typeValue = (bool) value0;
#pragma warning restore CS0169
                    IsUpperAbsolute = __typeValue;
                }
                else
                {
                    IsUpperAbsolute = __converter.ChangeType<bool>(value0);
                }
            }
            else if (this is global::ZallaRen.AnalyticsProperties.IPropertyDefault default1 && default1.HasDefaultValue("IsUpperAbsolute"))
            {
                var defaultValue0 = default1.GetDefaultValue("IsUpperAbsolute");
                if (defaultValue0 is bool)
                {
#pragma warning disable CS0169
                    var __typeValue = (bool) defaultValue0;
#pragma warning restore CS0169
                    IsUpperAbsolute = __typeValue;
                }
                else if (defaultValue0 != null)
                {
                    IsUpperAbsolute = __converter.ChangeType<bool>(defaultValue0);
                }
            }
            else
            {
                // This fallback matches the field initializer and the attribute's Default of true,
                // so a freshly constructed instance and a loaded empty store agree.
                IsUpperAbsolute = true;
            }

            var value1 = __store.GetPropertyObject(@"UpperBoundsColor");
            if (value1 != null)
            {
                if (value1 is System.Windows.Media.Color)
                {
#pragma warning disable CS0169
                    var __typeValue = (System.Windows.Media.Color) value1;
#pragma warning restore CS0169
                    UpperBoundsColor = __typeValue;
                }
                else
                {
                    UpperBoundsColor = __converter.ChangeType<System.Windows.Media.Color>(value1);
                }
            }
            else if (this is global::ZallaRen.AnalyticsProperties.IPropertyDefault default2 && default2.HasDefaultValue("UpperBoundsColor"))
            {
                var defaultValue1 = default2.GetDefaultValue("UpperBoundsColor");
                if (defaultValue1 is System.Windows.Media.Color)
                {
#pragma warning disable CS0169
                    var __typeValue = (System.Windows.Media.Color) defaultValue1;
#pragma warning restore CS0169
                    UpperBoundsColor = __typeValue;
                }
                else if (defaultValue1 != null)
                {
                    UpperBoundsColor = __converter.ChangeType<System.Windows.Media.Color>(defaultValue1);
                }
            }
            else
            {
                // The fallback color is built by passing the string "Blue" to the converter, so
                // the result depends on the converter turning that name into a Color, just as it
                // would for a stored string.
                UpperBoundsColor = __converter.ChangeType<System.Windows.Media.Color>(@"Blue");
            }

            var value2 = __store.GetPropertyObject(@"LowerBounds");
            if (value2 != null)
            {
                if (value2 is double)
                {
#pragma warning disable CS0169
                    var __typeValue = (double) value2;
#pragma warning restore CS0169
                    LowerBounds = __typeValue;
                }
                else
                {
                    LowerBounds = __converter.ChangeType<double>(value2);
                }
            }
            else if (this is global::ZallaRen.AnalyticsProperties.IPropertyDefault default3 && default3.HasDefaultValue("LowerBounds"))
            {
                var defaultValue2 = default3.GetDefaultValue("LowerBounds");
                if (defaultValue2 is double)
                {
#pragma warning disable CS0169
                    var __typeValue = (double) defaultValue2;
#pragma warning restore CS0169
                    LowerBounds = __typeValue;
                }
                else if (defaultValue2 != null)
                {
                    LowerBounds = __converter.ChangeType<double>(defaultValue2);
                }
            }
            else
            {
                // As with UpperBounds, a missing value with no default provider resets the bound
                // to 0.0.
                LowerBounds = 0.0;
            }

            var value3 = __store.GetPropertyObject(@"IsLowerAbsolute");
            if (value3 != null)
            {
                if (value3 is bool)
                {
#pragma warning disable CS0169
                    var __typeValue = (bool) value3;
#pragma warning restore CS0169
                    IsLowerAbsolute = __typeValue;
                }
                else
                {
                    IsLowerAbsolute = __converter.ChangeType<bool>(value3);
                }
            }
            else if (this is global::ZallaRen.AnalyticsProperties.IPropertyDefault default4 && default4.HasDefaultValue("IsLowerAbsolute"))
            {
                var defaultValue3 = default4.GetDefaultValue("IsLowerAbsolute");
                if (defaultValue3 is bool)
                {
#pragma warning disable CS0169
                    var __typeValue = (bool) defaultValue3;
#pragma warning restore CS0169
                    IsLowerAbsolute = __typeValue;
                }
                else if (defaultValue3 != null)
                {
                    IsLowerAbsolute = __converter.ChangeType<bool>(defaultValue3);
                }
            }
            else
            {
                // The lower bound uses the same absolute-value fallback, true, as the upper bound.
                IsLowerAbsolute = true;
            }

            var value4 = __store.GetPropertyObject(@"LowerBoundsColor");
            if (value4 != null)
            {
                if (value4 is System.Windows.Media.Color)
                {
#pragma warning disable CS0169
                    var __typeValue = (System.Windows.Media.Color) value4;
#pragma warning restore CS0169
                    LowerBoundsColor = __typeValue;
                }
                else
                {
                    LowerBoundsColor = __converter.ChangeType<System.Windows.Media.Color>(value4);
                }
            }
            else if (this is global::ZallaRen.AnalyticsProperties.IPropertyDefault default5 && default5.HasDefaultValue("LowerBoundsColor"))
            {
                var defaultValue4 = default5.GetDefaultValue("LowerBoundsColor");
                if (defaultValue4 is System.Windows.Media.Color)
                {
#pragma warning disable CS0169
                    var __typeValue = (System.Windows.Media.Color) defaultValue4;
#pragma warning restore CS0169
                    LowerBoundsColor = __typeValue;
                }
                else if (defaultValue4 != null)
                {
                    LowerBoundsColor = __converter.ChangeType<System.Windows.Media.Color>(defaultValue4);
                }
            }
            else
            {
                // Like the upper color, the fallback red is produced by the converter from the
                // name "Red", not by assigning Colors.Red directly.
                LowerBoundsColor = __converter.ChangeType<System.Windows.Media.Color>(@"Red");
            }

            // The nested store is read as an ImmutableSearchTree. A missing entry, or an object of
            // another type, becomes null here and is replaced by the empty tree below, so an
            // existing ColumnOrder is still loaded, just from no stored values.
            var value5 = __store.GetPropertyObject(@"ColumnOrder") as ImmutableSearchTree<string, object>;
            var properties = ColumnOrder;
            if (properties != null)
            {
                new global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties(@"ColumnOrder", value5 ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(properties, __converter, __factory);
            }
            else
            {
                // Reached only when ColumnOrder was set to null. The channel wrapper is built
                // first so that it can be passed to the factory, which creates the instance from
                // it.
                var nested0 = new global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties(@"ColumnOrder", value5 ?? ImmutableSearchTree<string, object>.Empty);
                var nestedValue0 = (global::ZallaRen.AnalyticsProperties.Analyses.SeriesMatrix.SeriesMatrixOrderDefinitions) __factory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.SeriesMatrix.SeriesMatrixOrderDefinitions), @"ColumnOrder", nested0);
                // If the factory returns null, nothing is loaded and ColumnOrder stays null. This
                // differs from ApplyTo, which falls back to a new instance.
                if (nestedValue0 != null)
                {
                    nested0.LoadRecord(nestedValue0, __converter, __factory);
                    ColumnOrder = nestedValue0;
                }
            }

            // Row order loading mirrors column order: it loads into the existing instance, or asks
            // the factory for a new one when RowOrder is null.
            var value6 = __store.GetPropertyObject(@"RowOrder") as ImmutableSearchTree<string, object>;
            var properties0 = RowOrder;
            if (properties0 != null)
            {
                new global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties(@"RowOrder", value6 ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(properties0, __converter, __factory);
            }
            else
            {
                // The same wrapper is passed to the factory and then used for LoadRecord, so the
                // created instance is filled from the stored row values before it is assigned.
                var nested1 = new global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties(@"RowOrder", value6 ?? ImmutableSearchTree<string, object>.Empty);
                var nestedValue1 = (global::ZallaRen.AnalyticsProperties.Analyses.SeriesMatrix.SeriesMatrixOrderDefinitions) __factory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.SeriesMatrix.SeriesMatrixOrderDefinitions), @"RowOrder", nested1);
                if (nestedValue1 != null)
                {
                    nested1.LoadRecord(nestedValue1, __converter, __factory);
                    RowOrder = nestedValue1;
                }
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
