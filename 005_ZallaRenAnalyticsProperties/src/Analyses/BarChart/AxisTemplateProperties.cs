/*
 * Holds the axis settings of a bar chart as change-notifying properties: seven plain values, three
 * nested groups (label font, major grid lines, minor grid lines) and one variable-source name per
 * plain value. Values move three ways. ApplyTo copies them between two instances, subject to a
 * filter. The static ApplyVariablesGenerated, registered by the static constructor, rewrites a
 * property store so that values bound to a "Variable\\" source take that variable's value.
 * LoadRecordFromStoreGenerated fills an instance from such a store and falls back to defaults. The
 * constructors create the nested groups once; these have no setters, so they are filled in place.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Windows.Media;
    using ZallaRen.AnalyticsProperties.Analyses.Common;
    using ZallaRen.Common;
    using ZallaRen.Common.Extensions;
    using Analyses = ZallaRen.AnalyticsProperties.Analyses;
    using Enums = ZallaRen.Common.Enums;

    #endregion

    /// <summary>
    /// Defines the axis template properties of bar charts.
    /// </summary>
    [ManuscriptGenerator]
    [System.CLSCompliant(false)]
    public class AxisTemplateProperties : PropertyChangedBase, IGeneratedApplyProperties<AxisTemplateProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// Backing fields for the seven plain values. Each setter writes its field through
        /// UpdateProperty, so writing a field directly bypasses that helper.
        /// </summary>
        private Color m_tickMarkColor;
        private Enums.AxisTickMode m_tickMode;
        private bool m_showMinorTickMarks;
        private int m_minorTickMarkDivisions;
        private bool m_showMajorGridLines;
        private bool m_showMinorGridLines;
        private Enums.AxisLocation m_axisLocation;
        /// <summary>
        /// Backing fields for the variable source names, one per plain value. Their setters use
        /// SetProperty instead of UpdateProperty. A null name means the value has no binding, and
        /// ApplyVariablesGenerated then leaves the value alone.
        /// </summary>
        private string m_tickMarkColorSource;
        private string m_tickModeSource;
        private string m_showMinorTickMarksSource;
        private string m_minorTickMarkDivisionsSource;
        private string m_showMajorGridLinesSource;
        private string m_showMinorGridLinesSource;
        private string m_axisLocationSource;

        /// <summary>
        /// Constructor.
        /// </summary>
        public AxisTemplateProperties()
            : this(new FontProperties(), new GridLineProperties(), new GridLineProperties())
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="font">The font properties of the axis labels.</param>
        /// <param name="majorGridLines">Major grid line properties.</param>
        /// <param name="minorGridLines">Minor grid line properties.</param>
        protected AxisTemplateProperties(FontProperties font, GridLineProperties majorGridLines, GridLineProperties minorGridLines)
        {
            // The nested groups are fixed for the object's lifetime because their properties have
            // no setters. If a derived class passes null here, ApplyTo throws ArgumentException
            // for that group, and the loader silently skips it.
            this.Font = font;
            this.MajorGridLines = majorGridLines;
            this.MinorGridLines = minorGridLines;
        }

        /// <summary>
        /// Font properties of the axis labels.
        /// </summary>
        [ManuscriptNestedProperty, ActualProperty]
        public FontProperties Font { get; }

        /// <summary>
        /// <para>The color of the axis tick marks.</para>
        /// </summary>
        [ManuscriptProperty("Tick mark color", Default = "Black")]
        public Color TickMarkColor
        {
            get
            {
                return this.m_tickMarkColor;
            }

            set
            {
                // UpdateProperty takes the field by reference and writes the new value through it.
                // The attribute default Black is repeated as the loader's last fallback, so
                // changing one without the other makes a load from an empty store disagree with
                // the declared default.
                this.UpdateProperty(ref this.m_tickMarkColor, value);
            }
        }

        /// <summary>
        /// <para>The axis tick mode.</para>
        /// </summary>
        [ManuscriptProperty("Axis tick mode", Default = Enums.AxisTickMode.Outside)]
        public Enums.AxisTickMode TickMode
        {
            get
            {
                return this.m_tickMode;
            }

            set
            {
                // The attribute default Outside is also hard-coded as the loader's last fallback;
                // keep the two in step.
                this.UpdateProperty(ref this.m_tickMode, value);
            }   
        }

        /// <summary>
        /// <para>Show minor tick marks.</para>
        /// </summary>
        [ManuscriptProperty("Show minor tick marks", Default = false)]
        public bool ShowMinorTickMarks
        {
            get
            {
                return this.m_showMinorTickMarks;
            }

            set
            {
                // Nothing links this flag to MinorTickMarkDivisions: turning it off leaves the
                // division count stored, copied and loaded as before.
                this.UpdateProperty(ref this.m_showMinorTickMarks, value);
            }
        }

        /// <summary>
        /// <para>If <see cref="ShowMinorTickMarks"/> is set to <c>true</c> then these are the number of divisions between major
        /// intervals where minor tick marks will be drawn.</para>
        /// </summary>
        [ManuscriptProperty("Minor tick mark divisions", Default = 5)]
        public int MinorTickMarkDivisions
        {
            get
            {
                return this.m_minorTickMarkDivisions;
            }

            set
            {
                // The setter does no range check, so 0 or a negative count is stored as given. The
                // loader's fallback, used when neither the store nor IPropertyDefault supplies a
                // value, is 5, matching the attribute.
                this.UpdateProperty(ref this.m_minorTickMarkDivisions, value);
            }
        }

        /// <summary>
        /// <para>Show major grid lines.</para>
        /// </summary>
        [ManuscriptProperty("Show major grid lines", Default = true)]
        public bool ShowMajorGridLines
        {
            get
            {
                return this.m_showMajorGridLines;
            }

            set
            {
                // Fallback true, so a load from an empty store shows major grid lines while minor
                // grid lines default to false.
                this.UpdateProperty(ref this.m_showMajorGridLines, value);
            }
        }

        /// <summary>
        /// <para>Major grid line properties.</para>
        /// </summary>
        [ManuscriptNestedProperty, ActualProperty]
        public GridLineProperties MajorGridLines { get; }

        /// <summary>
        /// <para>Show minor grid lines.</para>
        /// </summary>
        [ManuscriptProperty("Show minor grid lines", Default = false)]
        public bool ShowMinorGridLines
        {
            get
            {
                return this.m_showMinorGridLines;
            }

            set
            {
                // Independent of the MinorGridLines group: that group is still copied and loaded
                // whatever this flag says.
                this.UpdateProperty(ref this.m_showMinorGridLines, value);
            }
        }

        /// <summary>
        /// <para>Minor grid line properties.</para>
        /// </summary>
        [ManuscriptNestedProperty, ActualProperty]
        public GridLineProperties MinorGridLines { get; }

        /// <summary>
        /// <para>Default axis location.</para>
        /// </summary>
        [ManuscriptProperty("Default axis location", Default = Enums.AxisLocation.Footer)]
        public Enums.AxisLocation AxisLocation
        {
            get
            {
                return this.m_axisLocation;
            }
            
            set
            {
                // Footer is repeated as the loader's last fallback, just like the other attribute
                // defaults.
                this.UpdateProperty(ref this.m_axisLocation, value);
            }
        }

        /// <summary>
        /// Static constructor.
        /// </summary>
        static AxisTemplateProperties()
        {            
            // Runs once, when the type is first used. It hands ApplyVariablesGenerated to
            // ManuscriptUtilities for AxisTemplateProperties; that private method is reached only
            // through this registration.
            ManuscriptUtilities.RegisterApplyVariables<AxisTemplateProperties>(ApplyVariablesGenerated); 
        }

        /// <inheritdoc/>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, System.Func<object, string, bool> filter)
        {
            // The cast throws InvalidCastException when target is of another type. A null target
            // passes the cast and reaches the ArgumentNullException check in ApplyTo.
            this.ApplyTo((AxisTemplateProperties)target, recordFactory, filter);
        }

        /// <summary>
        /// <para>Applies the properties of this object, including the property sources <c>***Source</c> and the nested
        /// properties, to the <paramref name="target"/> object.</para>
        /// </summary>
        /// <param name="target">The target of the application.</param>
        /// <param name="recordFactory">The record factory for applying nested records.</param>
        /// <param name="filter">An additional filter of properties being applied where the first argument is the container to
        /// apply and the second argument is the property name being applied. This value can be <c>null</c> in which case
        /// all properties are applied.</param>
        /// <exception cref="System.ArgumentNullException">The <paramref name="target"/> is <c>null</c>.</exception>
        /// <exception cref="System.ArgumentException">There is an error in the object hierarchy being applied.</exception>
        public virtual void ApplyTo(AxisTemplateProperties target, IRecordFactory recordFactory, System.Func<object, string, bool> filter = null)
        {
            #region Contract

            // Only target is checked. A null recordFactory is passed on unchanged to
            // ApplyProperties2 for the nested groups.
            if (target == null)
                throw new System.ArgumentNullException(nameof(target));

            #endregion

            // Each property is copied only if filter is null or returns true for this source
            // object and the property name. Example: a filter rejecting nameof(TickMode) leaves
            // target.TickMode as it was while every other value is copied.
            if (filter == null || filter(this, nameof(TickMarkColor)))
                target.TickMarkColor = this.TickMarkColor;
           
            if (filter == null || filter(this, nameof(TickMode)))
                target.TickMode = this.TickMode;
           
            if (filter == null || filter(this, nameof(ShowMinorTickMarks)))
                target.ShowMinorTickMarks = this.ShowMinorTickMarks;
           
            if (filter == null || filter(this, nameof(MinorTickMarkDivisions)))
                target.MinorTickMarkDivisions = this.MinorTickMarkDivisions;
           
            if (filter == null || filter(this, nameof(ShowMajorGridLines)))
                target.ShowMajorGridLines = this.ShowMajorGridLines;
           
            if (filter == null || filter(this, nameof(ShowMinorGridLines)))
                target.ShowMinorGridLines = this.ShowMinorGridLines;
           
            if (filter == null || filter(this, nameof(AxisLocation)))
                target.AxisLocation = this.AxisLocation;
           
            // Source names are copied after all plain values and pass their own filter checks. A
            // filter can therefore copy a value without its binding, or the binding without the
            // value.
            if (filter == null || filter(this, nameof(TickMarkColorSource)))
                target.TickMarkColorSource = this.TickMarkColorSource;
           
            if (filter == null || filter(this, nameof(TickModeSource)))
                target.TickModeSource = this.TickModeSource;
           
            if (filter == null || filter(this, nameof(ShowMinorTickMarksSource)))
                target.ShowMinorTickMarksSource = this.ShowMinorTickMarksSource;
           
            if (filter == null || filter(this, nameof(MinorTickMarkDivisionsSource)))
                target.MinorTickMarkDivisionsSource = this.MinorTickMarkDivisionsSource;
           
            if (filter == null || filter(this, nameof(ShowMajorGridLinesSource)))
                target.ShowMajorGridLinesSource = this.ShowMajorGridLinesSource;
           
            if (filter == null || filter(this, nameof(ShowMinorGridLinesSource)))
                target.ShowMinorGridLinesSource = this.ShowMinorGridLinesSource;
           
            if (filter == null || filter(this, nameof(AxisLocationSource)))
                target.AxisLocationSource = this.AxisLocationSource;

            // Nested groups come last. The filter decides per group, and the same filter is passed
            // on to ApplyProperties2 along with recordFactory.
            if (filter == null || filter(this, nameof(Font)))
            {
                var source = this.Font;
                // A null group in the source or in the target throws ArgumentException. By then
                // every plain value and source name above is already written to target, and
                // nothing is rolled back.
                if (source == null)
                    throw new System.ArgumentException("Nested property '" + nameof(Font) + "' in source must not be null.");

                var t = target.Font;
                if (t == null)
                    throw new System.ArgumentException("Nested target property '" + nameof(Font) + "' must not be null because it does not have a setter.");

                // The target's existing Font instance is filled in place rather than replaced,
                // since Font has no setter.
                ManuscriptUtilities.ApplyProperties2(source, t, recordFactory, filter);
            }

            // Same in-place pattern as Font. MajorGridLines and MinorGridLines are separate
            // instances, so each is checked and filled on its own.
            if (filter == null || filter(this, nameof(MajorGridLines)))
            {
                var source = this.MajorGridLines;
                if (source == null)
                    throw new System.ArgumentException("Nested property '" + nameof(MajorGridLines) + "' in source must not be null.");

                var t = target.MajorGridLines;
                if (t == null)
                    throw new System.ArgumentException("Nested target property '" + nameof(MajorGridLines) + "' must not be null because it does not have a setter.");

                ManuscriptUtilities.ApplyProperties2(source, t, recordFactory, filter);
            }

            // Processed after MajorGridLines, so an ArgumentException here leaves Font and
            // MajorGridLines already applied to target.
            if (filter == null || filter(this, nameof(MinorGridLines)))
            {
                var source = this.MinorGridLines;
                if (source == null)
                    throw new System.ArgumentException("Nested property '" + nameof(MinorGridLines) + "' in source must not be null.");

                var t = target.MinorGridLines;
                if (t == null)
                    throw new System.ArgumentException("Nested target property '" + nameof(MinorGridLines) + "' must not be null because it does not have a setter.");

                ManuscriptUtilities.ApplyProperties2(source, t, recordFactory, filter);
            }
        }

        /// <summary>
        /// <para>Applies variables to the values of this object. Values with sources
        /// on variables will be first set, then true variable sources will be applied.</para>
        /// </summary>
        /// <param name="__store">The backing store to apply sources on.</param>
        /// <param name="__variables">The set of variables available during the application.</param>
        /// <param name="__converter">The converter required for changing source variable values into values needed in the target property.</param>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, Analyses.DocumentVariable> __variables, IConverter __converter)
        {
            // Works on a property store, not on an instance. Each nested group present in the
            // store is processed first, recursing with its own type. The updated nested result is
            // read from its ManuscriptPropertyStore and stored back under the same key. A group
            // absent from the store is skipped.
            if (__store.TryGetNestedProperty(nameof(Font), out ManuscriptPropertiesBase font))
            {
                font.ApplyVariables(typeof(FontProperties), __variables, __converter);
                // The cast throws InvalidCastException if the nested store object is not an
                // ImmutableSearchTree<string, object>.
                __store.StoreProperty(nameof(Font), (ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)font.ManuscriptPropertyStore);
            }
                  
            if (__store.TryGetNestedProperty(nameof(MajorGridLines), out ManuscriptPropertiesBase majorGridLines))
            {
                majorGridLines.ApplyVariables(typeof(GridLineProperties), __variables, __converter);
                __store.StoreProperty(nameof(MajorGridLines), (ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)majorGridLines.ManuscriptPropertyStore);
            }
                  
            if (__store.TryGetNestedProperty(nameof(MinorGridLines), out ManuscriptPropertiesBase minorGridLines))
            {
                minorGridLines.ApplyVariables(typeof(GridLineProperties), __variables, __converter);
                __store.StoreProperty(nameof(MinorGridLines), (ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)minorGridLines.ManuscriptPropertyStore);
            }
                  
            {
                // Each source block follows one rule. Only source strings starting with the
                // ordinal, case-sensitive prefix Variable\\ are resolved, and the whole string,
                // prefix included, is the dictionary key. A null source, or one with any other
                // prefix, leaves both the source and the value untouched.
                var source = __store.GetProperty<string>(nameof(TickMarkColorSource), null);
                if (source != null && source.StartsWith("Variable\\", System.StringComparison.Ordinal))
                {
                    // If the named variable is missing from __variables, the binding is erased by
                    // storing null as the source. TickMarkColor keeps whatever the store already
                    // held.
                    if (!__variables.TryGetValue(source, out var variable))
                        __store.StoreProperty(nameof(TickMarkColorSource), null);
                    else
                    {
                        // The variable is asked for a Color; a null answer keeps the stored value.
                        // Example: a source Variable\\X whose variable yields a non-Color object
                        // is passed through __converter.ChangeType(typeof(Color), ...), and the
                        // result replaces TickMarkColor in the store. A Color is stored as is.
                        var sourceValue = variable.ValueFromField(typeof(Color), null);
                        if (sourceValue != null)
                        {
                            if (!(sourceValue is Color))
                                sourceValue = __converter.ChangeType(typeof(Color), sourceValue);

                            // The value key is a string literal, not nameof. Renaming
                            // TickMarkColor requires editing this key and the matching literals in
                            // LoadRecordFromStoreGenerated.
                            __store.StoreProperty("TickMarkColor", sourceValue);
                        }
                    }
                }
            }
            {
                // Same steps as TickMarkColorSource, for TickMode, with the variable asked for an
                // AxisTickMode.
                var source = __store.GetProperty<string>(nameof(TickModeSource), null);
                if (source != null && source.StartsWith("Variable\\", System.StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(source, out var variable))
                        __store.StoreProperty(nameof(TickModeSource), null);
                    else
                    {
                        var sourceValue = variable.ValueFromField(typeof(Enums.AxisTickMode), null);
                        if (sourceValue != null)
                        {
                            if (!(sourceValue is Enums.AxisTickMode))
                                sourceValue = __converter.ChangeType(typeof(Enums.AxisTickMode), sourceValue);

                            __store.StoreProperty("TickMode", sourceValue);
                        }
                    }
                }
            }
            {
                // Same steps for ShowMinorTickMarks, with the variable asked for a bool; a
                // non-bool answer goes through the converter.
                var source = __store.GetProperty<string>(nameof(ShowMinorTickMarksSource), null);
                if (source != null && source.StartsWith("Variable\\", System.StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(source, out var variable))
                        __store.StoreProperty(nameof(ShowMinorTickMarksSource), null);
                    else
                    {
                        var sourceValue = variable.ValueFromField(typeof(bool), null);
                        if (sourceValue != null)
                        {
                            if (!(sourceValue is bool))
                                sourceValue = __converter.ChangeType(typeof(bool), sourceValue);

                            __store.StoreProperty("ShowMinorTickMarks", sourceValue);
                        }
                    }
                }
            }
            {
                // Same steps for MinorTickMarkDivisions. A non-int answer is converted with
                // ChangeType(typeof(int), ...), and no range check follows, so a 0 or negative
                // count reaches the store as given.
                var source = __store.GetProperty<string>(nameof(MinorTickMarkDivisionsSource), null);
                if (source != null && source.StartsWith("Variable\\", System.StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(source, out var variable))
                        __store.StoreProperty(nameof(MinorTickMarkDivisionsSource), null);
                    else
                    {
                        var sourceValue = variable.ValueFromField(typeof(int), null);
                        if (sourceValue != null)
                        {
                            if (!(sourceValue is int))
                                sourceValue = __converter.ChangeType(typeof(int), sourceValue);

                            __store.StoreProperty("MinorTickMarkDivisions", sourceValue);
                        }
                    }
                }
            }
            {
                // Same steps for ShowMajorGridLines, with the variable asked for a bool.
                var source = __store.GetProperty<string>(nameof(ShowMajorGridLinesSource), null);
                if (source != null && source.StartsWith("Variable\\", System.StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(source, out var variable))
                        __store.StoreProperty(nameof(ShowMajorGridLinesSource), null);
                    else
                    {
                        var sourceValue = variable.ValueFromField(typeof(bool), null);
                        if (sourceValue != null)
                        {
                            if (!(sourceValue is bool))
                                sourceValue = __converter.ChangeType(typeof(bool), sourceValue);

                            __store.StoreProperty("ShowMajorGridLines", sourceValue);
                        }
                    }
                }
            }
            {
                // Same steps for ShowMinorGridLines; the nested MinorGridLines group was already
                // handled above and is not affected here.
                var source = __store.GetProperty<string>(nameof(ShowMinorGridLinesSource), null);
                if (source != null && source.StartsWith("Variable\\", System.StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(source, out var variable))
                        __store.StoreProperty(nameof(ShowMinorGridLinesSource), null);
                    else
                    {
                        var sourceValue = variable.ValueFromField(typeof(bool), null);
                        if (sourceValue != null)
                        {
                            if (!(sourceValue is bool))
                                sourceValue = __converter.ChangeType(typeof(bool), sourceValue);

                            __store.StoreProperty("ShowMinorGridLines", sourceValue);
                        }
                    }
                }
            }
            {
                // Last source block. The value is stored under the literal key AxisLocation,
                // converted to AxisLocation when the variable yields another type.
                var source = __store.GetProperty<string>(nameof(AxisLocationSource), null);
                if (source != null && source.StartsWith("Variable\\", System.StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(source, out var variable))
                        __store.StoreProperty(nameof(AxisLocationSource), null);
                    else
                    {
                        var sourceValue = variable.ValueFromField(typeof(Enums.AxisLocation), null);
                        if (sourceValue != null)
                        {
                            if (!(sourceValue is Enums.AxisLocation))
                                sourceValue = __converter.ChangeType(typeof(Enums.AxisLocation), sourceValue);

                            __store.StoreProperty("AxisLocation", sourceValue);
                        }
                    }
                }
            }
        }

        /// <inheritdoc/>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // Delegates to the protected virtual method, so a derived class can extend loading
            // while this explicit interface entry stays the same.
            this.LoadRecordFromStoreGenerated(__store, __converter, __factory);            
        }

        /// <summary>
        /// <para>Loads the properties of this class and its nested records from the properties store.</para>
        /// </summary>
        /// <param name="__store">The properties store.</param>
        /// <param name="__converter">The converter.</param>
        /// <param name="__factory">The record factory used to instantiate and construct records.</param>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {           
            {
                // Each plain value is resolved in three tiers. First, a non-null stored value:
                // cast if it is already a Color, otherwise converted. Second, a default from
                // IPropertyDefault, used only when the runtime instance implements that interface
                // and reports one. Third, the literal fallback.
                var __value = __store.GetPropertyObject("TickMarkColor");
                if (__value != null)
                {
                    if (__value is Color)
                    {
                        var value = (Color)__value;
                        this.TickMarkColor = value;
                    }
                    else
                    {
                        // Any stored object that is not a Color is handed to
                        // __converter.ChangeType<Color>. Whatever the converter returns becomes
                        // the property value.
                        this.TickMarkColor = __converter.ChangeType<Color>(__value);
                    }
                }
                else if (this is IPropertyDefault __apply && __apply.HasDefaultValue("TickMarkColor"))
                {
                    // A default that is reported but null leaves TickMarkColor unchanged. It does
                    // not fall through to the Black fallback, which is used only when no default
                    // is reported at all.
                    var __def = __apply.GetDefaultValue("TickMarkColor");
                    if (__def is Color)
                    {
                        var value = (Color)__def;
                        this.TickMarkColor = value;
                    }
                    else if (__def != null)
                    {
                        this.TickMarkColor = __converter.ChangeType<Color>(__def);
                    }
                }
                else this.TickMarkColor = __converter.ChangeType<Color>("Black");
            }           
            {
                // Same three tiers for TickMode. The final fallback Outside is assigned directly,
                // with no conversion, unlike Black, which goes through the converter.
                var __value = __store.GetPropertyObject("TickMode");
                if (__value != null)
                {
                    if (__value is Enums.AxisTickMode)
                    {
                        var value = (Enums.AxisTickMode)__value;
                        this.TickMode = value;
                    }
                    else
                    {
                        this.TickMode = __converter.ChangeType<Enums.AxisTickMode>(__value);
                    }
                }
                else if (this is IPropertyDefault __apply && __apply.HasDefaultValue("TickMode"))
                {
                    var __def = __apply.GetDefaultValue("TickMode");
                    if (__def is Enums.AxisTickMode)
                    {
                        var value = (Enums.AxisTickMode)__def;
                        this.TickMode = value;
                    }
                    else if (__def != null)
                    {
                        this.TickMode = __converter.ChangeType<Enums.AxisTickMode>(__def);
                    }
                }
                else this.TickMode = Enums.AxisTickMode.Outside;
            }           
            {
                // Same three tiers for ShowMinorTickMarks; the final fallback is false.
                var __value = __store.GetPropertyObject("ShowMinorTickMarks");
                if (__value != null)
                {
                    if (__value is bool)
                    {
                        var value = (bool)__value;
                        this.ShowMinorTickMarks = value;
                    }
                    else
                    {
                        this.ShowMinorTickMarks = __converter.ChangeType<bool>(__value);
                    }
                }
                else if (this is IPropertyDefault __apply && __apply.HasDefaultValue("ShowMinorTickMarks"))
                {
                    var __def = __apply.GetDefaultValue("ShowMinorTickMarks");
                    if (__def is bool)
                    {
                        var value = (bool)__def;
                        this.ShowMinorTickMarks = value;
                    }
                    else if (__def != null)
                    {
                        this.ShowMinorTickMarks = __converter.ChangeType<bool>(__def);
                    }
                }
                else this.ShowMinorTickMarks = false;
            }           
            {
                // Example: a stored boxed 7 is cast to 7, a stored non-int goes through
                // ChangeType<int>, and an absent key with no reported default gives 5.
                var __value = __store.GetPropertyObject("MinorTickMarkDivisions");
                if (__value != null)
                {
                    if (__value is int)
                    {
                        var value = (int)__value;
                        this.MinorTickMarkDivisions = value;
                    }
                    else
                    {
                        this.MinorTickMarkDivisions = __converter.ChangeType<int>(__value);
                    }
                }
                else if (this is IPropertyDefault __apply && __apply.HasDefaultValue("MinorTickMarkDivisions"))
                {
                    var __def = __apply.GetDefaultValue("MinorTickMarkDivisions");
                    if (__def is int)
                    {
                        var value = (int)__def;
                        this.MinorTickMarkDivisions = value;
                    }
                    else if (__def != null)
                    {
                        this.MinorTickMarkDivisions = __converter.ChangeType<int>(__def);
                    }
                }
                else this.MinorTickMarkDivisions = 5;
            }           
            {
                // Same three tiers for ShowMajorGridLines, with fallback true.
                var __value = __store.GetPropertyObject("ShowMajorGridLines");
                if (__value != null)
                {
                    if (__value is bool)
                    {
                        var value = (bool)__value;
                        this.ShowMajorGridLines = value;
                    }
                    else
                    {
                        this.ShowMajorGridLines = __converter.ChangeType<bool>(__value);
                    }
                }
                else if (this is IPropertyDefault __apply && __apply.HasDefaultValue("ShowMajorGridLines"))
                {
                    var __def = __apply.GetDefaultValue("ShowMajorGridLines");
                    if (__def is bool)
                    {
                        var value = (bool)__def;
                        this.ShowMajorGridLines = value;
                    }
                    else if (__def != null)
                    {
                        this.ShowMajorGridLines = __converter.ChangeType<bool>(__def);
                    }
                }
                else this.ShowMajorGridLines = true;
            }           
            {
                // Same three tiers for ShowMinorGridLines, with fallback false.
                var __value = __store.GetPropertyObject("ShowMinorGridLines");
                if (__value != null)
                {
                    if (__value is bool)
                    {
                        var value = (bool)__value;
                        this.ShowMinorGridLines = value;
                    }
                    else
                    {
                        this.ShowMinorGridLines = __converter.ChangeType<bool>(__value);
                    }
                }
                else if (this is IPropertyDefault __apply && __apply.HasDefaultValue("ShowMinorGridLines"))
                {
                    var __def = __apply.GetDefaultValue("ShowMinorGridLines");
                    if (__def is bool)
                    {
                        var value = (bool)__def;
                        this.ShowMinorGridLines = value;
                    }
                    else if (__def != null)
                    {
                        this.ShowMinorGridLines = __converter.ChangeType<bool>(__def);
                    }
                }
                else this.ShowMinorGridLines = false;
            }           
            {
                // Same three tiers for AxisLocation, with fallback Footer; this is the last plain
                // value loaded before the nested groups.
                var __value = __store.GetPropertyObject("AxisLocation");
                if (__value != null)
                {
                    if (__value is Enums.AxisLocation)
                    {
                        var value = (Enums.AxisLocation)__value;
                        this.AxisLocation = value;
                    }
                    else
                    {
                        this.AxisLocation = __converter.ChangeType<Enums.AxisLocation>(__value);
                    }
                }
                else if (this is IPropertyDefault __apply && __apply.HasDefaultValue("AxisLocation"))
                {
                    var __def = __apply.GetDefaultValue("AxisLocation");
                    if (__def is Enums.AxisLocation)
                    {
                        var value = (Enums.AxisLocation)__def;
                        this.AxisLocation = value;
                    }
                    else if (__def != null)
                    {
                        this.AxisLocation = __converter.ChangeType<Enums.AxisLocation>(__def);
                    }
                }
                else this.AxisLocation = Enums.AxisLocation.Footer;
            }           
            {
                // Nested groups are loaded after the plain values. The nested store is taken with
                // an as-cast, so a missing key and an object of another type both yield null,
                // which is replaced by the empty tree. The existing nested instance is then filled
                // in place through an AnalysisChannelProperties wrapper named after the group.
                var __store2 = __store.GetPropertyObject("Font") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                var nestedValue = this.Font;
                // A null nested instance is skipped without error here, whereas ApplyTo throws for
                // it.
                if (nestedValue != null)
                    ((ManuscriptPropertiesBase)new AnalysisChannelProperties("Font", __store2 ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty)).LoadRecord(nestedValue, __converter, __factory);
            }
            {
                // Same as Font. When nothing usable is stored under MajorGridLines, the group is
                // loaded from the empty tree.
                var __store2 = __store.GetPropertyObject("MajorGridLines") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                var nestedValue = this.MajorGridLines;
                if (nestedValue != null)
                    ((ManuscriptPropertiesBase)new AnalysisChannelProperties("MajorGridLines", __store2 ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty)).LoadRecord(nestedValue, __converter, __factory);
            }
            {
                // Same as Font, for MinorGridLines; its store is read under its own key, separate
                // from MajorGridLines.
                var __store2 = __store.GetPropertyObject("MinorGridLines") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                var nestedValue = this.MinorGridLines;
                if (nestedValue != null)
                    ((ManuscriptPropertiesBase)new AnalysisChannelProperties("MinorGridLines", __store2 ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty)).LoadRecord(nestedValue, __converter, __factory);
            }
            {
                // Source names are loaded last among the properties. A string is used as is, any
                // other non-null object is converted to string, and an absent key sets the source
                // to null. Every branch assigns, so loading always replaces any earlier binding on
                // this instance.
                var __value = __store.GetPropertyObject("TickMarkColorSource");
                if (__value != null)
                {
                    var value = __value as string;
                    if (value != null)
                    {
                        this.TickMarkColorSource = value;
                    }
                    else
                    {
                        this.TickMarkColorSource = __converter.ChangeType<string>(__value);
                    }
                }
                else this.TickMarkColorSource = null;
            }           
            {
                // Same rule for TickModeSource.
                var __value = __store.GetPropertyObject("TickModeSource");
                if (__value != null)
                {
                    var value = __value as string;
                    if (value != null)
                    {
                        this.TickModeSource = value;
                    }
                    else
                    {
                        this.TickModeSource = __converter.ChangeType<string>(__value);
                    }
                }
                else this.TickModeSource = null;
            }           
            {
                var __value = __store.GetPropertyObject("ShowMinorTickMarksSource");
                if (__value != null)
                {
                    var value = __value as string;
                    if (value != null)
                    {
                        this.ShowMinorTickMarksSource = value;
                    }
                    else
                    {
                        this.ShowMinorTickMarksSource = __converter.ChangeType<string>(__value);
                    }
                }
                else this.ShowMinorTickMarksSource = null;
            }           
            {
                // Same rule for MinorTickMarkDivisionsSource; a non-string stored object goes
                // through ChangeType<string>.
                var __value = __store.GetPropertyObject("MinorTickMarkDivisionsSource");
                if (__value != null)
                {
                    var value = __value as string;
                    if (value != null)
                    {
                        this.MinorTickMarkDivisionsSource = value;
                    }
                    else
                    {
                        this.MinorTickMarkDivisionsSource = __converter.ChangeType<string>(__value);
                    }
                }
                else this.MinorTickMarkDivisionsSource = null;
            }           
            {
                var __value = __store.GetPropertyObject("ShowMajorGridLinesSource");
                if (__value != null)
                {
                    var value = __value as string;
                    if (value != null)
                    {
                        this.ShowMajorGridLinesSource = value;
                    }
                    else
                    {
                        this.ShowMajorGridLinesSource = __converter.ChangeType<string>(__value);
                    }
                }
                else this.ShowMajorGridLinesSource = null;
            }           
            {
                var __value = __store.GetPropertyObject("ShowMinorGridLinesSource");
                if (__value != null)
                {
                    var value = __value as string;
                    if (value != null)
                    {
                        this.ShowMinorGridLinesSource = value;
                    }
                    else
                    {
                        this.ShowMinorGridLinesSource = __converter.ChangeType<string>(__value);
                    }
                }
                else this.ShowMinorGridLinesSource = null;
            }           
            {
                // After this last source, DoneSettingPropertiesFromSet is called only if the
                // instance implements IManuscriptPropertiesState, which this class does not
                // declare itself. It then runs once, after every value, group and source above is
                // set.
                var __value = __store.GetPropertyObject("AxisLocationSource");
                if (__value != null)
                {
                    var value = __value as string;
                    if (value != null)
                    {
                        this.AxisLocationSource = value;
                    }
                    else
                    {
                        this.AxisLocationSource = __converter.ChangeType<string>(__value);
                    }
                }
                else this.AxisLocationSource = null;
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
        /// <summary>
        /// <para>The name of the variable source. If this value is set, and this value is a valid variable name, then
        /// the value of the variable is used instead of the <see cref="TickMarkColor"/> value.</para>
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(TickMarkColor) })]
        public string TickMarkColorSource
        {
            get
            {
                return this.m_tickMarkColorSource;
            }

            set
            {
                // Storing a name here does not change TickMarkColor on the instance. The name is
                // resolved only when ApplyVariablesGenerated runs on a property store.
                this.SetProperty(ref this.m_tickMarkColorSource, value);
            }
        }

        /// <summary>
        /// <para>The name of the variable source. If this value is set, and this value is a valid variable name, then
        /// the value of the variable is used instead of the <see cref="TickMode"/> value.</para>
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(TickMode) })]
        public string TickModeSource
        {
            get
            {
                return this.m_tickModeSource;
            }

            set
            {
                // Resolved, like the other sources, only by ApplyVariablesGenerated; the setter
                // just records the name.
                this.SetProperty(ref this.m_tickModeSource, value);
            }
        }

        /// <summary>
        /// <para>The name of the variable source. If this value is set, and this value is a valid variable name, then
        /// the value of the variable is used instead of the <see cref="ShowMinorTickMarks"/> value.</para>
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(ShowMinorTickMarks) })]
        public string ShowMinorTickMarksSource
        {
            get
            {
                return this.m_showMinorTickMarksSource;
            }

            set
            {
                this.SetProperty(ref this.m_showMinorTickMarksSource, value);
            }
        }

        /// <summary>
        /// <para>The name of the variable source. If this value is set, and this value is a valid variable name, then
        /// the value of the variable is used instead of the <see cref="MinorTickMarkDivisions"/> value.</para>
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(MinorTickMarkDivisions) })]
        public string MinorTickMarkDivisionsSource
        {
            get
            {
                return this.m_minorTickMarkDivisionsSource;
            }

            set
            {
                // The attribute lists MinorTickMarkDivisions as the only variable target, matching
                // the key ApplyVariablesGenerated writes for this source.
                this.SetProperty(ref this.m_minorTickMarkDivisionsSource, value);
            }
        }

        /// <summary>
        /// <para>The name of the variable source. If this value is set, and this value is a valid variable name, then
        /// the value of the variable is used instead of the <see cref="ShowMajorGridLines"/> value.</para>
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(ShowMajorGridLines) })]
        public string ShowMajorGridLinesSource
        {
            get
            {
                return this.m_showMajorGridLinesSource;
            }

            set
            {
                // ApplyVariablesGenerated writes the resolved value of this source under the
                // literal key ShowMajorGridLines, matching the attribute's target.
                this.SetProperty(ref this.m_showMajorGridLinesSource, value);
            }
        }

        /// <summary>
        /// <para>The name of the variable source. If this value is set, and this value is a valid variable name, then
        /// the value of the variable is used instead of the <see cref="ShowMinorGridLines"/> value.</para>
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(ShowMinorGridLines) })]
        public string ShowMinorGridLinesSource
        {
            get
            {
                return this.m_showMinorGridLinesSource;
            }

            set
            {
                this.SetProperty(ref this.m_showMinorGridLinesSource, value);
            }
        }

        /// <summary>
        /// <para>The name of the variable source. If this value is set, and this value is a valid variable name, then
        /// the value of the variable is used instead of the <see cref="AxisLocation"/> value.</para>
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(AxisLocation) })]
        public string AxisLocationSource
        {
            get
            {
                return this.m_axisLocationSource;
            }

            set
            {
                // The attribute names AxisLocation as the target. ApplyVariablesGenerated writes
                // the resolved value under that same literal key, so the two must change together.
                this.SetProperty(ref this.m_axisLocationSource, value);
            }
        }

    }
}
