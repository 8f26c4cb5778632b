/*
 * Moves the graph area settings in three ways. ApplyTo copies each setting from one instance onto
 * another, optionally filtered by property name, and reuses or creates the nested border and
 * alternating-row objects. ApplyVariablesGenerated, registered by the static constructor, rewrites
 * a raw property store, replacing values whose Source names a known document variable.
 * LoadRecordFromStoreGenerated fills this instance from such a store, falling back to
 * IPropertyDefault and then to built-in literals, and finally signals IManuscriptPropertiesState.
 * All three address properties by string keys that must match the property names.
 */
using System;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.Common.Extensions;
using ZallaRen.AnalyticsProperties;
using System.Collections.Generic;
using System.Windows.Media;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
    [ManuscriptGenerator]
    partial class GraphAreaProperties : IGeneratedApplyProperties<GraphAreaProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// A static constructor runs once, before the first instance is created or any static
        /// member is used. That makes sure ApplyVariablesGenerated is handed to ManuscriptUtilities
        /// before any GraphAreaProperties exists.
        /// </summary>
        static GraphAreaProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<GraphAreaProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// This is the untyped entry point. The cast throws InvalidCastException when target is
        /// some other type. A null target passes through the cast and is then rejected by ApplyTo
        /// with ArgumentNullException.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(
            object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((GraphAreaProperties)target, recordFactory, filter);
        }

            /// <summary>
            /// Copies onto target in a fixed order: the ten values, the ten UseCustom flags, the
            /// ten Source strings, then Border, AlternatingRow1 and AlternatingRow2. Every flat
            /// value is assigned through the target's setter. Because the nested checks come last,
            /// an ArgumentException for a null nested object on this instance leaves all earlier
            /// settings already written to target. The method is virtual so a subclass can add its
            /// own steps.
            /// </summary>
            public virtual void ApplyTo(
                GraphAreaProperties target, IRecordFactory recordFactory,
                Func<object, string, bool> filter = null)
            {
                // This check runs before anything is copied, so a null target leaves no partial
                // state.
                if (target == null)
                    throw new ArgumentNullException(nameof(target));

                // A null filter copies everything. Otherwise filter(this, name) decides per
                // property, receiving this instance and the nameof string. Example: a filter
                // returning true only for "HeaderColor" copies that one color. Since the nested
                // names are tested too, it skips Border and both alternating rows entirely.
                if (filter == null || filter(this, nameof(BorderSides)))
                {
                    target.BorderSides = this.BorderSides;
                }
                if (filter == null || filter(this, nameof(ShowHeader)))
                {
                    target.ShowHeader = this.ShowHeader;
                }
                if (filter == null || filter(this, nameof(ShowFooter)))
                {
                    target.ShowFooter = this.ShowFooter;
                }
                if (filter == null || filter(this, nameof(HeaderColor)))
                {
                    target.HeaderColor = this.HeaderColor;
                }
                if (filter == null || filter(this, nameof(HeaderSeparatorColor)))
                {
                    target.HeaderSeparatorColor = this.HeaderSeparatorColor;
                }
                if (filter == null || filter(this, nameof(HeaderSeparatorWidth)))
                {
                    target.HeaderSeparatorWidth = this.HeaderSeparatorWidth;
                }
                if (filter == null || filter(this, nameof(FooterColor)))
                {
                    target.FooterColor = this.FooterColor;
                }
                if (filter == null || filter(this, nameof(FooterSeparatorColor)))
                {
                    target.FooterSeparatorColor = this.FooterSeparatorColor;
                }
                if (filter == null || filter(this, nameof(FooterSeparatorWidth)))
                {
                    target.FooterSeparatorWidth = this.FooterSeparatorWidth;
                }
                if (filter == null || filter(this, nameof(RowSeparatorWidth)))
                {
                    target.RowSeparatorWidth = this.RowSeparatorWidth;
                }
                // The pinning flags are copied by their own names. A filter can therefore copy a
                // flag without its value, or the reverse.
                if (filter == null || filter(this, nameof(UseCustomBorderSides)))
                {
                    target.UseCustomBorderSides = this.UseCustomBorderSides;
                }
                if (filter == null || filter(this, nameof(UseCustomShowHeader)))
                {
                    target.UseCustomShowHeader = this.UseCustomShowHeader;
                }
                if (filter == null || filter(this, nameof(UseCustomShowFooter)))
                {
                    target.UseCustomShowFooter = this.UseCustomShowFooter;
                }
                if (filter == null || filter(this, nameof(UseCustomHeaderColor)))
                {
                    target.UseCustomHeaderColor = this.UseCustomHeaderColor;
                }
                if (filter == null || filter(this, nameof(UseCustomHeaderSeparatorColor)))
                {
                    target.UseCustomHeaderSeparatorColor = this.UseCustomHeaderSeparatorColor;
                }
                if (filter == null || filter(this, nameof(UseCustomHeaderSeparatorWidth)))
                {
                    target.UseCustomHeaderSeparatorWidth = this.UseCustomHeaderSeparatorWidth;
                }
                if (filter == null || filter(this, nameof(UseCustomFooterColor)))
                {
                    target.UseCustomFooterColor = this.UseCustomFooterColor;
                }
                if (filter == null || filter(this, nameof(UseCustomFooterSeparatorColor)))
                {
                    target.UseCustomFooterSeparatorColor = this.UseCustomFooterSeparatorColor;
                }
                if (filter == null || filter(this, nameof(UseCustomFooterSeparatorWidth)))
                {
                    target.UseCustomFooterSeparatorWidth = this.UseCustomFooterSeparatorWidth;
                }
                if (filter == null || filter(this, nameof(UseCustomRowSeparatorWidth)))
                {
                    target.UseCustomRowSeparatorWidth = this.UseCustomRowSeparatorWidth;
                }
                // Source names are copied verbatim. Nothing here looks them up against document
                // variables, so target receives the name and not the value it refers to.
                if (filter == null || filter(this, nameof(BorderSidesSource)))
                {
                    target.BorderSidesSource = this.BorderSidesSource;
                }
                if (filter == null || filter(this, nameof(ShowHeaderSource)))
                {
                    target.ShowHeaderSource = this.ShowHeaderSource;
                }
                if (filter == null || filter(this, nameof(ShowFooterSource)))
                {
                    target.ShowFooterSource = this.ShowFooterSource;
                }
                if (filter == null || filter(this, nameof(HeaderColorSource)))
                {
                    target.HeaderColorSource = this.HeaderColorSource;
                }
                if (filter == null || filter(this, nameof(HeaderSeparatorColorSource)))
                {
                    target.HeaderSeparatorColorSource = this.HeaderSeparatorColorSource;
                }
                if (filter == null || filter(this, nameof(HeaderSeparatorWidthSource)))
                {
                    target.HeaderSeparatorWidthSource = this.HeaderSeparatorWidthSource;
                }
                if (filter == null || filter(this, nameof(FooterColorSource)))
                {
                    target.FooterColorSource = this.FooterColorSource;
                }
                if (filter == null || filter(this, nameof(FooterSeparatorColorSource)))
                {
                    target.FooterSeparatorColorSource = this.FooterSeparatorColorSource;
                }
                if (filter == null || filter(this, nameof(FooterSeparatorWidthSource)))
                {
                    target.FooterSeparatorWidthSource = this.FooterSeparatorWidthSource;
                }
                if (filter == null || filter(this, nameof(RowSeparatorWidthSource)))
                {
                    target.RowSeparatorWidthSource = this.RowSeparatorWidthSource;
                }
                // Nested settings are merged rather than replaced. An existing target object keeps
                // its identity and only has its properties overwritten, so any other reference to
                // that object sees the new values.
                if (filter == null || filter(this, nameof(Border)))
                {
                    Analyses.Common.BorderProperties borderProperties = this.Border;
                    // Whenever the filter lets "Border" through, the source must have a Border.
                    // Null throws here, after every flat setting has already been copied.
                    if (borderProperties == null)
                        throw new ArgumentException("Nested property 'Border' in source must not be null.");
                    // The target's current object is read first. A factory call happens only when
                    // it is null.
                    Analyses.Common.BorderProperties localtargetBorder = target.Border;
                    if (localtargetBorder == null)
                    {
                        // recordFactory receives the nested type, the key "Border" and the source
                        // object. If it returns null or an object of another type, the as-cast
                        // yields null and a plain new BorderProperties is used instead.
                        // recordFactory itself must be non-null on this path, or the call throws
                        // NullReferenceException.
                        localtargetBorder = recordFactory.Create(typeof(Analyses.Common.BorderProperties), "Border", borderProperties) as Analyses.Common.BorderProperties ?? new Analyses.Common.BorderProperties();
                        // The new object is attached before it is filled, so target.Border and the
                        // object filled by the next call are the same instance.
                        target.Border = localtargetBorder;
                    }
                    // The nested copy receives the same recordFactory and filter that this call
                    // received.
                    ManuscriptUtilities.ApplyProperties2(borderProperties, localtargetBorder, recordFactory, filter);
                }
                // Same scheme as Border, under the key AlternatingRow1, with its own null check
                // and its own factory call.
                if (filter == null || filter(this, nameof(AlternatingRow1)))
                {
                    AlternatingRowProperties alternatingRowProperties = this.AlternatingRow1;
                    if (alternatingRowProperties == null)
                        throw new ArgumentException("Nested property 'AlternatingRow1' in source must not be null.");
                    AlternatingRowProperties localtargetAlternatingRow1 = target.AlternatingRow1;
                    if (localtargetAlternatingRow1 == null)
                    {
                        localtargetAlternatingRow1 = recordFactory.Create(typeof(AlternatingRowProperties), "AlternatingRow1", alternatingRowProperties) as AlternatingRowProperties ?? new AlternatingRowProperties();
                        target.AlternatingRow1 = localtargetAlternatingRow1;
                    }
                    ManuscriptUtilities.ApplyProperties2(alternatingRowProperties, localtargetAlternatingRow1, recordFactory, filter);
                }
                // AlternatingRow2 repeats the steps with its own key. A missing second row on the
                // source throws even when the first row copied fine.
                if (filter == null || filter(this, nameof(AlternatingRow2)))
                {
                    AlternatingRowProperties alternatingRowProperties = this.AlternatingRow2;
                    if (alternatingRowProperties == null)
                        throw new ArgumentException("Nested property 'AlternatingRow2' in source must not be null.");
                    AlternatingRowProperties localtargetAlternatingRow2 = target.AlternatingRow2;
                    if (localtargetAlternatingRow2 == null)
                    {
                        localtargetAlternatingRow2 = recordFactory.Create(typeof(AlternatingRowProperties), "AlternatingRow2", alternatingRowProperties) as AlternatingRowProperties ?? new AlternatingRowProperties();
                        target.AlternatingRow2 = localtargetAlternatingRow2;
                    }
                    ManuscriptUtilities.ApplyProperties2(alternatingRowProperties, localtargetAlternatingRow2, recordFactory, filter);
                }
            }
            /// <summary>
            /// Works on the raw property store and never touches a GraphAreaProperties instance.
            /// Nested entries are resolved first, then each Source in declaration order. A Source
            /// naming a known variable overwrites the matching value entry, an unknown variable
            /// name clears the Source, and any other Source is left as it is. Because there is no
            /// try block, a converter failure stops the method and leaves the later Sources
            /// unresolved.
            /// </summary>
            private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
            {
                // This one variable is reused for all three nested entries. Each
                // TryGetNestedProperty call overwrites it.
                ManuscriptPropertiesBase __childStore;

                // TryGetNestedProperty yields a child store for the key. Variables are applied
                // with the nested type, and the child's resulting ManuscriptPropertyStore is
                // stored back under the same key, so the parent store ends up holding the resolved
                // nested values.
                if (__store.TryGetNestedProperty("Border", out __childStore))
                {
                    __childStore.ApplyVariables(typeof(BorderProperties), __variables, __converter);
                    __store.StoreProperty("Border", __childStore.ManuscriptPropertyStore);
                }
                // The alternating rows both use AlternatingRowProperties as the type but keep
                // separate keys, so each row resolves its own Sources.
                if (__store.TryGetNestedProperty("AlternatingRow1", out __childStore))
                {
                    __childStore.ApplyVariables(typeof(AlternatingRowProperties), __variables, __converter);
                    __store.StoreProperty("AlternatingRow1", __childStore.ManuscriptPropertyStore);
                }
                if (__store.TryGetNestedProperty("AlternatingRow2", out __childStore))
                {
                    __childStore.ApplyVariables(typeof(AlternatingRowProperties), __variables, __converter);
                    __store.StoreProperty("AlternatingRow2", __childStore.ManuscriptPropertyStore);
                }

                // This variable is reused for every Source read below and is overwritten at the
                // start of each block.
                string __variableName;

                // Example: BorderSidesSource holds "Variable\Sides". The prefix matches, so the
                // whole string, prefix included, is the dictionary key. If found, a
                // GraphAreaBorderSide result is stored under BorderSides as is; any other result
                // is converted to GraphAreaBorderSide first. A null Source, or one without the
                // prefix, skips the block and leaves both entries untouched.
                __variableName = __store.GetProperty<string>("BorderSidesSource", null);
                // Ordinal StartsWith is case-sensitive and culture-free. A name starting with a
                // lower-case "variable\" is therefore not treated as a variable reference.
                if (__variableName != null && __variableName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable __variable;
                    // The lookup uses the full name, so the dictionary keys must carry the
                    // Variable\ prefix as well.
                    if (!__variables.TryGetValue(__variableName, out __variable))
                    {
                        // An unknown variable clears only the Source entry. The stored BorderSides
                        // value is kept, so the setting keeps whatever the store held before.
                        __store.StoreProperty("BorderSidesSource", null);
                    }
                    else
                    {
                        // ValueFromField is asked for the target type. A null result leaves
                        // BorderSides as stored, so a variable with no usable value does not blank
                        // the setting.
                        var value = __variable.ValueFromField(typeof(GraphAreaBorderSide), null);
                        if (value != null)
                        {
                            // The converter is called only when the runtime type differs from the
                            // target type.
                            if (!(value is GraphAreaBorderSide))
                            {
                                value = __converter.ChangeType(typeof(GraphAreaBorderSide), value);
                            }
                            // The resolved value is written under the target's key and not under
                            // the Source key, so the Source name itself stays in place.
                            __store.StoreProperty("BorderSides", value);
                        }
                    }
                }
                // ShowHeader and ShowFooter follow the same steps with bool as the target type. A
                // variable yielding a non-bool, such as text, is handed to the converter.
                __variableName = __store.GetProperty<string>("ShowHeaderSource", null);
                if (__variableName != null && __variableName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable __variable;
                    if (!__variables.TryGetValue(__variableName, out __variable))
                    {
                        __store.StoreProperty("ShowHeaderSource", null);
                    }
                    else
                    {
                        var value = __variable.ValueFromField(typeof(bool), null);
                        if (value != null)
                        {
                            if (!(value is bool))
                            {
                                value = __converter.ChangeType(typeof(bool), value);
                            }
                            __store.StoreProperty("ShowHeader", value);
                        }
                    }
                }
                // ShowFooter is resolved independently of ShowHeader. One can come from a variable
                // while the other keeps its stored value.
                __variableName = __store.GetProperty<string>("ShowFooterSource", null);
                if (__variableName != null && __variableName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable __variable;
                    if (!__variables.TryGetValue(__variableName, out __variable))
                    {
                        __store.StoreProperty("ShowFooterSource", null);
                    }
                    else
                    {
                        var value = __variable.ValueFromField(typeof(bool), null);
                        if (value != null)
                        {
                            if (!(value is bool))
                            {
                                value = __converter.ChangeType(typeof(bool), value);
                            }
                            __store.StoreProperty("ShowFooter", value);
                        }
                    }
                }
                // The color sources target System.Windows.Media.Color. A variable yielding text is
                // converted to a Color before it replaces the stored color.
                __variableName = __store.GetProperty<string>("HeaderColorSource", null);
                if (__variableName != null && __variableName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable __variable;
                    if (!__variables.TryGetValue(__variableName, out __variable))
                    {
                        __store.StoreProperty("HeaderColorSource", null);
                    }
                    else
                    {
                        var value = __variable.ValueFromField(typeof(System.Windows.Media.Color), null);
                        if (value != null)
                        {
                            if (!(value is System.Windows.Media.Color))
                            {
                                value = __converter.ChangeType(typeof(System.Windows.Media.Color), value);
                            }
                            __store.StoreProperty("HeaderColor", value);
                        }
                    }
                }
                // The separator colors use separate Source entries from the main colors. Linking
                // HeaderColor to a variable leaves HeaderSeparatorColor as stored.
                __variableName = __store.GetProperty<string>("HeaderSeparatorColorSource", null);
                if (__variableName != null && __variableName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable __variable;
                    if (!__variables.TryGetValue(__variableName, out __variable))
                    {
                        __store.StoreProperty("HeaderSeparatorColorSource", null);
                    }
                    else
                    {
                        var value = __variable.ValueFromField(typeof(System.Windows.Media.Color), null);
                        if (value != null)
                        {
                            if (!(value is System.Windows.Media.Color))
                            {
                                value = __converter.ChangeType(typeof(System.Windows.Media.Color), value);
                            }
                            __store.StoreProperty("HeaderSeparatorColor", value);
                        }
                    }
                }
                // Width sources target double. A variable already yielding a double such as 2.5 is
                // stored under HeaderSeparatorWidth unchanged, while any other type goes through
                // the converter.
                __variableName = __store.GetProperty<string>("HeaderSeparatorWidthSource", null);
                if (__variableName != null && __variableName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable __variable;
                    if (!__variables.TryGetValue(__variableName, out __variable))
                    {
                        __store.StoreProperty("HeaderSeparatorWidthSource", null);
                    }
                    else
                    {
                        var value = __variable.ValueFromField(typeof(double), null);
                        if (value != null)
                        {
                            if (!(value is double))
                            {
                                value = __converter.ChangeType(typeof(double), value);
                            }
                            __store.StoreProperty("HeaderSeparatorWidth", value);
                        }
                    }
                }
                // Footer sources mirror the header ones key for key. Each missing variable clears
                // only its own Source.
                __variableName = __store.GetProperty<string>("FooterColorSource", null);
                if (__variableName != null && __variableName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable __variable;
                    if (!__variables.TryGetValue(__variableName, out __variable))
                    {
                        __store.StoreProperty("FooterColorSource", null);
                    }
                    else
                    {
                        var value = __variable.ValueFromField(typeof(System.Windows.Media.Color), null);
                        if (value != null)
                        {
                            if (!(value is System.Windows.Media.Color))
                            {
                                value = __converter.ChangeType(typeof(System.Windows.Media.Color), value);
                            }
                            __store.StoreProperty("FooterColor", value);
                        }
                    }
                }
                __variableName = __store.GetProperty<string>("FooterSeparatorColorSource", null);
                if (__variableName != null && __variableName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable __variable;
                    if (!__variables.TryGetValue(__variableName, out __variable))
                    {
                        __store.StoreProperty("FooterSeparatorColorSource", null);
                    }
                    else
                    {
                        var value = __variable.ValueFromField(typeof(System.Windows.Media.Color), null);
                        if (value != null)
                        {
                            if (!(value is System.Windows.Media.Color))
                            {
                                value = __converter.ChangeType(typeof(System.Windows.Media.Color), value);
                            }
                            __store.StoreProperty("FooterSeparatorColor", value);
                        }
                    }
                }
                // FooterSeparatorWidth is resolved as a double, the same as the header width.
                __variableName = __store.GetProperty<string>("FooterSeparatorWidthSource", null);
                if (__variableName != null && __variableName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable __variable;
                    if (!__variables.TryGetValue(__variableName, out __variable))
                    {
                        __store.StoreProperty("FooterSeparatorWidthSource", null);
                    }
                    else
                    {
                        var value = __variable.ValueFromField(typeof(double), null);
                        if (value != null)
                        {
                            if (!(value is double))
                            {
                                value = __converter.ChangeType(typeof(double), value);
                            }
                            __store.StoreProperty("FooterSeparatorWidth", value);
                        }
                    }
                }
                // This is the last Source handled. After it, the store holds every resolved value,
                // and loading that store into an instance is left to LoadRecordFromStoreGenerated.
                __variableName = __store.GetProperty<string>("RowSeparatorWidthSource", null);
                if (__variableName != null && __variableName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable __variable;
                    if (!__variables.TryGetValue(__variableName, out __variable))
                    {
                        __store.StoreProperty("RowSeparatorWidthSource", null);
                    }
                    else
                    {
                        var value = __variable.ValueFromField(typeof(double), null);
                        if (value != null)
                        {
                            if (!(value is double))
                            {
                                value = __converter.ChangeType(typeof(double), value);
                            }
                            __store.StoreProperty("RowSeparatorWidth", value);
                        }
                    }
                }
            }

            /// <summary>
            /// This explicit interface entry defers to the protected virtual method. A subclass can
            /// override loading, and callers going through IGeneratedLoadRecord still reach the
            /// override.
            /// </summary>
            void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
            {
                LoadRecordFromStoreGenerated(__store, __converter, __factory);
            }

            /// <summary>
            /// Sets every property through its setter, in this order: values, pinning flags, nested
            /// objects, then Sources. Each value takes the first source that applies: the stored
            /// entry, a default from IPropertyDefault when this instance implements it, or a
            /// literal matching the attribute default. Sources have no default step and become null
            /// when absent. A converter failure escapes with the earlier properties already set.
            /// </summary>
            protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
            {
                object __value;

                // A null from GetPropertyObject moves this property to the default branches.
                __value = __store.GetPropertyObject("BorderSides");
                if (__value != null)
                {
                    // An entry already of the property type is unboxed directly. Any other object,
                    // such as a string read back from text, goes through the converter.
                    if (__value is GraphAreaBorderSide)
                    {
                        var typedValue = (GraphAreaBorderSide)__value;
                        this.BorderSides = typedValue;
                    }
                    else
                        this.BorderSides = __converter.ChangeType<GraphAreaBorderSide>(__value);
                }
                else {
                    // The pattern test runs for each property. An IPropertyDefault implementation
                    // can therefore supply defaults for some names and leave others to the literal
                    // fallback.
                    if (this is IPropertyDefault _thisAsDefault && _thisAsDefault.HasDefaultValue("BorderSides"))
                    {
                        var __defaultValue = _thisAsDefault.GetDefaultValue("BorderSides");
                        // A default of another type is converted. A null default leaves
                        // BorderSides at its current value and does not fall through to the
                        // literal.
                        if (__defaultValue is GraphAreaBorderSide)
                        {
                            var typedValue = (GraphAreaBorderSide)__defaultValue;
                            this.BorderSides = typedValue;
                        }
                        else if (__defaultValue != null)
                            this.BorderSides = __converter.ChangeType<GraphAreaBorderSide>(__defaultValue);
                    }
                    else
                    {
                        // The enum literal is used directly. The colors and widths below are given
                        // as strings and converted instead.
                        this.BorderSides = GraphAreaBorderSide.All;
                    };
                }
                // ShowHeader and ShowFooter repeat the scheme with bool, and their final fallback
                // is true.
                __value = __store.GetPropertyObject("ShowHeader");
                if (__value != null)
                {
                    if (__value is bool)
                    {
                        var typedValue = (bool)__value;
                        this.ShowHeader = typedValue;
                    }
                    else
                        this.ShowHeader = __converter.ChangeType<bool>(__value);
                }
                else {
                    // This has the same per-name IPropertyDefault check as BorderSides. A bool
                    // default is assigned as is, and a null default changes nothing.
                    if (this is IPropertyDefault _thisAsDefault && _thisAsDefault.HasDefaultValue("ShowHeader"))
                    {
                        var __defaultValue = _thisAsDefault.GetDefaultValue("ShowHeader");
                        if (__defaultValue is bool)
                        {
                            var typedValue = (bool)__defaultValue;
                            this.ShowHeader = typedValue;
                        }
                        else if (__defaultValue != null)
                            this.ShowHeader = __converter.ChangeType<bool>(__defaultValue);
                    }
                    else
                    {
                        this.ShowHeader = true;
                    };
                }
                __value = __store.GetPropertyObject("ShowFooter");
                if (__value != null)
                {
                    if (__value is bool)
                    {
                        var typedValue = (bool)__value;
                        this.ShowFooter = typedValue;
                    }
                    else
                        this.ShowFooter = __converter.ChangeType<bool>(__value);
                }
                else {
                    if (this is IPropertyDefault _thisAsDefault && _thisAsDefault.HasDefaultValue("ShowFooter"))
                    {
                        var __defaultValue = _thisAsDefault.GetDefaultValue("ShowFooter");
                        if (__defaultValue is bool)
                        {
                            var typedValue = (bool)__defaultValue;
                            this.ShowFooter = typedValue;
                        }
                        else if (__defaultValue != null)
                            this.ShowFooter = __converter.ChangeType<bool>(__defaultValue);
                    }
                    else
                    {
                        this.ShowFooter = true;
                    };
                }
                // With nothing stored and no IPropertyDefault value, the color fallback passes the
                // string "white" through the converter on every such load.
                __value = __store.GetPropertyObject("HeaderColor");
                if (__value != null)
                {
                    if (__value is System.Windows.Media.Color)
                    {
                        var typedValue = (System.Windows.Media.Color)__value;
                        this.HeaderColor = typedValue;
                    }
                    else
                        this.HeaderColor = __converter.ChangeType<System.Windows.Media.Color>(__value);
                }
                else {
                    if (this is IPropertyDefault _thisAsDefault && _thisAsDefault.HasDefaultValue("HeaderColor"))
                    {
                        var __defaultValue = _thisAsDefault.GetDefaultValue("HeaderColor");
                        if (__defaultValue is System.Windows.Media.Color)
                        {
                            var typedValue = (System.Windows.Media.Color)__defaultValue;
                            this.HeaderColor = typedValue;
                        }
                        else if (__defaultValue != null)
                            this.HeaderColor = __converter.ChangeType<System.Windows.Media.Color>(__defaultValue);
                    }
                    else
                    {
                        // The converter must accept this string. If it cannot, the exception
                        // leaves HeaderColor and all later properties unset by this call.
                        this.HeaderColor = __converter.ChangeType<System.Windows.Media.Color>("white");
                    };
                }
                __value = __store.GetPropertyObject("HeaderSeparatorColor");
                if (__value != null)
                {
                    if (__value is System.Windows.Media.Color)
                    {
                        var typedValue = (System.Windows.Media.Color)__value;
                        this.HeaderSeparatorColor = typedValue;
                    }
                    else
                        this.HeaderSeparatorColor = __converter.ChangeType<System.Windows.Media.Color>(__value);
                }
                else {
                    if (this is IPropertyDefault _thisAsDefault && _thisAsDefault.HasDefaultValue("HeaderSeparatorColor"))
                    {
                        var __defaultValue = _thisAsDefault.GetDefaultValue("HeaderSeparatorColor");
                        if (__defaultValue is System.Windows.Media.Color)
                        {
                            var typedValue = (System.Windows.Media.Color)__defaultValue;
                            this.HeaderSeparatorColor = typedValue;
                        }
                        else if (__defaultValue != null)
                            this.HeaderSeparatorColor = __converter.ChangeType<System.Windows.Media.Color>(__defaultValue);
                    }
                    else
                    {
                        // Separator colors fall back to the string "#FF7F7F7F", which is converted
                        // in the same way as "white" above.
                        this.HeaderSeparatorColor = __converter.ChangeType<System.Windows.Media.Color>("#FF7F7F7F");
                    };
                }
                __value = __store.GetPropertyObject("HeaderSeparatorWidth");
                if (__value != null)
                {
                    if (__value is double)
                    {
                        var typedValue = (double)__value;
                        this.HeaderSeparatorWidth = typedValue;
                    }
                    else
                        this.HeaderSeparatorWidth = __converter.ChangeType<double>(__value);
                }
                else {
                    if (this is IPropertyDefault _thisAsDefault && _thisAsDefault.HasDefaultValue("HeaderSeparatorWidth"))
                    {
                        var __defaultValue = _thisAsDefault.GetDefaultValue("HeaderSeparatorWidth");
                        if (__defaultValue is double)
                        {
                            var typedValue = (double)__defaultValue;
                            this.HeaderSeparatorWidth = typedValue;
                        }
                        else if (__defaultValue != null)
                            this.HeaderSeparatorWidth = __converter.ChangeType<double>(__defaultValue);
                    }
                    else
                    {
                        // Widths also fall back to a string literal. "1.0" is converted to the
                        // double 1.0 here, and FooterSeparatorWidth below does the same.
                        this.HeaderSeparatorWidth = __converter.ChangeType<double>("1.0");
                    };
                }
                __value = __store.GetPropertyObject("FooterColor");
                if (__value != null)
                {
                    if (__value is System.Windows.Media.Color)
                    {
                        var typedValue = (System.Windows.Media.Color)__value;
                        this.FooterColor = typedValue;
                    }
                    else
                        this.FooterColor = __converter.ChangeType<System.Windows.Media.Color>(__value);
                }
                else {
                    if (this is IPropertyDefault _thisAsDefault && _thisAsDefault.HasDefaultValue("FooterColor"))
                    {
                        var __defaultValue = _thisAsDefault.GetDefaultValue("FooterColor");
                        if (__defaultValue is System.Windows.Media.Color)
                        {
                            var typedValue = (System.Windows.Media.Color)__defaultValue;
                            this.FooterColor = typedValue;
                        }
                        else if (__defaultValue != null)
                            this.FooterColor = __converter.ChangeType<System.Windows.Media.Color>(__defaultValue);
                    }
                    else
                    {
                        this.FooterColor = __converter.ChangeType<System.Windows.Media.Color>("white");
                    };
                }
                __value = __store.GetPropertyObject("FooterSeparatorColor");
                if (__value != null)
                {
                    if (__value is System.Windows.Media.Color)
                    {
                        var typedValue = (System.Windows.Media.Color)__value;
                        this.FooterSeparatorColor = typedValue;
                    }
                    else
                        this.FooterSeparatorColor = __converter.ChangeType<System.Windows.Media.Color>(__value);
                }
                else {
                    if (this is IPropertyDefault _thisAsDefault && _thisAsDefault.HasDefaultValue("FooterSeparatorColor"))
                    {
                        var __defaultValue = _thisAsDefault.GetDefaultValue("FooterSeparatorColor");
                        if (__defaultValue is System.Windows.Media.Color)
                        {
                            var typedValue = (System.Windows.Media.Color)__defaultValue;
                            this.FooterSeparatorColor = typedValue;
                        }
                        else if (__defaultValue != null)
                            this.FooterSeparatorColor = __converter.ChangeType<System.Windows.Media.Color>(__defaultValue);
                    }
                    else
                    {
                        this.FooterSeparatorColor = __converter.ChangeType<System.Windows.Media.Color>("#FF7F7F7F");
                    };
                }
                // The footer width keeps the same 1.0 fallback as the header width.
                __value = __store.GetPropertyObject("FooterSeparatorWidth");
                if (__value != null)
                {
                    if (__value is double)
                    {
                        var typedValue = (double)__value;
                        this.FooterSeparatorWidth = typedValue;
                    }
                    else
                        this.FooterSeparatorWidth = __converter.ChangeType<double>(__value);
                }
                else {
                    if (this is IPropertyDefault _thisAsDefault && _thisAsDefault.HasDefaultValue("FooterSeparatorWidth"))
                    {
                        var __defaultValue = _thisAsDefault.GetDefaultValue("FooterSeparatorWidth");
                        if (__defaultValue is double)
                        {
                            var typedValue = (double)__defaultValue;
                            this.FooterSeparatorWidth = typedValue;
                        }
                        else if (__defaultValue != null)
                            this.FooterSeparatorWidth = __converter.ChangeType<double>(__defaultValue);
                    }
                    else
                    {
                        this.FooterSeparatorWidth = __converter.ChangeType<double>("1.0");
                    };
                }
                __value = __store.GetPropertyObject("RowSeparatorWidth");
                if (__value != null)
                {
                    if (__value is double)
                    {
                        var typedValue = (double)__value;
                        this.RowSeparatorWidth = typedValue;
                    }
                    else
                        this.RowSeparatorWidth = __converter.ChangeType<double>(__value);
                }
                else {
                    if (this is IPropertyDefault _thisAsDefault && _thisAsDefault.HasDefaultValue("RowSeparatorWidth"))
                    {
                        var __defaultValue = _thisAsDefault.GetDefaultValue("RowSeparatorWidth");
                        if (__defaultValue is double)
                        {
                            var typedValue = (double)__defaultValue;
                            this.RowSeparatorWidth = typedValue;
                        }
                        else if (__defaultValue != null)
                            this.RowSeparatorWidth = __converter.ChangeType<double>(__defaultValue);
                    }
                    else
                    {
                        // The row separator falls back to "0.0", giving 0.0 rather than the 1.0
                        // used by the header and footer separators.
                        this.RowSeparatorWidth = __converter.ChangeType<double>("0.0");
                    };
                }
                // The ten pinning flags share the stored-then-IPropertyDefault steps but have no
                // literal default of their own.
                __value = __store.GetPropertyObject("UseCustomBorderSides");
                if (__value != null)
                {
                    if (__value is bool)
                    {
                        var typedValue = (bool)__value;
                        this.UseCustomBorderSides = typedValue;
                    }
                    else
                        this.UseCustomBorderSides = __converter.ChangeType<bool>(__value);
                }
                else {
                    if (this is IPropertyDefault _thisAsDefault && _thisAsDefault.HasDefaultValue("UseCustomBorderSides"))
                    {
                        var __defaultValue = _thisAsDefault.GetDefaultValue("UseCustomBorderSides");
                        if (__defaultValue is bool)
                        {
                            var typedValue = (bool)__defaultValue;
                            this.UseCustomBorderSides = typedValue;
                        }
                        else if (__defaultValue != null)
                            this.UseCustomBorderSides = __converter.ChangeType<bool>(__defaultValue);
                    }
                    else
                    {
                        // The fallback bool comes from converter.CreateType(typeof(bool)). The
                        // cast requires a boxed bool, and a null result would throw
                        // NullReferenceException when unboxed.
                        this.UseCustomBorderSides = (bool)__converter.CreateType(typeof(bool));
                    };
                }
                __value = __store.GetPropertyObject("UseCustomShowHeader");
                if (__value != null)
                {
                    if (__value is bool)
                    {
                        var typedValue = (bool)__value;
                        this.UseCustomShowHeader = typedValue;
                    }
                    else
                        this.UseCustomShowHeader = __converter.ChangeType<bool>(__value);
                }
                else {
                    if (this is IPropertyDefault _thisAsDefault && _thisAsDefault.HasDefaultValue("UseCustomShowHeader"))
                    {
                        var __defaultValue = _thisAsDefault.GetDefaultValue("UseCustomShowHeader");
                        if (__defaultValue is bool)
                        {
                            var typedValue = (bool)__defaultValue;
                            this.UseCustomShowHeader = typedValue;
                        }
                        else if (__defaultValue != null)
                            this.UseCustomShowHeader = __converter.ChangeType<bool>(__defaultValue);
                    }
                    else
                    {
                        // Each remaining flag repeats this CreateType fallback, so all ten end
                        // with the same value whenever neither the store nor IPropertyDefault
                        // provides one.
                        this.UseCustomShowHeader = (bool)__converter.CreateType(typeof(bool));
                    };
                }
                __value = __store.GetPropertyObject("UseCustomShowFooter");
                if (__value != null)
                {
                    if (__value is bool)
                    {
                        var typedValue = (bool)__value;
                        this.UseCustomShowFooter = typedValue;
                    }
                    else
                        this.UseCustomShowFooter = __converter.ChangeType<bool>(__value);
                }
                else {
                    if (this is IPropertyDefault _thisAsDefault && _thisAsDefault.HasDefaultValue("UseCustomShowFooter"))
                    {
                        var __defaultValue = _thisAsDefault.GetDefaultValue("UseCustomShowFooter");
                        if (__defaultValue is bool)
                        {
                            var typedValue = (bool)__defaultValue;
                            this.UseCustomShowFooter = typedValue;
                        }
                        else if (__defaultValue != null)
                            this.UseCustomShowFooter = __converter.ChangeType<bool>(__defaultValue);
                    }
                    else
                    {
                        this.UseCustomShowFooter = (bool)__converter.CreateType(typeof(bool));
                    };
                }
                __value = __store.GetPropertyObject("UseCustomHeaderColor");
                if (__value != null)
                {
                    if (__value is bool)
                    {
                        var typedValue = (bool)__value;
                        this.UseCustomHeaderColor = typedValue;
                    }
                    else
                        this.UseCustomHeaderColor = __converter.ChangeType<bool>(__value);
                }
                else {
                    if (this is IPropertyDefault _thisAsDefault && _thisAsDefault.HasDefaultValue("UseCustomHeaderColor"))
                    {
                        var __defaultValue = _thisAsDefault.GetDefaultValue("UseCustomHeaderColor");
                        if (__defaultValue is bool)
                        {
                            var typedValue = (bool)__defaultValue;
                            this.UseCustomHeaderColor = typedValue;
                        }
                        else if (__defaultValue != null)
                            this.UseCustomHeaderColor = __converter.ChangeType<bool>(__defaultValue);
                    }
                    else
                    {
                        this.UseCustomHeaderColor = (bool)__converter.CreateType(typeof(bool));
                    };
                }
                __value = __store.GetPropertyObject("UseCustomHeaderSeparatorColor");
                if (__value != null)
                {
                    if (__value is bool)
                    {
                        var typedValue = (bool)__value;
                        this.UseCustomHeaderSeparatorColor = typedValue;
                    }
                    else
                        this.UseCustomHeaderSeparatorColor = __converter.ChangeType<bool>(__value);
                }
                else {
                    if (this is IPropertyDefault _thisAsDefault && _thisAsDefault.HasDefaultValue("UseCustomHeaderSeparatorColor"))
                    {
                        var __defaultValue = _thisAsDefault.GetDefaultValue("UseCustomHeaderSeparatorColor");
                        if (__defaultValue is bool)
                        {
                            var typedValue = (bool)__defaultValue;
                            this.UseCustomHeaderSeparatorColor = typedValue;
                        }
                        else if (__defaultValue != null)
                            this.UseCustomHeaderSeparatorColor = __converter.ChangeType<bool>(__defaultValue);
                    }
                    else
                    {
                        this.UseCustomHeaderSeparatorColor = (bool)__converter.CreateType(typeof(bool));
                    };
                }
                __value = __store.GetPropertyObject("UseCustomHeaderSeparatorWidth");
                if (__value != null)
                {
                    if (__value is bool)
                    {
                        var typedValue = (bool)__value;
                        this.UseCustomHeaderSeparatorWidth = typedValue;
                    }
                    else
                        this.UseCustomHeaderSeparatorWidth = __converter.ChangeType<bool>(__value);
                }
                else {
                    if (this is IPropertyDefault _thisAsDefault && _thisAsDefault.HasDefaultValue("UseCustomHeaderSeparatorWidth"))
                    {
                        var __defaultValue = _thisAsDefault.GetDefaultValue("UseCustomHeaderSeparatorWidth");
                        if (__defaultValue is bool)
                        {
                            var typedValue = (bool)__defaultValue;
                            this.UseCustomHeaderSeparatorWidth = typedValue;
                        }
                        else if (__defaultValue != null)
                            this.UseCustomHeaderSeparatorWidth = __converter.ChangeType<bool>(__defaultValue);
                    }
                    else
                    {
                        this.UseCustomHeaderSeparatorWidth = (bool)__converter.CreateType(typeof(bool));
                    };
                }
                __value = __store.GetPropertyObject("UseCustomFooterColor");
                if (__value != null)
                {
                    if (__value is bool)
                    {
                        var typedValue = (bool)__value;
                        this.UseCustomFooterColor = typedValue;
                    }
                    else
                        this.UseCustomFooterColor = __converter.ChangeType<bool>(__value);
                }
                else {
                    if (this is IPropertyDefault _thisAsDefault && _thisAsDefault.HasDefaultValue("UseCustomFooterColor"))
                    {
                        var __defaultValue = _thisAsDefault.GetDefaultValue("UseCustomFooterColor");
                        if (__defaultValue is bool)
                        {
                            var typedValue = (bool)__defaultValue;
                            this.UseCustomFooterColor = typedValue;
                        }
                        else if (__defaultValue != null)
                            this.UseCustomFooterColor = __converter.ChangeType<bool>(__defaultValue);
                    }
                    else
                    {
                        this.UseCustomFooterColor = (bool)__converter.CreateType(typeof(bool));
                    };
                }
                __value = __store.GetPropertyObject("UseCustomFooterSeparatorColor");
                if (__value != null)
                {
                    if (__value is bool)
                    {
                        var typedValue = (bool)__value;
                        this.UseCustomFooterSeparatorColor = typedValue;
                    }
                    else
                        this.UseCustomFooterSeparatorColor = __converter.ChangeType<bool>(__value);
                }
                else {
                    if (this is IPropertyDefault _thisAsDefault && _thisAsDefault.HasDefaultValue("UseCustomFooterSeparatorColor"))
                    {
                        var __defaultValue = _thisAsDefault.GetDefaultValue("UseCustomFooterSeparatorColor");
                        if (__defaultValue is bool)
                        {
                            var typedValue = (bool)__defaultValue;
                            this.UseCustomFooterSeparatorColor = typedValue;
                        }
                        else if (__defaultValue != null)
                            this.UseCustomFooterSeparatorColor = __converter.ChangeType<bool>(__defaultValue);
                    }
                    else
                    {
                        this.UseCustomFooterSeparatorColor = (bool)__converter.CreateType(typeof(bool));
                    };
                }
                __value = __store.GetPropertyObject("UseCustomFooterSeparatorWidth");
                if (__value != null)
                {
                    if (__value is bool)
                    {
                        var typedValue = (bool)__value;
                        this.UseCustomFooterSeparatorWidth = typedValue;
                    }
                    else
                        this.UseCustomFooterSeparatorWidth = __converter.ChangeType<bool>(__value);
                }
                else {
                    if (this is IPropertyDefault _thisAsDefault && _thisAsDefault.HasDefaultValue("UseCustomFooterSeparatorWidth"))
                    {
                        var __defaultValue = _thisAsDefault.GetDefaultValue("UseCustomFooterSeparatorWidth");
                        if (__defaultValue is bool)
                        {
                            var typedValue = (bool)__defaultValue;
                            this.UseCustomFooterSeparatorWidth = typedValue;
                        }
                        else if (__defaultValue != null)
                            this.UseCustomFooterSeparatorWidth = __converter.ChangeType<bool>(__defaultValue);
                    }
                    else
                    {
                        this.UseCustomFooterSeparatorWidth = (bool)__converter.CreateType(typeof(bool));
                    };
                }
                __value = __store.GetPropertyObject("UseCustomRowSeparatorWidth");
                if (__value != null)
                {
                    if (__value is bool)
                    {
                        var typedValue = (bool)__value;
                        this.UseCustomRowSeparatorWidth = typedValue;
                    }
                    else
                        this.UseCustomRowSeparatorWidth = __converter.ChangeType<bool>(__value);
                }
                else {
                    if (this is IPropertyDefault _thisAsDefault && _thisAsDefault.HasDefaultValue("UseCustomRowSeparatorWidth"))
                    {
                        var __defaultValue = _thisAsDefault.GetDefaultValue("UseCustomRowSeparatorWidth");
                        if (__defaultValue is bool)
                        {
                            var typedValue = (bool)__defaultValue;
                            this.UseCustomRowSeparatorWidth = typedValue;
                        }
                        else if (__defaultValue != null)
                            this.UseCustomRowSeparatorWidth = __converter.ChangeType<bool>(__defaultValue);
                    }
                    else
                    {
                        this.UseCustomRowSeparatorWidth = (bool)__converter.CreateType(typeof(bool));
                    };
                }
                // Nested objects are read as ImmutableSearchTree entries. The as-cast turns a
                // missing entry, or one of another type, into null, which is replaced by
                // ImmutableSearchTree.Empty so that loading still runs and the nested object takes
                // its own defaults.
                ZallaRen.Common.Collections.ImmutableSearchTree<string, object> __propertyStore;
                Analyses.Common.BorderProperties subpropvalueBorder;
                __propertyStore = __store.GetPropertyObject("Border") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                subpropvalueBorder = this.Border;
                // An existing Border is loaded in place through a temporary
                // AnalysisChannelProperties keyed "Border". The object reference held by this
                // instance does not change.
                if (subpropvalueBorder != null)
                {
                    new AnalysisChannelProperties("Border", __propertyStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord(subpropvalueBorder, __converter, __factory);
                }
                else
                {
                    // Without an existing Border, a wrapper over the same entry is built first so
                    // it can be passed to the factory.
                    AnalysisChannelProperties tempProperties = new AnalysisChannelProperties(
"Border", __propertyStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                    // The factory is asked for a Border. The direct cast throws
                    // InvalidCastException if it returns another type, and a null result skips
                    // loading and leaves Border null. ApplyTo, by contrast, falls back to new.
                    subpropvalueBorder = (Analyses.Common.BorderProperties)__factory.Create(typeof(Analyses.Common.BorderProperties), "Border", tempProperties);
                    if (subpropvalueBorder != null)
                    {
                        // The wrapper that was passed to the factory also loads the new object
                        // before it is assigned, so Border is set only once it is filled.
                        tempProperties.LoadRecord(subpropvalueBorder, __converter, __factory);
                        this.Border = subpropvalueBorder;
                    }
                }
                // AlternatingRow1 follows the Border steps with its own key and its own store
                // entry.
                AlternatingRowProperties subpropvalueAlternatingRow1;
                __propertyStore = __store.GetPropertyObject("AlternatingRow1") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                subpropvalueAlternatingRow1 = this.AlternatingRow1;
                if (subpropvalueAlternatingRow1 != null)
                {
                    new AnalysisChannelProperties("AlternatingRow1", __propertyStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord(subpropvalueAlternatingRow1, __converter, __factory);
                }
                else
                {
                    AnalysisChannelProperties tempProperties = new AnalysisChannelProperties(
"AlternatingRow1", __propertyStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                    subpropvalueAlternatingRow1 = (AlternatingRowProperties)__factory.Create(typeof(AlternatingRowProperties), "AlternatingRow1", tempProperties);
                    if (subpropvalueAlternatingRow1 != null)
                    {
                        tempProperties.LoadRecord(subpropvalueAlternatingRow1, __converter, __factory);
                        this.AlternatingRow1 = subpropvalueAlternatingRow1;
                    }
                }
                // AlternatingRow2 does the same. Each row is loaded separately, so a null factory
                // result for one row leaves only that row null.
                AlternatingRowProperties subpropvalueAlternatingRow2;
                __propertyStore = __store.GetPropertyObject("AlternatingRow2") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                subpropvalueAlternatingRow2 = this.AlternatingRow2;
                if (subpropvalueAlternatingRow2 != null)
                {
                    new AnalysisChannelProperties("AlternatingRow2", __propertyStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord(subpropvalueAlternatingRow2, __converter, __factory);
                }
                else
                {
                    AnalysisChannelProperties tempProperties = new AnalysisChannelProperties(
"AlternatingRow2", __propertyStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                    subpropvalueAlternatingRow2 = (AlternatingRowProperties)__factory.Create(typeof(AlternatingRowProperties), "AlternatingRow2", tempProperties);
                    if (subpropvalueAlternatingRow2 != null)
                    {
                        tempProperties.LoadRecord(subpropvalueAlternatingRow2, __converter, __factory);
                        this.AlternatingRow2 = subpropvalueAlternatingRow2;
                    }
                }
                // Sources come last. A string entry is taken as is, any other non-null object is
                // converted to string, and a missing entry sets the Source to null, clearing any
                // name this instance held before.
                __value = __store.GetPropertyObject("BorderSidesSource");
                if (__value != null)
                {
                    var stringValue = __value as String;
                    if (stringValue != null)
                        this.BorderSidesSource = stringValue;
                    else
                        this.BorderSidesSource = __converter.ChangeType<string>(__value);
                }
                else
                    this.BorderSidesSource = null;
                __value = __store.GetPropertyObject("ShowHeaderSource");
                if (__value != null)
                {
                    var stringValue = __value as String;
                    if (stringValue != null)
                        this.ShowHeaderSource = stringValue;
                    else
                        this.ShowHeaderSource = __converter.ChangeType<string>(__value);
                }
                else
                    this.ShowHeaderSource = null;
                __value = __store.GetPropertyObject("ShowFooterSource");
                if (__value != null)
                {
                    var stringValue = __value as String;
                    if (stringValue != null)
                        this.ShowFooterSource = stringValue;
                    else
                        this.ShowFooterSource = __converter.ChangeType<string>(__value);
                }
                else
                    this.ShowFooterSource = null;
                // HeaderColorSource is loaded like the other Sources. No IPropertyDefault lookup
                // and no literal apply here, unlike the values above.
                __value = __store.GetPropertyObject("HeaderColorSource");
                if (__value != null)
                {
                    var stringValue = __value as String;
                    if (stringValue != null)
                        this.HeaderColorSource = stringValue;
                    else
                        this.HeaderColorSource = __converter.ChangeType<string>(__value);
                }
                else
                    this.HeaderColorSource = null;
                __value = __store.GetPropertyObject("HeaderSeparatorColorSource");
                if (__value != null)
                {
                    var stringValue = __value as String;
                    if (stringValue != null)
                        this.HeaderSeparatorColorSource = stringValue;
                    else
                        this.HeaderSeparatorColorSource = __converter.ChangeType<string>(__value);
                }
                else
                    this.HeaderSeparatorColorSource = null;
                __value = __store.GetPropertyObject("HeaderSeparatorWidthSource");
                if (__value != null)
                {
                    var stringValue = __value as String;
                    if (stringValue != null)
                        this.HeaderSeparatorWidthSource = stringValue;
                    else
                        this.HeaderSeparatorWidthSource = __converter.ChangeType<string>(__value);
                }
                else
                    this.HeaderSeparatorWidthSource = null;
                __value = __store.GetPropertyObject("FooterColorSource");
                if (__value != null)
                {
                    var stringValue = __value as String;
                    if (stringValue != null)
                        this.FooterColorSource = stringValue;
                    else
                        this.FooterColorSource = __converter.ChangeType<string>(__value);
                }
                else
                    this.FooterColorSource = null;
                __value = __store.GetPropertyObject("FooterSeparatorColorSource");
                if (__value != null)
                {
                    var stringValue = __value as String;
                    if (stringValue != null)
                        this.FooterSeparatorColorSource = stringValue;
                    else
                        this.FooterSeparatorColorSource = __converter.ChangeType<string>(__value);
                }
                else
                    this.FooterSeparatorColorSource = null;
                __value = __store.GetPropertyObject("FooterSeparatorWidthSource");
                if (__value != null)
                {
                    var stringValue = __value as String;
                    if (stringValue != null)
                        this.FooterSeparatorWidthSource = stringValue;
                    else
                        this.FooterSeparatorWidthSource = __converter.ChangeType<string>(__value);
                }
                else
                    this.FooterSeparatorWidthSource = null;
                // This is the last Source. Once it is set, DoneSettingPropertiesFromSet is called,
                // but only when this instance implements IManuscriptPropertiesState, and by then
                // every property, nested objects included, is already in place.
                __value = __store.GetPropertyObject("RowSeparatorWidthSource");
                if (__value != null)
                {
                    var stringValue = __value as String;
                    if (stringValue != null)
                        this.RowSeparatorWidthSource = stringValue;
                    else
                        this.RowSeparatorWidthSource = __converter.ChangeType<string>(__value);
                }
                else
                    this.RowSeparatorWidthSource = null;
               (this as ZallaRen.AnalyticsProperties.IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
            }
    }
}
