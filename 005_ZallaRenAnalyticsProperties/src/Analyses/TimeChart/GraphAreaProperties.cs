/*
 * Holds the graph-area settings of a time chart element as change-notifying properties, and pairs
 * nine of them with a string source that can bind the value to a variable. A callback registered
 * once in the static constructor resolves those sources against a variable dictionary and writes
 * the results into a property store. The store has to be resolved before it is loaded, or the
 * variable values are not seen. LoadRecordFromStoreGenerated then reads the store into the
 * properties, falling back to IPropertyDefault defaults and then to built-in literals, and folds
 * the flat background color into the gradient. ApplyTo copies values, sources and a newly filled
 * background gradient onto another instance, subject to an optional per-property filter.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Extensions;
using System;
using System.Windows.Media;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    /// <summary>
    /// Contains properties related to the graph area of a time chart element
    /// </summary>
    [ManuscriptGenerator]
    #pragma warning disable CS3001 // Disable CLS-compliance check as we use the CLSCompliant attribute to disable the CLS-inspection locally
    [CLSCompliant(false)]
    #pragma warning restore
    public class GraphAreaProperties: PropertyChangedBase, IGeneratedApplyProperties<GraphAreaProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// Backing field of SyncScaleMode, starting at the enum's default value. A load with no
        /// stored value and no IPropertyDefault default also sets that default value.
        /// </summary>
        private SyncScaleMode m_syncScaleMode;
        /// <summary>
        /// Its backing field m_mainScaleToTheRight is declared further down with the initial value
        /// true, which matches the attribute default and the load fallback.
        /// </summary>
        [ManuscriptProperty(@"Show main scale to the right", Default = true)]
        public bool MainScaleToTheRight
        {
            get => m_mainScaleToTheRight;
            // UpdateProperty backs all ten value properties, BackgroundColor included. The nine
            // Source strings use SetProperty instead.
            set => UpdateProperty(ref m_mainScaleToTheRight, value);
        }

        /// <summary>
        /// Bound through SyncScaleModeSource. The registered callback converts a resolved variable
        /// to the SyncScaleMode enum before storing it.
        /// </summary>
        [ManuscriptProperty(@"Synchronize scale mode", Default = SyncScaleMode.None)]
        public SyncScaleMode SyncScaleMode
        {
            get => m_syncScaleMode;
            set => UpdateProperty(ref m_syncScaleMode, value);
        }

        /// <summary>
        /// The initial gradient is built from ARGB (12,0,0,0), which is black at alpha 12 of 255.
        /// It is the same color written as #0C000000 in the attributes and load fallbacks, since
        /// 0x0C is 12.
        /// </summary>
        private Analyses.GradientColor m_background = new Analyses.GradientColor(Color.FromArgb(12,0,0,0));
        /// <summary>
        /// Handled as a nested record: the store keeps it as an ImmutableSearchTree under
        /// "Background". Its StartColor is mirrored into the flat BackgroundColor entry, which
        /// GradientColor.ApplyLegacy folds back in during load.
        /// </summary>
        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "#0C000000")]
        [ManuscriptPropertyMirror("StartColor", "BackgroundColor", TransferBack = "ApplyLegacy")]
        public Analyses.GradientColor Background
        {
            get => m_background;
            set => UpdateProperty(ref m_background, value);
        }

        /// <summary>
        /// Flat color kept beside Background, with the same initial ARGB (12,0,0,0). It has no
        /// variable source of its own; only the Background variable callback writes its store
        /// entry.
        /// </summary>
        private Color m_backgroundColor = Color.FromArgb(12,0,0,0);
        /// <summary>
        /// Marked read-only for the manuscript and left out of System.Text.Json serialization by
        /// JsonIgnore. The load still reads its store entry twice: once for this property and once
        /// for the Background legacy merge.
        /// </summary>
        [ManuscriptProperty(@"Graph area background color", Default = "#0C000000", ReadOnly = true)]
        [System.Text.Json.Serialization.JsonIgnore]
        public Color BackgroundColor
        {
            get => m_backgroundColor;
            set => UpdateProperty(ref m_backgroundColor, value);
        }

        /// <summary>
        /// Starts as the WPF LightBlue color. The load fallback reaches the same color by
        /// converting the string "LightBlue".
        /// </summary>
        private Color m_borderColor = Colors.LightBlue;
        [ManuscriptProperty(@"Graph area border color", Default = "LightBlue")]
        public Color BorderColor
        {
            get => m_borderColor;
            set => UpdateProperty(ref m_borderColor, value);
        }

        /// <summary>
        /// Starts at 1, and a load with no stored or default value sets 1.0. No range check is made
        /// here, so any double the converter yields is accepted, zero and negative values included.
        /// </summary>
        private double m_borderWidth = 1;
        [ManuscriptProperty(@"Graph area border width", Default = 1d)]
        public double BorderWidth
        {
            get => m_borderWidth;
            set => UpdateProperty(ref m_borderWidth, value);
        }

        /// <summary>
        /// Backing field of MainScaleToTheRight, declared here rather than beside that property,
        /// with the initial value true.
        /// </summary>
        private bool m_mainScaleToTheRight = true;
        /// <summary>
        /// Backing field of BorderRounding with the initial value true, which matches its attribute
        /// default and load fallback.
        /// </summary>
        private bool m_borderRounding = true;
        [ManuscriptProperty(@"Rounded corners on graph area border", Default = true)]
        public bool BorderRounding
        {
            get => m_borderRounding;
            set => UpdateProperty(ref m_borderRounding, value);
        }

        /// <summary>
        /// Starts at the enum's default value, while the attribute default and the load fallback
        /// name GraphAreaBorderSide.All. A fresh instance keeps the enum default until something
        /// loads or sets it.
        /// </summary>
        private GraphAreaBorderSide m_borderSides;
        [ManuscriptProperty(@"Graph area border sides", Default = GraphAreaBorderSide.All)]
        public GraphAreaBorderSide BorderSides
        {
            get => m_borderSides;
            set => UpdateProperty(ref m_borderSides, value);
        }

        /// <summary>
        /// Starts false, matching the attribute default and the load fallback.
        /// </summary>
        private bool m_disablePixelMargin;
        [ManuscriptProperty(@"Disable graph margin", Default = false)]
        public bool DisablePixelMargin
        {
            get => m_disablePixelMargin;
            set => UpdateProperty(ref m_disablePixelMargin, value);
        }

        /// <summary>
        /// Starts false, matching the attribute default and the load fallback.
        /// </summary>
        private bool m_uniformPaneSize;
        [ManuscriptProperty(@"Uniform pane size", Default = false)]
        public bool UniformPaneSize
        {
            get => m_uniformPaneSize;
            set => UpdateProperty(ref m_uniformPaneSize, value);
        }

        /// <summary>
        /// Runs once for the type before its first use and registers the variable-resolution
        /// callback for GraphAreaProperties with ManuscriptUtilities.
        /// </summary>
        static GraphAreaProperties()
        {
            // The callback repeats one pattern per bindable property. It reads the "<Name>Source"
            // string and acts only if it starts with Variable\. If the dictionary lacks that key,
            // it clears the source entry; otherwise it stores the variable's value, converted to
            // the property type when needed, under the property's own name. A variable whose value
            // reads as null leaves the stored property as it was.
            ManuscriptUtilities.RegisterApplyVariables<GraphAreaProperties>((__store, __variables, __converter) =>
            {
                var __sourceMainScaleToTheRight = __store.GetProperty<string>("MainScaleToTheRightSource", null);
                // The prefix test is ordinal and so case-sensitive. A null source, or one without
                // the prefix, is left untouched and nothing is resolved.
                if ((__sourceMainScaleToTheRight != null) && __sourceMainScaleToTheRight.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__sourceMainScaleToTheRight, out var __variable))
                    {
                        // Unknown variable: the dangling source entry is set to null, so the
                        // stored MainScaleToTheRight keeps its value and later passes over the
                        // same store skip this property.
                        __store.StoreProperty("MainScaleToTheRightSource", null);
                    }
                    else
                    {
                        // ValueFromField is asked for a bool, but its result is not assumed to be
                        // one, which is why the type check below follows.
                        var __property = __variable.ValueFromField(typeof(System.Boolean));
                        if (__property != null)
                        {
                            // A value already boxed as bool is stored as is. Anything else, such
                            // as a string "False", first goes through the converter's ChangeType
                            // to bool, so the store holds the property type.
                            if (!(__property is System.Boolean))
                                __property = __converter.ChangeType(typeof(System.Boolean), __property);
                            __store.StoreProperty("MainScaleToTheRight", __property);
                        }
                    }
                }
                // The same pattern for SyncScaleMode, with the variable's value converted to the
                // SyncScaleMode enum.
                var __sourceSyncScaleMode = __store.GetProperty<string>("SyncScaleModeSource", null);
                if ((__sourceSyncScaleMode != null) && __sourceSyncScaleMode.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__sourceSyncScaleMode, out var __variable))
                    {
                        __store.StoreProperty("SyncScaleModeSource", null);
                    }
                    else
                    {
                        var __property = __variable.ValueFromField( typeof(ZallaRen.Common.Enums.SyncScaleMode));
                        if (__property != null)
                        {
                            if (!(__property is ZallaRen.Common.Enums.SyncScaleMode))
                                __property = __converter.ChangeType(typeof(ZallaRen.Common.Enums.SyncScaleMode), __property);
                            __store.StoreProperty("SyncScaleMode", __property);
                        }
                    }
                }

                // Background differs from the flat properties. The resolved value is a
                // GradientColor stored as a nested record, and its StartColor is also written to
                // the flat BackgroundColor entry.
                var __sourceBackground = __store.GetProperty<string>("BackgroundSource", null);
                if ((__sourceBackground != null) && __sourceBackground.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__sourceBackground, out var __variable))
                    {
                        __store.StoreProperty("BackgroundSource", null);
                    }
                    else
                    {
                        var __property = (__variable.ValueFromField(typeof(Analyses.GradientColor)));
                        if (__property != null)
                        {
                            // A value that is not yet a GradientColor is converted first, because
                            // the cast on the next lines requires that type.
                            if (!(__property is Analyses.GradientColor))
                                __property = __converter.ChangeType(typeof(Analyses.GradientColor), __property);
                            object __mirrorSource2; object __convert2;
                            // StartColor of the resolved gradient is the candidate value for the
                            // flat BackgroundColor entry.
                            __mirrorSource2 = ((Analyses.GradientColor)__property).StartColor;
                            if (__mirrorSource2 != null)
                            {
                                // The default #0C000000 is converted to StartColor's runtime type
                                // when the types differ and TryChangeType succeeds. If conversion
                                // fails the string remains, and the Equals below cannot match.
                                __convert2 = "#0C000000";
                                if (__convert2 != null)
                                {
                                    if ((__mirrorSource2.GetType() != __convert2.GetType()) && __converter.TryChangeType(__mirrorSource2.GetType(), __convert2, out var __converted))
                                        __convert2 = __converted;
                                    // A StartColor equal to the default is stored as null, so the
                                    // load then takes BackgroundColor from its defaults. For
                                    // example, a gradient starting at ARGB (12,0,0,0) writes null,
                                    // while one starting at opaque red writes that red.
                                    if (__mirrorSource2.Equals(__convert2))
                                        __mirrorSource2 = null;
                                }
                            }
                            // Written even when null, so it replaces any BackgroundColor entry
                            // already in the store.
                            __store.StoreProperty("BackgroundColor", __mirrorSource2);
                            // The gradient's own fields go into a nested store for "Background".
                            // That store's ImmutableSearchTree is then put back under
                            // "Background", the form LoadRecordFromStoreGenerated looks for.
                            var __store2 = __store.GetOrCreateNestedProperty("Background");
                            __store2.StoreRecord(__property, __converter);
                            __store.StoreProperty("Background", (object)(ZallaRen.Common.Collections.ImmutableSearchTree<string, object>) __store2.ManuscriptPropertyStore);
                        }
                    }
                }
                // The same pattern for BorderColor, converting a non-Color value to
                // System.Windows.Media.Color.
                var __sourceBorderColor = __store.GetProperty<string>("BorderColorSource", null);
                if ((__sourceBorderColor != null) && __sourceBorderColor.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__sourceBorderColor, out var __variable))
                    {
                        __store.StoreProperty("BorderColorSource", null);
                    }
                    else
                    {
                        var __property = __variable.ValueFromField(typeof(System.Windows.Media.Color));
                        if (__property != null)
                        {
                            if (!(__property is System.Windows.Media.Color))
                                __property = __converter.ChangeType(typeof(System.Windows.Media.Color), __property);
                            __store.StoreProperty("BorderColor", __property);
                        }
                    }
                }
                // The same pattern for BorderWidth. For example, a variable yielding a boxed int 2
                // is not a double, so it goes through ChangeType to double before it is stored.
                var __sourceBorderWidth = __store.GetProperty<string>("BorderWidthSource", null);
                if ((__sourceBorderWidth != null) && __sourceBorderWidth.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__sourceBorderWidth, out var __variable))
                    {
                        __store.StoreProperty("BorderWidthSource", null);
                    }
                    else
                    {
                        var __property = __variable.ValueFromField(typeof(System.Double));
                        if (__property != null)
                        {
                            if (!(__property is System.Double))
                                __property = __converter.ChangeType(typeof(System.Double), __property);
                            __store.StoreProperty("BorderWidth", __property);
                        }
                    }
                }
                // The same pattern for BorderRounding, converting to bool.
                var __sourceBorderRounding = __store.GetProperty<string>("BorderRoundingSource", null);
                if ((__sourceBorderRounding != null) && __sourceBorderRounding.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__sourceBorderRounding, out var __variable))
                    {
                        __store.StoreProperty("BorderRoundingSource", null);
                    }
                    else
                    {
                        var __property = __variable.ValueFromField(typeof(System.Boolean));
                        if (__property != null)
                        {
                            if (!(__property is System.Boolean))
                                __property = __converter.ChangeType(typeof(System.Boolean), __property);
                            __store.StoreProperty("BorderRounding", __property);
                        }
                    }
                }
                // The same pattern for BorderSides, converting to the GraphAreaBorderSide enum.
                var __sourceBorderSides = __store.GetProperty<string>("BorderSidesSource", null);
                if ((__sourceBorderSides != null) && __sourceBorderSides.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__sourceBorderSides, out var __variable))
                    {
                        __store.StoreProperty("BorderSidesSource", null);
                    }
                    else
                    {
                        var __property = __variable.ValueFromField(typeof(Analyses.TimeChart.GraphAreaBorderSide));
                        if (__property != null)
                        {
                            if (!(__property is Analyses.TimeChart.GraphAreaBorderSide))
                                __property = __converter.ChangeType(typeof(Analyses.TimeChart.GraphAreaBorderSide), __property);
                            __store.StoreProperty("BorderSides", __property);
                        }
                    }
                }
                // The same pattern for DisablePixelMargin, converting to bool.
                var __sourceDisablePixelMargin = __store.GetProperty<string>("DisablePixelMarginSource", null);
                if ((__sourceDisablePixelMargin != null) && __sourceDisablePixelMargin.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__sourceDisablePixelMargin, out var __variable))
                    {
                        __store.StoreProperty("DisablePixelMarginSource", null);
                    }
                    else
                    {
                        var __property = __variable.ValueFromField( typeof(System.Boolean));
                        if (__property != null)
                        {
                            if (!(__property is System.Boolean))
                                __property = __converter.ChangeType(typeof(System.Boolean), __property);
                            __store.StoreProperty("DisablePixelMargin", __property);
                        }
                    }
                }
                // The same pattern for UniformPaneSize, the last bindable property handled by the
                // callback.
                var __sourceUniformPaneSize = __store.GetProperty<string>("UniformPaneSizeSource", null);
                if ((__sourceUniformPaneSize != null) && __sourceUniformPaneSize.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__sourceUniformPaneSize, out var __variable))
                    {
                        __store.StoreProperty("UniformPaneSizeSource", null);
                    }
                    else
                    {
                        var __property = __variable.ValueFromField(typeof(System.Boolean));
                        if (__property != null)
                        {
                            if (!(__property is System.Boolean))
                                __property = __converter.ChangeType(typeof(System.Boolean), __property);
                            __store.StoreProperty("UniformPaneSize", __property);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Non-generic entry point that casts target. An object of another type makes the cast
        /// throw InvalidCastException. A null target passes the cast and reaches the null check in
        /// ApplyTo.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter) => ApplyTo((GraphAreaProperties) target, recordFactory, filter);

        /// <summary>
        /// Copies this instance's settings onto target. The filter is called with this instance and
        /// a property name, and returning false skips that property. A null filter copies
        /// everything. Values come first, then source strings, and Background comes last.
        /// </summary>
        public virtual void ApplyTo(GraphAreaProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // A null target is rejected before anything is copied.
            if (target == null) throw new ArgumentNullException(nameof(target));
                if (filter == null || filter(this, "MainScaleToTheRight"))
                    target.MainScaleToTheRight = MainScaleToTheRight;
                if (filter == null || filter(this, "SyncScaleMode"))
                    target.SyncScaleMode = SyncScaleMode;
                // BackgroundColor and Background pass the filter separately, so a filter can copy
                // the flat color without the gradient, or the other way round.
                if (filter == null || filter(this, "BackgroundColor"))
                    target.BackgroundColor = BackgroundColor;
                if (filter == null || filter(this, "BorderColor"))
                    target.BorderColor = BorderColor;
                if (filter == null || filter(this, "BorderWidth"))
                    target.BorderWidth = BorderWidth;
                if (filter == null || filter(this, "BorderRounding"))
                    target.BorderRounding = BorderRounding;
                if (filter == null || filter(this, "BorderSides"))
                    target.BorderSides = BorderSides;
                if (filter == null || filter(this, "DisablePixelMargin"))
                    target.DisablePixelMargin = DisablePixelMargin;
                if (filter == null || filter(this, "UniformPaneSize"))
                    target.UniformPaneSize = UniformPaneSize;
                // Source strings are filtered under their own names. A filter that allows
                // "BorderColor" but not "BorderColorSource" therefore copies the value without its
                // variable binding.
                if (filter == null || filter(this, "MainScaleToTheRightSource"))
                    target.MainScaleToTheRightSource = MainScaleToTheRightSource;
                if (filter == null || filter(this, "SyncScaleModeSource"))
                    target.SyncScaleModeSource = SyncScaleModeSource;
                if (filter == null || filter(this, "BackgroundSource"))
                    target.BackgroundSource = BackgroundSource;
                if (filter == null || filter(this, "BorderColorSource"))
                    target.BorderColorSource = BorderColorSource;
                if (filter == null || filter(this, "BorderWidthSource"))
                    target.BorderWidthSource = BorderWidthSource;
                if (filter == null || filter(this, "BorderRoundingSource"))
                    target.BorderRoundingSource = BorderRoundingSource;
                if (filter == null || filter(this, "BorderSidesSource"))
                    target.BorderSidesSource = BorderSidesSource;
                if (filter == null || filter(this, "DisablePixelMarginSource"))
                    target.DisablePixelMarginSource = DisablePixelMarginSource;
                if (filter == null || filter(this, "UniformPaneSizeSource"))
                    target.UniformPaneSizeSource = UniformPaneSizeSource;
                // The gradient is not assigned directly. A GradientColor is obtained and filled
                // from the source, then assigned to target.
                if (filter == null || filter(this, "Background"))
                {
                    var __source = Background;
                    // A null Background on this instance throws ArgumentException. By then every
                    // other allowed property has already been copied, so target is left partly
                    // updated.
                    if (__source == null) throw new ArgumentException("Nested property 'Background' in source must not be null.");
                    var destination = target.Background;
                    #pragma warning disable IDE0074 // Use compound assignment
                    // The record factory may supply the GradientColor for the "Background" slot
                    // and is given the source. When it returns null, a new default GradientColor
                    // is used instead.
                    var created = (Analyses.GradientColor)recordFactory.Create(typeof(Analyses.GradientColor), "Background", __source) ?? new Analyses.GradientColor();
                    #pragma warning restore
                    if (created == null) throw new InvalidOperationException("Could not create nested value for Background");
                    // The same factory and filter are passed on to
                    // ManuscriptUtilities.ApplyProperties2, which copies the gradient's contents
                    // into the new instance.
                    ManuscriptUtilities.ApplyProperties2(__source, created, recordFactory, filter);
                    // Assigned only after filling, so target.Background is set once, to the
                    // populated gradient.
                    target.Background = created;
                }
        }
        /// <summary>
        /// Interface entry point that forwards to the overridable LoadRecordFromStoreGenerated.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
            => LoadRecordFromStoreGenerated(__store, __converter, __factory);

        /// <summary>
        /// Reads every property from the store in a fixed order. For a value property, a stored
        /// value is used directly if it already has the right type and converted if not. Without
        /// one, an IPropertyDefault default applies when this instance has it, and a null default
        /// leaves the property unchanged; otherwise a built-in literal applies. Source strings skip
        /// the default step. The method ends by calling DoneSettingPropertiesFromSet when the
        /// instance implements IManuscriptPropertiesState.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            {
                // Example: a stored true is assigned directly, and a stored string "false" goes
                // through ChangeType<bool>. With no entry and no default, the value becomes true.
                var __value = __store.GetPropertyObject("MainScaleToTheRight");
                if (__value != null)
                {
                    if (__value is System.Boolean __valueC)
                        MainScaleToTheRight = __valueC;
                    else
                        MainScaleToTheRight = __converter.ChangeType<System.Boolean>(__value);
                }
                else if (this is IPropertyDefault __default && __default.HasDefaultValue("MainScaleToTheRight"))
                {
                    var __defaultValue = __default.GetDefaultValue("MainScaleToTheRight");
                    if (__defaultValue is System.Boolean __defaultValueC)
                        MainScaleToTheRight = __defaultValueC;
                    else if (__defaultValue != null)
                        MainScaleToTheRight = __converter.ChangeType<System.Boolean>(__defaultValue);
                }
                else
                    MainScaleToTheRight = true;
                // With no entry and no default, SyncScaleMode falls back to the enum's default
                // value rather than a named member.
                var __valueB = __store.GetPropertyObject("SyncScaleMode");
                if (__valueB != null)
                {
                    if (__valueB is ZallaRen.Common.Enums.SyncScaleMode __valueBC)
                        SyncScaleMode = __valueBC;
                    else
                        SyncScaleMode = __converter.ChangeType<ZallaRen.Common.Enums.SyncScaleMode>(__valueB);
                }
                else if (this is IPropertyDefault __defaultB && __defaultB.HasDefaultValue("SyncScaleMode"))
                {
                    var __defaultBValue = __defaultB.GetDefaultValue("SyncScaleMode");
                    if (__defaultBValue is ZallaRen.Common.Enums.SyncScaleMode __defaultValueC)
                        SyncScaleMode = __defaultValueC;
                    else if (__defaultBValue != null)
                        SyncScaleMode = __converter.ChangeType<ZallaRen.Common.Enums.SyncScaleMode>(__defaultBValue);
                }
                else
                    SyncScaleMode = default;
                // BackgroundColor is loaded here on its own. Its store entry is read again below,
                // with the same precedence, for the Background legacy merge.
                var __value2 = __store.GetPropertyObject("BackgroundColor");
                if (__value2 != null)
                {
                    if (__value2 is System.Windows.Media.Color __value2C)
                        BackgroundColor = __value2C;
                    else
                        BackgroundColor = __converter.ChangeType<System.Windows.Media.Color>(__value2);
                }
                else if (this is IPropertyDefault __default2 && __default2.HasDefaultValue("BackgroundColor"))
                {
                    var __defaultValue = __default2.GetDefaultValue("BackgroundColor");
                    if (__defaultValue is System.Windows.Media.Color __defaultValueC)
                        BackgroundColor = __defaultValueC;
                    else if (__defaultValue != null)
                        BackgroundColor = __converter.ChangeType<System.Windows.Media.Color>(__defaultValue);
                }
                else
                    BackgroundColor = __converter.ChangeType<System.Windows.Media.Color>("#0C000000");
                // The BorderColor fallback converts the string "LightBlue" rather than using
                // Colors.LightBlue directly.
                var __value3 = __store.GetPropertyObject("BorderColor");
                if (__value3 != null)
                {
                    if (__value3 is System.Windows.Media.Color __value3C)
                        BorderColor = __value3C;
                    else
                        BorderColor = __converter.ChangeType<System.Windows.Media.Color>(__value3);
                }
                else if (this is IPropertyDefault __default3 && __default3.HasDefaultValue("BorderColor"))
                {
                    var __defaultValue = __default3.GetDefaultValue("BorderColor");
                    if (__defaultValue is System.Windows.Media.Color __defaultValueC)
                        BorderColor = __defaultValueC;
                    else if (__defaultValue != null)
                        BorderColor = __converter.ChangeType<System.Windows.Media.Color>(__defaultValue);
                }
                else
                    BorderColor = __converter.ChangeType<System.Windows.Media.Color>("LightBlue");
                // Example: a stored boxed int 2 is not a double, so ChangeType<double> turns it
                // into 2.0. With no entry and no default, the value becomes 1.0.
                var __value4 = __store.GetPropertyObject("BorderWidth");
                if (__value4 != null)
                {
                    if (__value4 is System.Double __value4C)
                        BorderWidth = __value4C;
                    else
                        BorderWidth = __converter.ChangeType<System.Double>(__value4);
                }
                else if (this is IPropertyDefault __default4 && __default4.HasDefaultValue("BorderWidth"))
                {
                    var __defaultValue = __default4.GetDefaultValue("BorderWidth");
                    if (__defaultValue is System.Double __defaultValueC)
                        BorderWidth = __defaultValueC;
                    else if (__defaultValue != null)
                        BorderWidth = __converter.ChangeType<System.Double>(__defaultValue);
                }
                else
                    BorderWidth = 1.0;
                // With no entry and no default, BorderRounding falls back to true.
                var __value5 = __store.GetPropertyObject("BorderRounding");
                if (__value5 != null)
                {
                    if (__value5 is System.Boolean __value5C)
                        BorderRounding = __value5C;
                    else
                        BorderRounding = __converter.ChangeType<System.Boolean>(__value5);
                }
                else if (this is IPropertyDefault __default5 && __default5.HasDefaultValue("BorderRounding"))
                {
                    var __defaultValue = __default5.GetDefaultValue("BorderRounding");
                    if (__defaultValue is System.Boolean __defaultValueC)
                        BorderRounding = __defaultValueC;
                    else if (__defaultValue != null)
                        BorderRounding = __converter.ChangeType<System.Boolean>(__defaultValue);
                }
                else
                    BorderRounding = true;
                // With no entry and no default, BorderSides falls back to GraphAreaBorderSide.All.
                var __value6 = __store.GetPropertyObject("BorderSides");
                if (__value6 != null)
                {
                    if (__value6 is Analyses.TimeChart.GraphAreaBorderSide __value6C)
                        BorderSides = __value6C;
                    else
                        BorderSides = __converter.ChangeType<Analyses.TimeChart.GraphAreaBorderSide>(__value6);
                }
                else if (this is IPropertyDefault __default6 && __default6.HasDefaultValue("BorderSides"))
                {
                    var __defaultValue = __default6.GetDefaultValue("BorderSides");
                    if (__defaultValue is Analyses.TimeChart.GraphAreaBorderSide __defaultValueC)
                        BorderSides = __defaultValueC;
                    else if (__defaultValue != null)
                        BorderSides = __converter.ChangeType<Analyses.TimeChart.GraphAreaBorderSide>(__defaultValue);
                }
                else
                    BorderSides = Analyses.TimeChart.GraphAreaBorderSide.All;
                // With no entry and no default, DisablePixelMargin falls back to false.
                var __value7 = __store.GetPropertyObject("DisablePixelMargin");
                if (__value7 != null)
                {
                    if (__value7 is System.Boolean __value7C)
                        DisablePixelMargin = __value7C;
                    else
                        DisablePixelMargin = __converter.ChangeType<System.Boolean>(__value7);
                }
                else if (this is IPropertyDefault __default7 && __default7.HasDefaultValue("DisablePixelMargin"))
                {
                    var __defaultValue = __default7.GetDefaultValue("DisablePixelMargin");
                    if (__defaultValue is System.Boolean __defaultValueC)
                        DisablePixelMargin = __defaultValueC;
                    else if (__defaultValue != null)
                        DisablePixelMargin = __converter.ChangeType<System.Boolean>(__defaultValue);
                }
                else
                    DisablePixelMargin = false;
                // With no entry and no default, UniformPaneSize falls back to false.
                var __value8 = __store.GetPropertyObject("UniformPaneSize");
                if (__value8 != null)
                {
                    if (__value8 is System.Boolean __value8C)
                        UniformPaneSize = __value8C;
                    else
                        UniformPaneSize = __converter.ChangeType<System.Boolean>(__value8);
                }
                else if (this is IPropertyDefault __default8 && __default8.HasDefaultValue("UniformPaneSize"))
                {
                    var __defaultValue = __default8.GetDefaultValue("UniformPaneSize");
                    if (__defaultValue is System.Boolean __defaultValueC)
                        UniformPaneSize = __defaultValueC;
                    else if (__defaultValue != null)
                        UniformPaneSize = __converter.ChangeType<System.Boolean>(__defaultValue);
                }
                else
                    UniformPaneSize = false;
                // A nested Background entry must be an ImmutableSearchTree. Any other stored type
                // reads as null here and is handled like a missing entry.
                var __value9 = __store.GetPropertyObject("Background") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                Analyses.GradientColor __value9C = null;
                if (__value9 == null)
                {
                    // Without a nested entry, the gradient comes from the IPropertyDefault
                    // default, or else from converting the string "#0C000000" to a GradientColor.
                    // A default that is present but null leaves the gradient unset.
                    if (this is IPropertyDefault __defaultB && __defaultB.HasDefaultValue("Background"))
                    {
                        var __defaultValue = __defaultB.GetDefaultValue("Background");
                        if (__defaultValue is Analyses.GradientColor __defaultValueC)
                            __value9C = __defaultValueC;
                        else if (__defaultValue != null)
                            __value9C = __converter.ChangeType<Analyses.GradientColor>(__defaultValue);
                    }
                    else
                        __value9C = __converter.ChangeType<Analyses.GradientColor>("#0C000000");
                }
                else
                {
                    // With a nested entry, the tree is wrapped as channel properties named
                    // "Background" and the factory creates the GradientColor. LoadRecord then
                    // fills it from the tree, which is skipped when the factory returns null.
                    var __channel = new AnalysisChannelProperties("Background", __value9);
                    __value9C = (Analyses.GradientColor)__factory.Create(typeof(Analyses.GradientColor), "Background", __channel);
                    if (__value9C != null) __channel.LoadRecord(__value9C, __converter, __factory);
                }
                // Legacy merge: the flat color is folded into whatever gradient was produced,
                // whether it came from the store or from a default.
                if (__value9C != null)
                {
                    // The legacy color uses the same precedence as BackgroundColor: first the
                    // store entry, then the IPropertyDefault default, then #0C000000.
                    var __legacyValue0 = __store.GetPropertyObject("BackgroundColor");
                    if (__legacyValue0 == null)
                    {
                        if (this is IPropertyDefault __defaultLegacy0 && __defaultLegacy0.HasDefaultValue("BackgroundColor"))
                            __legacyValue0 = __defaultLegacy0.GetDefaultValue("BackgroundColor");
                        else
                            __legacyValue0 = "#0C000000";
                    }
                    // Only a null IPropertyDefault default skips the merge, because the literal
                    // fallback is never null.
                    if (__legacyValue0 != null)
                    {
                        System.Windows.Media.Color __legacyValue;
                        if (__legacyValue0 is System.Windows.Media.Color __legacyValue0C)
                            __legacyValue = __legacyValue0C;
                        else
                            __legacyValue = __converter.ChangeType<System.Windows.Media.Color>(__legacyValue0);
                        // ApplyLegacy takes the flat color and the gradient and returns the
                        // gradient that is kept. A store whose BackgroundColor was nulled by the
                        // variable callback reaches this step with a default color, never a
                        // missing one.
                        __value9C = Analyses.GradientColor.ApplyLegacy(__legacyValue, __value9C);
                    }
                }
                // Background is assigned only when a gradient was produced. Otherwise the current
                // instance stays, as in the null-factory case.
                if (__value9C != null) Background = __value9C;
                // Source strings are taken from the store, converted to string if needed. With no
                // entry they become null; no IPropertyDefault lookup is made.
                var __value10 = __store.GetPropertyObject("MainScaleToTheRightSource");
                if (__value10 != null)
                {
                    if (__value10 is string __value10C)
                        MainScaleToTheRightSource = __value10C;
                    else
                        MainScaleToTheRightSource = __converter.ChangeType<string>(__value10);
                }
                else
                    MainScaleToTheRightSource = default;
                var __value11 = __store.GetPropertyObject("SyncScaleModeSource");
                if (__value11 != null)
                {
                    if (__value11 is string __value11C)
                        SyncScaleModeSource = __value11C;
                    else
                        SyncScaleModeSource = __converter.ChangeType<string>(__value11);
                }
                else
                    SyncScaleModeSource = default;
                var __value12 = __store.GetPropertyObject("BorderColorSource");
                if (__value12 != null)
                {
                    if (__value12 is string __value12C)
                        BorderColorSource = __value12C;
                    else
                        BorderColorSource = __converter.ChangeType<string>(__value12);
                }
                else
                    BorderColorSource = default;
                var __value13 = __store.GetPropertyObject("BorderWidthSource");
                if (__value13 != null)
                {
                    if (__value13 is string __value13C)
                        BorderWidthSource = __value13C;
                    else
                        BorderWidthSource = __converter.ChangeType<string>(__value13);
                }
                else
                    BorderWidthSource = default;
                var __value14 = __store.GetPropertyObject("BorderRoundingSource");
                if (__value14 != null)
                {
                    if (__value14 is string __value14C)
                        BorderRoundingSource = __value14C;
                    else
                        BorderRoundingSource = __converter.ChangeType<string>(__value14);
                }
                else
                    BorderRoundingSource = default;
                var __value15 = __store.GetPropertyObject("BorderSidesSource");
                if (__value15 != null)
                {
                    if (__value15 is string __value15C)
                        BorderSidesSource = __value15C;
                    else
                        BorderSidesSource = __converter.ChangeType<string>(__value15);
                }
                else
                    BorderSidesSource = default;
                var __value16 = __store.GetPropertyObject("DisablePixelMarginSource");
                if (__value16 != null)
                {
                    if (__value16 is string __value16C)
                        DisablePixelMarginSource = __value16C;
                    else
                        DisablePixelMarginSource = __converter.ChangeType<string>(__value16);
                }
                else
                    DisablePixelMarginSource = default;
                var __value17 = __store.GetPropertyObject("UniformPaneSizeSource");
                if (__value17 != null)
                {
                    if (__value17 is string __value17C)
                        UniformPaneSizeSource = __value17C;
                    else
                        UniformPaneSizeSource = __converter.ChangeType<string>(__value17);
                }
                else
                    UniformPaneSizeSource = default;
                // BackgroundSource follows the same rule and is read last. Loading a source only
                // stores the string, since resolution happens in the static callback.
                var __value18 = __store.GetPropertyObject("BackgroundSource");
                if (__value18 != null)
                {
                    if (__value18 is string __value18C)
                        BackgroundSource = __value18C;
                    else
                        BackgroundSource = __converter.ChangeType<string>(__value18);
                }
                else
                    BackgroundSource = default;
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

        /// <summary>
        /// Binding string for MainScaleToTheRight. When it starts with Variable\ and names a known
        /// variable, the static callback overwrites the stored MainScaleToTheRight. VariableTargets
        /// in the attribute names the bound property.
        /// </summary>
        private string m_mainScaleToTheRightSource;
        [ManuscriptProperty(@"Variable source", VariableTargets = new string[] { "MainScaleToTheRight" }, IsSource = true)]
        public string MainScaleToTheRightSource
        {
            get => m_mainScaleToTheRightSource;
            // Source setters use SetProperty, unlike the value setters, which use UpdateProperty.
            set => SetProperty(ref m_mainScaleToTheRightSource, value);
        }
        /// <summary>
        /// Binding string for SyncScaleMode, resolved by the static callback when it starts with
        /// Variable\.
        /// </summary>
        private string m_syncScaleModeSource;
        [ManuscriptProperty(@"Variable source", VariableTargets = new string[] { "SyncScaleMode" }, IsSource = true)]
        public string SyncScaleModeSource
        {
            get => m_syncScaleModeSource;
            set => SetProperty(ref m_syncScaleModeSource, value);
        }
        /// <summary>
        /// Binding string for the whole Background gradient. Resolving it also rewrites the store's
        /// BackgroundColor entry, with the default color reduced to null.
        /// </summary>
        private string m_backgroundSource;
        [ManuscriptProperty(@"Variable source", VariableTargets = new string[] { "Background" }, IsSource = true)]
        public string BackgroundSource
        {
            get => m_backgroundSource;
            set => SetProperty(ref m_backgroundSource, value);
        }
        /// <summary>
        /// Binding string for BorderColor. An unknown variable name is cleared from the store by
        /// the callback.
        /// </summary>
        private string m_borderColorSource;
        [ManuscriptProperty(@"Variable source", VariableTargets = new string[] { "BorderColor" }, IsSource = true)]
        public string BorderColorSource
        {
            get => m_borderColorSource;
            set => SetProperty(ref m_borderColorSource, value);
        }
        /// <summary>
        /// Binding string for BorderWidth. A resolved value is converted to double.
        /// </summary>
        private string m_borderWidthSource;
        [ManuscriptProperty(@"Variable source", VariableTargets = new string[] { "BorderWidth" }, IsSource = true)]
        public string BorderWidthSource
        {
            get => m_borderWidthSource;
            set => SetProperty(ref m_borderWidthSource, value);
        }
        /// <summary>
        /// Binding string for BorderRounding. A resolved value is converted to bool.
        /// </summary>
        private string m_borderRoundingSource;
        [ManuscriptProperty(@"Variable source", VariableTargets = new string[] { "BorderRounding" }, IsSource = true)]
        public string BorderRoundingSource
        {
            get => m_borderRoundingSource;
            set => SetProperty(ref m_borderRoundingSource, value);
        }
        /// <summary>
        /// Binding string for BorderSides. A resolved value is converted to GraphAreaBorderSide.
        /// </summary>
        private string m_borderSidesSource;
        [ManuscriptProperty(@"Variable source", VariableTargets = new string[] { "BorderSides" }, IsSource = true)]
        public string BorderSidesSource
        {
            get => m_borderSidesSource;
            set => SetProperty(ref m_borderSidesSource, value);
        }
        /// <summary>
        /// Binding string for DisablePixelMargin. A resolved value is converted to bool.
        /// </summary>
        private string m_disablePixelMarginSource;
        [ManuscriptProperty(@"Variable source", VariableTargets = new string[] { "DisablePixelMargin" }, IsSource = true)]
        public string DisablePixelMarginSource
        {
            get => m_disablePixelMarginSource;
            set => SetProperty(ref m_disablePixelMarginSource, value);
        }
        /// <summary>
        /// Binding string for UniformPaneSize. A resolved value is converted to bool.
        /// </summary>
        private string m_uniformPaneSizeSource;
        [ManuscriptProperty(@"Variable source", VariableTargets = new string[] { "UniformPaneSize" }, IsSource = true)]
        public string UniformPaneSizeSource
        {
            get => m_uniformPaneSizeSource;
            set => SetProperty(ref m_uniformPaneSizeSource, value);
        }
    }
}
