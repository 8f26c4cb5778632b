/*
 * Keeps series-matrix bound settings in change-notifying properties and moves them between
 * instances and property stores. ApplyTo runs the base copy, then copies the six scalars and fills
 * the target's column and row orders, creating missing ones through the record factory. The static
 * constructor registers ApplyVariablesGenerated, which works only on the store and passes variable
 * handling to the base type and to each nested order. LoadRecordFromStoreGenerated reads each
 * scalar through a converter with default fallbacks, then loads or creates both orders, and
 * signals completion last.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Numerics;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesMatrix
{
    /// <summary>
    /// Settings for a series matrix: upper and lower bound percentages with their colours and
    /// absolute flags, plus nested column and row orders. Copying and loading cover the six
    /// scalar settings and both orders; variable substitution covers the base settings and the
    /// orders, as none of the six has a source property that could name a variable.
    /// </summary>
    public class SeriesMatrixProperties : VariableProperties
    {
        /// <summary>
        /// The two bounds start at 0, the flags at true and the colours at blue and red. These
        /// match the attribute defaults and the fixed fallbacks used in
        /// LoadRecordFromStoreGenerated, so a new instance and one loaded from an empty store agree
        /// when no IPropertyDefault default applies.
        /// </summary>
        private double m_lowerBounds;
        private double m_upperBounds;
        private bool m_isUpperAbsolute = true;
        private bool m_isLowerAbsolute = true;
        private Color m_upperBoundsColor = Colors.Blue;
        private Color m_lowerBoundsColor = Colors.Red;

        /// <summary>
        /// Gets or sets the order of the columns.
        /// </summary>
        [ManuscriptNestedProperty] public SeriesMatrixOrderDefinitions ColumnOrder { get; set; } = new SeriesMatrixOrderDefinitions();

        /// <summary>
        /// Gets or sets the order of the rows.
        /// </summary>
        [ManuscriptNestedProperty]
        public SeriesMatrixOrderDefinitions RowOrder { get; set; } = new SeriesMatrixOrderDefinitions();

        /// <summary>
        /// Gets or sets the upper bounds.
        /// </summary>
        [ManuscriptProperty("Percentual value defining the upper bound values", Default = 0.0d)]
        public double UpperBounds
        {
            get => m_upperBounds;

            // Unlike the other setters, the bounds compare through AreValuesApproximatelyEqual
            // instead of UpdateProperty. A new value that the extension counts as approximately
            // equal to the current one is dropped completely: the field keeps the old value and no
            // change notification is raised.
            set
            {
                if (!value.AreValuesApproximatelyEqual(m_upperBounds))
                {
                    m_upperBounds = value;
                    OnPropertyChanged(nameof(UpperBounds));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether upper bound is percentage over the maximum or percentage of the seires value.
        /// </summary>
        [ManuscriptProperty("If the upper bound should be calculated using absolute values", Default = true)]
        public bool IsUpperAbsolute
        {
            get => m_isUpperAbsolute;
            set => UpdateProperty(ref m_isUpperAbsolute, value, nameof(IsUpperAbsolute));
        }

        /// <summary>
        /// Gets or sets the color used for upper bound series
        /// </summary>
        [ManuscriptProperty("Main title text color", Default = "Blue")]
        public Color UpperBoundsColor
        {
            get => m_upperBoundsColor;
            set => UpdateProperty(ref m_upperBoundsColor, value, nameof(UpperBoundsColor));
        }

        /// <summary>
        /// Gets or sets the lower bound.
        /// </summary>
        [ManuscriptProperty("Percentual value defining the lower bound values", Default = 0.0d)]
        public double LowerBounds
        {
            get => m_lowerBounds;

            set
            {
                // Same approximate comparison as UpperBounds, so a value close enough to the
                // current lower bound is ignored.
                if (!value.AreValuesApproximatelyEqual(m_lowerBounds))
                {
                    m_lowerBounds = value;
                    OnPropertyChanged(nameof(LowerBounds));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether lower bound is percentage over the maximum or percentage of the seires value.
        /// </summary>
        [ManuscriptProperty("If the lower bound should be calculated using absolute values", Default = true)]
        public bool IsLowerAbsolute
        {
            get => m_isLowerAbsolute;
            set => UpdateProperty(ref m_isLowerAbsolute, value, nameof(IsLowerAbsolute));
        }

        /// <summary>
        /// Gets or sets the color used for lower bound series
        /// </summary>
        [ManuscriptProperty("Main title text color", Default = "Red")]
        public Color LowerBoundsColor
        {
            get => m_lowerBoundsColor;
            set => UpdateProperty(ref m_lowerBoundsColor, value, nameof(LowerBoundsColor));
        }

        /// <summary>
        /// Runs once before the type is first used and registers the store-based variable pass for
        /// this type with ManuscriptUtilities.
        /// </summary>
        static SeriesMatrixProperties() =>
            ManuscriptUtilities.RegisterApplyVariables<SeriesMatrixProperties>(ApplyVariablesGenerated);

        /// <inheritdoc />
        public override void ApplyTo(VariableProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // A null target is rejected before anything is copied, including the base settings.
            if (target is null)
                throw new ArgumentNullException(nameof(target));

            // Base settings are copied first; a target that is some other VariableProperties gets
            // only those before the early return.
            base.ApplyTo(target, recordFactory, filter);

            if (!(target is SeriesMatrixProperties tTarget))
                return;

            // Each scalar is copied only when there is no filter, or when the filter, given this
            // source and the property name, returns true.
            if (filter is null || filter(this, nameof(UpperBounds))) { tTarget.UpperBounds = UpperBounds; }
            if (filter is null || filter(this, nameof(IsUpperAbsolute))) { tTarget.IsUpperAbsolute = IsUpperAbsolute; }
            if (filter is null || filter(this, nameof(UpperBoundsColor))) { tTarget.UpperBoundsColor = UpperBoundsColor; }
            if (filter is null || filter(this, nameof(LowerBounds))) { tTarget.LowerBounds = LowerBounds; }
            if (filter is null || filter(this, nameof(IsLowerAbsolute))) { tTarget.IsLowerAbsolute = IsLowerAbsolute; }
            if (filter is null || filter(this, nameof(LowerBoundsColor))) { tTarget.LowerBoundsColor = LowerBoundsColor; }

            // ColumnOrder has a setter, so a null target order is replaced. The record factory is
            // asked for an instance and is given the type, the property name and the source order.
            // If it returns null, a plain new instance is used. A factory result of another type
            // makes the cast throw InvalidCastException.
            if (filter is null || filter(this, nameof(ColumnOrder)))
            {
                var source = this.ColumnOrder;
                // A null source order throws ArgumentException instead of clearing the target's
                // order.
                if (source is null) throw new ArgumentException("Nested property 'ColumnOrder' in source must not be null.");
                var nestedTarget = tTarget.ColumnOrder;
                if (nestedTarget is null) { nestedTarget = tTarget.ColumnOrder = (Analyses.SeriesMatrix.SeriesMatrixOrderDefinitions)recordFactory.Create(typeof(Analyses.SeriesMatrix.SeriesMatrixOrderDefinitions), nameof(ColumnOrder), source) ?? new Analyses.SeriesMatrix.SeriesMatrixOrderDefinitions(); }
                // Copies the source order's members into the target order, passing the same
                // factory and filter on to the nested copy.
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }

            // Same steps for RowOrder, done after ColumnOrder, so a throw here leaves ColumnOrder
            // already copied.
            if (filter is null || filter(this, nameof(RowOrder)))
            {
                var source = this.RowOrder;
                if (source is null) throw new ArgumentException("Nested property 'RowOrder' in source must not be null.");
                var nestedTarget = tTarget.RowOrder;
                if (nestedTarget is null) { nestedTarget = tTarget.RowOrder = (Analyses.SeriesMatrix.SeriesMatrixOrderDefinitions)recordFactory.Create(typeof(Analyses.SeriesMatrix.SeriesMatrixOrderDefinitions), nameof(RowOrder), source) ?? new Analyses.SeriesMatrix.SeriesMatrixOrderDefinitions(); }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
        }

        /// <summary>
        /// Has no scalar step because none of the six settings has a source property. It applies
        /// the base type's variables first, then those of each nested order that is present in the
        /// store.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(VariableProperties), __store, __variables, __converter);

            if (__store.TryGetNestedProperty(nameof(ColumnOrder), out var n0))
            {
                n0.ApplyVariables(typeof(Analyses.SeriesMatrix.SeriesMatrixOrderDefinitions), __variables, __converter);
                // The substituted nested store is stored back under ColumnOrder so the parent
                // store carries it; an absent nested entry is skipped without creating one.
                __store.StoreProperty(nameof(ColumnOrder), n0.ManuscriptPropertyStore);
            }

            if (__store.TryGetNestedProperty(nameof(RowOrder), out var n1))
            {
                n1.ApplyVariables(typeof(Analyses.SeriesMatrix.SeriesMatrixOrderDefinitions), __variables, __converter);
                // Same write-back for RowOrder.
                __store.StoreProperty(nameof(RowOrder), n1.ManuscriptPropertyStore);
            }
        }

        /// <summary>
        /// Fills this instance from a store after the base settings are loaded. Each scalar follows
        /// the same three-step order: stored value, then the IPropertyDefault default if this
        /// instance offers one for that name, then the fixed fallback. Both orders are loaded after
        /// the scalars.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, AnalyticsProperties.IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

            // A stored double is used directly; any other stored value, such as a boxed int 1,
            // goes through the converter and becomes 1.0.
            if (__store.GetPropertyObject(nameof(UpperBounds)) is object n0)
                if (n0 is double typed)
                    this.UpperBounds = (double)typed;
                else
                    this.UpperBounds = __converter.ChangeType<double>(n0);
            else if (this is AnalyticsProperties.IPropertyDefault pd && pd.HasDefaultValue(nameof(UpperBounds)))
            {
                // Reached only when the store has no UpperBounds and this instance provides a
                // default for it. The default is used directly if it is already a double,
                // converted otherwise, and a null default leaves UpperBounds unchanged.
                var d1 = pd.GetDefaultValue(nameof(UpperBounds));
                if (d1 is double typed)
                    this.UpperBounds = typed;
                else if (d1 != null)
                    this.UpperBounds = __converter.ChangeType<double>(d1);
            }
            else
                this.UpperBounds = 0;
            if (__store.GetPropertyObject(nameof(IsUpperAbsolute)) is object n2)
                if (n2 is bool typed)
                    this.IsUpperAbsolute = (bool)typed;
                else
                    this.IsUpperAbsolute = __converter.ChangeType<bool>(n2);
            else if (this is AnalyticsProperties.IPropertyDefault pd && pd.HasDefaultValue(nameof(IsUpperAbsolute)))
            {
                var d3 = pd.GetDefaultValue(nameof(IsUpperAbsolute));
                if (d3 is bool typed)
                    this.IsUpperAbsolute = typed;
                else if (d3 != null)
                    this.IsUpperAbsolute = __converter.ChangeType<bool>(d3);
            }
            else
                this.IsUpperAbsolute = true;
            // Stored Color values are used directly; others, such as a colour name string, depend
            // on the converter producing a Color.
            if (__store.GetPropertyObject(nameof(UpperBoundsColor)) is object n4)
                if (n4 is Color typed)
                    this.UpperBoundsColor = (Color)typed;
                else
                    this.UpperBoundsColor = __converter.ChangeType<Color>(n4);
            else if (this is AnalyticsProperties.IPropertyDefault pd && pd.HasDefaultValue(nameof(UpperBoundsColor)))
            {
                var d5 = pd.GetDefaultValue(nameof(UpperBoundsColor));
                if (d5 is Color typed)
                    this.UpperBoundsColor = typed;
                else if (d5 != null)
                    this.UpperBoundsColor = __converter.ChangeType<Color>(d5);
            }
            else
                this.UpperBoundsColor = __converter.ChangeType<Color>("Blue");
            if (__store.GetPropertyObject(nameof(LowerBounds)) is object n6)
                if (n6 is double typed)
                    this.LowerBounds = (double)typed;
                else
                    this.LowerBounds = __converter.ChangeType<double>(n6);
            else if (this is AnalyticsProperties.IPropertyDefault pd && pd.HasDefaultValue(nameof(LowerBounds)))
            {
                var d7 = pd.GetDefaultValue(nameof(LowerBounds));
                if (d7 is double typed)
                    this.LowerBounds = typed;
                else if (d7 != null)
                    this.LowerBounds = __converter.ChangeType<double>(d7);
            }
            else
                this.LowerBounds = 0;
            if (__store.GetPropertyObject(nameof(IsLowerAbsolute)) is object n8)
                if (n8 is bool typed)
                    this.IsLowerAbsolute = (bool)typed;
                else
                    this.IsLowerAbsolute = __converter.ChangeType<bool>(n8);
            else if (this is AnalyticsProperties.IPropertyDefault pd && pd.HasDefaultValue(nameof(IsLowerAbsolute)))
            {
                var d9 = pd.GetDefaultValue(nameof(IsLowerAbsolute));
                if (d9 is bool typed)
                    this.IsLowerAbsolute = typed;
                else if (d9 != null)
                    this.IsLowerAbsolute = __converter.ChangeType<bool>(d9);
            }
            else
                this.IsLowerAbsolute = true;
            if (__store.GetPropertyObject(nameof(LowerBoundsColor)) is object n10)
                if (n10 is Color typed)
                    this.LowerBoundsColor = (Color)typed;
                else
                    this.LowerBoundsColor = __converter.ChangeType<Color>(n10);
            else if (this is AnalyticsProperties.IPropertyDefault pd && pd.HasDefaultValue(nameof(LowerBoundsColor)))
            {
                var d11 = pd.GetDefaultValue(nameof(LowerBoundsColor));
                if (d11 is Color typed)
                    this.LowerBoundsColor = typed;
                else if (d11 != null)
                    this.LowerBoundsColor = __converter.ChangeType<Color>(d11);
            }
            else
                this.LowerBoundsColor = __converter.ChangeType<Color>("Red");

            // A missing entry, or one that is not a tree, becomes an empty tree. An existing
            // ColumnOrder is loaded in place and keeps its identity.
            var nv0 = __store.GetPropertyObject(nameof(ColumnOrder)) as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
            if (this.ColumnOrder is Analyses.SeriesMatrix.SeriesMatrixOrderDefinitions nt0)
                new AnalyticsProperties.AnalysisChannelProperties(nameof(ColumnOrder), nv0 ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord(nt0, __converter, __factory);
            else
            {
                // With no current order, the factory is asked for one and given the loading store.
                // A null result leaves ColumnOrder null instead of creating a default instance.
                var store = new AnalyticsProperties.AnalysisChannelProperties(nameof(ColumnOrder), nv0 ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                var tValue = (Analyses.SeriesMatrix.SeriesMatrixOrderDefinitions)__factory.Create(typeof(Analyses.SeriesMatrix.SeriesMatrixOrderDefinitions), nameof(ColumnOrder), store);
                if (tValue != null)
                {
                    // Loading happens before the assignment, so ColumnOrder is only ever set to an
                    // order that is already filled.
                    store.LoadRecord(tValue, __converter, __factory);
                    this.ColumnOrder = tValue;
                }
            }

            // Same steps for RowOrder. After both orders are loaded, the instance is told that
            // setting has finished if it implements IManuscriptPropertiesState.
            var nv1 = __store.GetPropertyObject(nameof(RowOrder)) as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
            if (this.RowOrder is Analyses.SeriesMatrix.SeriesMatrixOrderDefinitions nt1)
                new AnalyticsProperties.AnalysisChannelProperties(nameof(RowOrder), nv1 ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord(nt1, __converter, __factory);
            else
            {
                var store = new AnalyticsProperties.AnalysisChannelProperties(nameof(RowOrder), nv1 ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                var tValue = (Analyses.SeriesMatrix.SeriesMatrixOrderDefinitions)__factory.Create(typeof(Analyses.SeriesMatrix.SeriesMatrixOrderDefinitions), nameof(RowOrder), store);
                if (tValue != null)
                {
                    store.LoadRecord(tValue, __converter, __factory);
                    this.RowOrder = tValue;
                }
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
