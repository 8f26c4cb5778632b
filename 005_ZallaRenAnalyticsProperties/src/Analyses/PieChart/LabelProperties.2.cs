/*
 * Holds pie-chart label settings on top of the text settings: an inside/outside flag, a nested
 * border, and a distance with a switch for using it. The distance and the switch are each paired
 * with a string that names a document variable. IsInside decides the defaults that GetDefaultValue
 * returns for Text and Distance, and LoadRecordFromStoreGenerated uses those defaults whenever the
 * store has no value. ApplyTo copies settings into another instance after the base copy.
 * ApplyVariablesGenerated, registered by the static constructor, rewrites a property store by
 * putting variable values into the properties whose source string names a known variable.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.PieChart
{
    [CLSCompliant(false)]
    [ManuscriptGenerator]
    public class LabelProperties : TextProperties
    {
        /// <summary>
        /// Creates new font and border settings, so each instance built this way has its own
        /// Border.
        /// </summary>
        public LabelProperties()
            : this(new FontProperties(), new BorderProperties())
        {
        }

        /// <summary>
        /// Border has no setter, so this is the only place it is assigned; a derived type can pass
        /// its own font and border instances here.
        /// </summary>
        protected LabelProperties(FontProperties fontProperties, BorderProperties borderProperties)
            : base(fontProperties)
        {
            this.Border = borderProperties;
        }

        /// <summary>
        /// Read by GetDefaultValue, so its value at the time defaults are asked for decides which
        /// Text and Distance defaults apply.
        /// </summary>
        public bool IsInside { get; set; }

        /// <summary>
        /// Nested settings without a setter: ApplyTo copies into the target's existing Border and
        /// throws if that Border is null.
        /// </summary>
        [ManuscriptNestedProperty]
        public BorderProperties Border { get; }

        /// <summary>
        /// Starts false, which matches both the attribute default and the fixed fallback used
        /// during load.
        /// </summary>
        private bool m_useCustomDistance = false;
        [ManuscriptProperty("Use custom distance", Default = false)]
        public bool UseCustomDistance
        {
            get => m_useCustomDistance;
            set => UpdateProperty(ref m_useCustomDistance, value, nameof(UseCustomDistance));
        }

        /// <summary>
        /// Backing field for Distance; the attribute default and the fixed load fallback are both
        /// 2.
        /// </summary>
        private double m_distance;
         [ManuscriptProperty("Distance", Default = 2d)]
        public double Distance
        {
            get => m_distance;
            set => UpdateProperty(ref m_distance, value, nameof(Distance));
        }

        /// <inheritdoc />
        public override bool HasDefaultValue(string propertyName)
            => propertyName switch
            {
                nameof(Text) => true,
                nameof(Distance) => true,
                _ => base.HasDefaultValue(propertyName),
            };

        /// <summary>
        /// Answers for the two names that HasDefaultValue claims and passes every other name to the
        /// base. Text switches between two template strings depending on IsInside. The Distance
        /// defaults are int literals, not doubles: with IsInside true the load path gets a boxed
        /// int 80, fails its double test, and converts it through the converter to 80.0.
        /// </summary>
        public override object GetDefaultValue(string propertyName)
            => propertyName switch
            {
                nameof(Text) => this.IsInside ? "{s .Value}" : "{s .Label}",
                nameof(Distance) => this.IsInside ? 80 : 2,
                _ => base.GetDefaultValue(propertyName),
            };

        /// <summary>
        /// Runs once before the type is first used and registers the variable pass, so
        /// ManuscriptUtilities can find it for this type.
        /// </summary>
        static LabelProperties() =>
            ManuscriptUtilities.RegisterApplyVariables<LabelProperties>(ApplyVariablesGenerated);

        /// <inheritdoc />
        public override void ApplyTo(TextProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // A null target is rejected before anything is copied, including the base settings.
            if (target is null)
                throw new ArgumentNullException(nameof(target));

            // Base settings are copied first, so a target that is some other TextProperties still
            // gets them before the early return below.
            base.ApplyTo(target, recordFactory, filter);

            if (!(target is LabelProperties tTarget))
                return;

            // Each value is copied only when there is no filter, or when the filter, given this
            // source and the property name, returns true.
            if (filter is null || filter(this, nameof(UseCustomDistance))) { tTarget.UseCustomDistance = UseCustomDistance; }
            if (filter is null || filter(this, nameof(Distance))) { tTarget.Distance = Distance; }
            if (filter is null || filter(this, nameof(UseCustomDistanceSource))) { tTarget.UseCustomDistanceSource = UseCustomDistanceSource; }
            if (filter is null || filter(this, nameof(DistanceSource))) { tTarget.DistanceSource = DistanceSource; }

            // Border is copied member by member into the target's own instance instead of being
            // replaced, because it cannot be reassigned; a null Border on either side throws
            // ArgumentException.
            if (filter is null || filter(this, nameof(Border)))
            {
                var source = this.Border;
                if (source is null) throw new ArgumentException("Nested property 'Border' in source must not be null.");
                var nestedTarget = tTarget.Border;
                if (nestedTarget is null) throw new ArgumentException("Nested target property 'Border' must not be null because it does not have a setter.");
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
        }

        /// <summary>
        /// Works on a property store, not on this instance. Base text variables are applied first,
        /// then the nested Border store, then the two source strings.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(TextProperties), __store, __variables, __converter);

            if (__store.TryGetNestedProperty(nameof(Border), out var n0))
            {
                n0.ApplyVariables(typeof(BorderProperties), __variables, __converter);
                // The processed nested store is written back under Border, so the parent store
                // holds the substituted values.
                __store.StoreProperty(nameof(Border), n0.ManuscriptPropertyStore);
            }

            var nv1 = __store.GetProperty<string>(nameof(UseCustomDistanceSource), null);
            // Only source strings that start with the Variable\\ prefix are handled, and the whole
            // string, prefix included, is used as the dictionary key.
            if (nv1 != null && nv1.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(nv1, out var nv2))
                {
                    // A name with no matching variable clears the source entry, while the stored
                    // UseCustomDistance value stays as it was.
                    __store.StoreProperty(nameof(UseCustomDistanceSource), null);
                }
                else if (nv2.ValueFromField(typeof(bool), null) is object n2)
                {
                    // A field value that is not already a bool is converted; a null field value
                    // skips this branch and leaves the store unchanged.
                    if (!(n2 is bool))
                        n2 = __converter.ChangeType(typeof(bool), n2);
                    // The variable's value replaces the target property; the source string stays
                    // in the store.
                    __store.StoreProperty(nameof(UseCustomDistance), n2);
                }
            }

            var nv4 = __store.GetProperty<string>(nameof(DistanceSource), null);
            // Same handling as above, but it targets Distance and converts to double.
            if (nv4 != null && nv4.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(nv4, out var nv5))
                {
                    __store.StoreProperty(nameof(DistanceSource), null);
                }
                else if (nv5.ValueFromField(typeof(double), null) is object n5)
                {
                    if (!(n5 is double))
                        n5 = __converter.ChangeType(typeof(double), n5);
                    __store.StoreProperty(nameof(Distance), n5);
                }
            }
        }

        /// <summary>
        /// Fills this instance from a store after the base text settings are loaded. Each scalar
        /// takes the stored value, converted if its type differs. When the store has no value, it
        /// uses the IPropertyDefault default if this instance provides one, and otherwise a fixed
        /// fallback. A null default leaves the property as it was.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, AnalyticsProperties.IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

            if (__store.GetPropertyObject(nameof(UseCustomDistance)) is object n0)
                if (n0 is bool typed)
                    this.UseCustomDistance = (bool)typed;
                else
                    this.UseCustomDistance = __converter.ChangeType<bool>(n0);
            else if (this is AnalyticsProperties.IPropertyDefault pd && pd.HasDefaultValue(nameof(UseCustomDistance)))
            {
                var d1 = pd.GetDefaultValue(nameof(UseCustomDistance));
                if (d1 is bool typed)
                    this.UseCustomDistance = typed;
                else if (d1 != null)
                    this.UseCustomDistance = __converter.ChangeType<bool>(d1);
            }
            else
                this.UseCustomDistance = false;
            // HasDefaultValue answers true for Distance, so when this instance implements
            // IPropertyDefault a missing Distance comes from GetDefaultValue; the fallback of 2
            // applies only otherwise.
            if (__store.GetPropertyObject(nameof(Distance)) is object n2)
                if (n2 is double typed)
                    this.Distance = (double)typed;
                else
                    this.Distance = __converter.ChangeType<double>(n2);
            else if (this is AnalyticsProperties.IPropertyDefault pd && pd.HasDefaultValue(nameof(Distance)))
            {
                var d3 = pd.GetDefaultValue(nameof(Distance));
                if (d3 is double typed)
                    this.Distance = typed;
                else if (d3 != null)
                    this.Distance = __converter.ChangeType<double>(d3);
            }
            else
                this.Distance = 2;

            // A missing entry, or one that is not a tree, becomes an empty tree, so Border is
            // still loaded, just with nothing stored for it.
            var nv0 = __store.GetPropertyObject(nameof(Border)) as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
            if (this.Border is BorderProperties nt0)
                new AnalyticsProperties.AnalysisChannelProperties(nameof(Border), nv0 ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord(nt0, __converter, __factory);

            // For the source strings, a non-string value is converted to string and a missing
            // entry sets null. After both, the instance is told that setting has finished if it
            // implements IManuscriptPropertiesState.
            if (__store.GetPropertyObject(nameof(UseCustomDistanceSource)) is object n4)
                this.UseCustomDistanceSource = n4 as string ?? __converter.ChangeType<string>(n4);
            else
                this.UseCustomDistanceSource = null;
            if (__store.GetPropertyObject(nameof(DistanceSource)) is object n5)
                this.DistanceSource = n5 as string ?? __converter.ChangeType<string>(n5);
            else
                this.DistanceSource = null;
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

       private string m_useCustomDistanceSource;

       /// <summary>
       /// Marks this string as the variable source for UseCustomDistance; ApplyVariablesGenerated
       /// resolves it only when it carries the Variable\\ prefix.
       /// </summary>
       [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(UseCustomDistance) })]
       public string UseCustomDistanceSource
       {
           get => this.m_useCustomDistanceSource;
           set => SetProperty(ref this.m_useCustomDistanceSource, value, nameof(UseCustomDistanceSource));
       }

       private string m_distanceSource;

       /// <summary>
       /// Marks this string as the variable source for Distance; a name not found among the
       /// variables is cleared by ApplyVariablesGenerated.
       /// </summary>
       [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Distance) })]
       public string DistanceSource
       {
           get => this.m_distanceSource;
           set => SetProperty(ref this.m_distanceSource, value, nameof(DistanceSource));
       }
    }
}
