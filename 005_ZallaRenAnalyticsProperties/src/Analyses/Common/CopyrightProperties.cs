/*
 * Holds the settings for an element that draws text, right-aligned by default, next to a logotype.
 * The settings are an SVG string and placement values, and each value has a boolean "use custom"
 * flag beside it. Value properties write through UpdateProperty. The eight string Source
 * properties each name a document variable for one target property and write through SetProperty.
 * ApplyTo copies values, flags and sources onto another instance after the base TextProperties
 * copy, checking an optional per-property filter. LoadRecordFromStoreGenerated rebuilds the
 * properties from a ManuscriptPropertiesBase store, and ApplyVariablesGenerated, registered once
 * in the static constructor, rewrites store entries from document variables named by the sources.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses.Common
{
    /// <summary>
    /// Extends TextProperties with logotype placement settings. Both constructors end in the
    /// protected one, which passes TextAlignment.Right to the base, so every instance starts with
    /// right-aligned text whatever font it is given.
    /// </summary>
    [ManuscriptGenerator]
    [System.CLSCompliant(false)]
    public class CopyrightProperties : TextProperties
    {
        /// <summary>
        /// The constructor JSON deserialization uses. It creates a new FontProperties for each
        /// instance, so two deserialized objects never start out sharing one font object through
        /// this path.
        /// </summary>
        [JsonConstructor]
        public CopyrightProperties() : this(new FontProperties())
        {
        }

        /// <summary>
        /// The backing fields below hold their CLR defaults until set: 0.0 for the doubles, false
        /// for the flags, and the zero-valued member for each enum. The ManuscriptProperty Default
        /// values, such as NaN or 3.0, are only applied when LoadRecordFromStoreGenerated falls
        /// back to them.
        /// </summary>
        CopyrightLogotypeMode m_logotypeMode;
        /// <summary>
        /// Flag paired with m_logotypeMode. Both UseCustomLogotypeMode and UseCustomSvg read and
        /// write this one field.
        /// </summary>
        bool m_useCustomLogotypeMode;
        bool m_useCustomLogotypeAlignmentToText;
        Dock m_logotypeAlignmentToText;
        /// <summary>
        /// Stays 0.0 on a new instance, while the attribute and load fallback use NaN, so a fresh
        /// object and a freshly loaded one can differ here.
        /// </summary>
        double m_logotypeHeight;
        bool m_useCustomLogotypeHeight;
        /// <summary>
        /// Starts at 0.0 on a new instance; the declared default of 3.0 only arrives through
        /// loading from a store.
        /// </summary>
        double m_logotypeMarginToText;
        bool m_useCustomLogotypeMarginToText;
        HorizontalAlignment m_logotypeHorizontalAlignment;
        bool m_useCustomLogotypeHorizontalAlignment;
        VerticalAlignment m_logotypeVerticalAlignment;
        bool m_useCustomLogotypeVerticalAlignment;
        VerticalAlignment m_textVerticalAlignment;
        bool m_useCustomTextVerticalAlignment;

        /// <summary>
        /// The only value field with an initializer, so Svg is an empty string rather than null on
        /// a new instance. Loading can still set it to null; see LoadRecordFromStoreGenerated.
        /// </summary>
        string m_svg = string.Empty;

        /// <summary>
        /// Lets derived types supply their own FontProperties while keeping the Right text
        /// alignment passed to the base.
        /// </summary>
        protected CopyrightProperties(FontProperties font) : base(font, TextAlignment.Right)
        {
        }

        /// <summary>
        /// Optional override for the base TextMode default. While it is non-null, HasDefaultValue
        /// and GetDefaultValue answer for "TextMode" from it. While it is null, both defer entirely
        /// to TextProperties. As a plain auto-property it does not go through UpdateProperty when
        /// changed.
        /// </summary>
        public TextMode? DefaultTextMode
        {
            get;
            set;
        }

        /// <summary>
        /// Raw SVG markup kept as a string. The attribute Default "" matches the literal fallback
        /// used when loading from a store.
        /// </summary>
        [ManuscriptProperty("Svg", Default = "")]
        public string Svg
        {
            get => m_svg;
            set => UpdateProperty(ref m_svg, value);
        }

        /// <summary>
        /// Has no field of its own: get and set both forward to UseCustomLogotypeMode, so toggling
        /// either property changes the other and both always report the same value.
        /// </summary>
        [ManuscriptProperty("Use custom svg", Default = false, IsPinning = true)]
        public bool UseCustomSvg
        {
            get => UseCustomLogotypeMode;
            set
            {
                // Assigning through the property setter keeps UpdateProperty in the path for the
                // shared flag.
                UseCustomLogotypeMode = value;
            }
        }

        /// <summary>
        /// The literal fallback in LoadRecordFromStoreGenerated repeats this Default, so the
        /// attribute and that fallback have to be changed together to keep fresh loads consistent.
        /// </summary>
        [ManuscriptProperty("Logotype Mode", Default = CopyrightLogotypeMode.Quanovel)]
        public CopyrightLogotypeMode LogotypeMode
        {
            get => m_logotypeMode;
            set => UpdateProperty(ref m_logotypeMode, value);
        }

        /// <summary>
        /// Like each "Use custom" flag here it is marked IsPinning and is stored, copied and loaded
        /// as a separate entry from the value it pairs with.
        /// </summary>
        [ManuscriptProperty("Use custom logotype mode", Default = false, IsPinning = true)]
        public bool UseCustomLogotypeMode
        {
            get => m_useCustomLogotypeMode;
            set => UpdateProperty(ref m_useCustomLogotypeMode, value);
        }

        /// <summary>
        /// Side of the text the logotype sits on, as a WPF Dock value; Right unless set or loaded
        /// otherwise.
        /// </summary>
        [ManuscriptProperty("Logotype Alignment To Text", Default = Dock.Right)]
        public Dock LogotypeAlignmentToText
        {
            get => m_logotypeAlignmentToText;
            set => UpdateProperty(ref m_logotypeAlignmentToText, value);
        }

        [ManuscriptProperty("Use custom logotype alignment to text", Default = false, IsPinning = true)]
        public bool UseCustomLogotypeAlignmentToText
        {
            get => m_useCustomLogotypeAlignmentToText;
            set => UpdateProperty(ref m_useCustomLogotypeAlignmentToText, value);
        }

        /// <summary>
        /// NaN is the declared default rather than 0. Any check for "no height given" must use
        /// double.IsNaN, because NaN == NaN is false.
        /// </summary>
        [ManuscriptProperty("Logotype Height", Default = double.NaN)]
        public double LogotypeHeight
        {
            get => m_logotypeHeight;
            set => UpdateProperty(ref m_logotypeHeight, value);
        }

        [ManuscriptProperty("Use custom logotype height", Default = false, IsPinning = true)]
        public bool UseCustomLogotypeHeight
        {
            get => m_useCustomLogotypeHeight;
            set => UpdateProperty(ref m_useCustomLogotypeHeight, value);
        }

        /// <summary>
        /// Declared default 3.0, repeated as the load fallback.
        /// </summary>
        [ManuscriptProperty("Logotype Margin To Text", Default = 3.0)]
        public double LogotypeMarginToText
        {
            get => m_logotypeMarginToText;
            set => UpdateProperty(ref m_logotypeMarginToText, value);
        }

        [ManuscriptProperty("Use custom logotype margin to Text", Default = false, IsPinning = true)]
        public bool UseCustomLogotypeMarginToText
        {
            get => m_useCustomLogotypeMarginToText;
            set => UpdateProperty(ref m_useCustomLogotypeMarginToText, value);
        }

        /// <summary>
        /// Declared default Right, repeated as the load fallback.
        /// </summary>
        [ManuscriptProperty("Logotype Horizontal Alignment", Default = HorizontalAlignment.Right)]
        public HorizontalAlignment LogotypeHorizontalAlignment
        {
            get => m_logotypeHorizontalAlignment;
            set => UpdateProperty(ref m_logotypeHorizontalAlignment, value);
        }

        [ManuscriptProperty("Use custom logotype horizontal alignment", Default = false, IsPinning = true)]
        public bool UseCustomLogotypeHorizontalAlignment
        {
            get => m_useCustomLogotypeHorizontalAlignment;
            set => UpdateProperty(ref m_useCustomLogotypeHorizontalAlignment, value);
        }

        /// <summary>
        /// Declared default Center, repeated as the load fallback.
        /// </summary>
        [ManuscriptProperty("Logotype Vertical Alignment", Default = VerticalAlignment.Center)]
        public VerticalAlignment LogotypeVerticalAlignment
        {
            get => m_logotypeVerticalAlignment;
            set => UpdateProperty(ref m_logotypeVerticalAlignment, value);
        }

        [ManuscriptProperty("Use custom logotype vertical alignment", Default = false, IsPinning = true)]
        public bool UseCustomLogotypeVerticalAlignment
        {
            get => m_useCustomLogotypeVerticalAlignment;
            set => UpdateProperty(ref m_useCustomLogotypeVerticalAlignment, value);
        }

        /// <summary>
        /// Alignment of the text itself, separate from the logotype's; declared default Center.
        /// </summary>
        [ManuscriptProperty("Text Vertical Alignment", Default = VerticalAlignment.Center)]
        public VerticalAlignment TextVerticalAlignment
        {
            get => m_textVerticalAlignment;
            set => UpdateProperty(ref m_textVerticalAlignment, value);
        }

        [ManuscriptProperty("Use custom text vertical alignment", Default = false, IsPinning = true)]
        public bool UseCustomTextVerticalAlignment
        {
            get => m_useCustomTextVerticalAlignment;
            set => UpdateProperty(ref m_useCustomTextVerticalAlignment, value);
        }

        /// <summary>
        /// Intercepts only the exact, case-sensitive name "TextMode", and only while
        /// DefaultTextMode has a value. For example, with DefaultTextMode = null, "TextMode" goes
        /// to the base answer, and every other name goes there too. LoadRecordFromStoreGenerated
        /// calls this for each of its entries that is missing from the store.
        /// </summary>
        public override bool HasDefaultValue(string propertyName)
        {
            return propertyName switch
            {
                "TextMode" when DefaultTextMode != null => true,
                _ => base.HasDefaultValue(propertyName),
            };
        }

        /// <summary>
        /// Mirrors HasDefaultValue with the same guard. If the two guards ever differ, a caller
        /// could be told a default exists and then receive the base value instead of
        /// DefaultTextMode.
        /// </summary>
        public override object? GetDefaultValue(string propertyName)
        {
            return propertyName switch
            {
                "TextMode" when DefaultTextMode != null => DefaultTextMode.Value,
                _ => base.GetDefaultValue(propertyName),
            };
        }

        static CopyrightProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<CopyrightProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Copies this instance's settings onto target. filter receives this source object and a
        /// property name and returns whether to copy it; a null filter copies everything. Base
        /// settings are copied first, so even a plain TextProperties target receives the shared
        /// text settings.
        /// </summary>
        public override void ApplyTo(TextProperties target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
        {
            // Checked before the base call, so a null target fails here with the parameter name
            // instead of inside base code.
            if (target is null)
                throw new ArgumentNullException(nameof(target));

            // The same filter is passed down, so base properties are filtered by the same rule.
            base.ApplyTo(target, recordFactory, filter);
            // A target of any other TextProperties type gets only the base settings; none of the
            // logotype members below are touched.
            if (target is not CopyrightProperties p)
                return;

            // Every block follows one pattern: ask the filter with the property's nameof name,
            // then assign through the target's setter, so the target's own UpdateProperty handling
            // runs for each copied value.
            if (filter == null || filter(this, nameof(Svg)))
            {
                p.Svg = Svg;
            }

            // UseCustomSvg and UseCustomLogotypeMode share one field, so this step and the one two
            // blocks down both write the target's same flag. If the filter allows either name, the
            // flag is copied.
            if (filter == null || filter(this, nameof(UseCustomSvg)))
            {
                p.UseCustomSvg = UseCustomSvg;
            }

            if (filter == null || filter(this, nameof(LogotypeMode)))
            {
                p.LogotypeMode = LogotypeMode;
            }

            if (filter == null || filter(this, nameof(UseCustomLogotypeMode)))
            {
                p.UseCustomLogotypeMode = UseCustomLogotypeMode;
            }

            if (filter == null || filter(this, nameof(LogotypeAlignmentToText)))
            {
                p.LogotypeAlignmentToText = LogotypeAlignmentToText;
            }

            if (filter == null || filter(this, nameof(UseCustomLogotypeAlignmentToText)))
            {
                p.UseCustomLogotypeAlignmentToText = UseCustomLogotypeAlignmentToText;
            }

            // The height is copied as it is, including NaN when it was never given.
            if (filter == null || filter(this, nameof(LogotypeHeight)))
            {
                p.LogotypeHeight = LogotypeHeight;
            }

            if (filter == null || filter(this, nameof(UseCustomLogotypeHeight)))
            {
                p.UseCustomLogotypeHeight = UseCustomLogotypeHeight;
            }

            if (filter == null || filter(this, nameof(LogotypeMarginToText)))
            {
                p.LogotypeMarginToText = LogotypeMarginToText;
            }

            if (filter == null || filter(this, nameof(UseCustomLogotypeMarginToText)))
            {
                p.UseCustomLogotypeMarginToText = UseCustomLogotypeMarginToText;
            }

            if (filter == null || filter(this, nameof(LogotypeHorizontalAlignment)))
            {
                p.LogotypeHorizontalAlignment = LogotypeHorizontalAlignment;
            }

            if (filter == null || filter(this, nameof(UseCustomLogotypeHorizontalAlignment)))
            {
                p.UseCustomLogotypeHorizontalAlignment = UseCustomLogotypeHorizontalAlignment;
            }

            if (filter == null || filter(this, nameof(LogotypeVerticalAlignment)))
            {
                p.LogotypeVerticalAlignment = LogotypeVerticalAlignment;
            }

            if (filter == null || filter(this, nameof(UseCustomLogotypeVerticalAlignment)))
            {
                p.UseCustomLogotypeVerticalAlignment = UseCustomLogotypeVerticalAlignment;
            }

            if (filter == null || filter(this, nameof(TextVerticalAlignment)))
            {
                p.TextVerticalAlignment = TextVerticalAlignment;
            }

            if (filter == null || filter(this, nameof(UseCustomTextVerticalAlignment)))
            {
                p.UseCustomTextVerticalAlignment = UseCustomTextVerticalAlignment;
            }

            
            // Source names are copied as well, so the target stays bound to the same document
            // variables. They go through the target's SetProperty-based setters, and a null source
            // is copied as null.
            if (filter == null || filter(this, nameof(SvgSource)))
            {
                p.SvgSource = SvgSource;
            }

            if (filter == null || filter(this, nameof(LogotypeModeSource)))
            {
                p.LogotypeModeSource = LogotypeModeSource;
            }

            if (filter == null || filter(this, nameof(LogotypeAlignmentToTextSource)))
            {
                p.LogotypeAlignmentToTextSource = LogotypeAlignmentToTextSource;
            }

            if (filter == null || filter(this, nameof(LogotypeHeightSource)))
            {
                p.LogotypeHeightSource = LogotypeHeightSource;
            }

            if (filter == null || filter(this, nameof(LogotypeMarginToTextSource)))
            {
                p.LogotypeMarginToTextSource = LogotypeMarginToTextSource;
            }

            if (filter == null || filter(this, nameof(LogotypeHorizontalAlignmentSource)))
            {
                p.LogotypeHorizontalAlignmentSource = LogotypeHorizontalAlignmentSource;
            }

            if (filter == null || filter(this, nameof(LogotypeVerticalAlignmentSource)))
            {
                p.LogotypeVerticalAlignmentSource = LogotypeVerticalAlignmentSource;
            }

            if (filter == null || filter(this, nameof(TextVerticalAlignmentSource)))
            {
                p.TextVerticalAlignmentSource = TextVerticalAlignmentSource;
            }
        }

        /// <summary>
        /// Static so ManuscriptUtilities can call it without an instance, and it works only on the
        /// store. For each of the eight Source entries, a value starting with "Variable\\" is
        /// looked up in __variables. A miss clears that Source entry, and a non-null variable value
        /// is converted to the target type and stored under the target name. Sources without the
        /// prefix are ignored.
        /// </summary>
        static void ApplyVariablesGenerated(
            ManuscriptPropertiesBase __store,
            IReadOnlyDictionary<string, DocumentVariable> __variables,
            ZallaRen.Common.IConverter __converter)
        {
            // Base TextProperties variables are applied first, against the same store, dictionary
            // and converter.
            ManuscriptUtilities.ApplyVariables(typeof(TextProperties), __store, __variables, __converter);

            // The null fallback means an absent source reads as null, and the check below then
            // skips the whole block.
            string sourceVariable0 = __store.GetProperty<string>("SvgSource", null);
            // Ordinal match: case-sensitive and culture-independent. For example, "Variable\\Logo"
            // is looked up, while "variable\\Logo" or "Logo" is left untouched.
            if (sourceVariable0 != null && sourceVariable0.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                // The full source string, prefix included, is the dictionary key.
                if (!__variables.TryGetValue(sourceVariable0, out DocumentVariable variable))
                {
                    // A reference to a variable that no longer exists is removed, unbinding the
                    // property. The stored Svg value itself is left as it was.
                    __store.StoreProperty("SvgSource", null);
                }
                else
                {
                    // Asks the variable for a value of the target type. A null result leaves the
                    // stored Svg entry unchanged, and the source stays in place.
                    object? value = variable.ValueFromField(typeof(string), null);
                    if (value != null)
                    {
                        // Only values not already of the target type are passed to
                        // __converter.ChangeType.
                        if (value is not string)
                            value = __converter.ChangeType(typeof(string), value);

                        // The result is written to the store under the target name "Svg", not
                        // through the property setter.
                        __store.StoreProperty("Svg", value);
                    }
                }
            }

            string sourceVariable1 = __store.GetProperty<string>("LogotypeModeSource", null);
            if (sourceVariable1 != null && sourceVariable1.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(sourceVariable1, out DocumentVariable variable))
                {
                    __store.StoreProperty("LogotypeModeSource", null);
                }
                else
                {
                    object? value = variable.ValueFromField(typeof(CopyrightLogotypeMode), null);
                    if (value != null)
                    {
                        if (value is not CopyrightLogotypeMode)
                            value = __converter.ChangeType(typeof(CopyrightLogotypeMode), value);

                        __store.StoreProperty("LogotypeMode", value);
                    }
                }
            }

            // Same steps for the Dock value that places the logotype beside the text.
            string sourceVariable2 = __store.GetProperty<string>("LogotypeAlignmentToTextSource", null);
            if (sourceVariable2 != null && sourceVariable2.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(sourceVariable2, out DocumentVariable variable))
                {
                    __store.StoreProperty("LogotypeAlignmentToTextSource", null);
                }
                else
                {
                    object? value = variable.ValueFromField(typeof(Dock), null);
                    if (value != null)
                    {
                        if (value is not Dock)
                            value = __converter.ChangeType(typeof(Dock), value);

                        __store.StoreProperty("LogotypeAlignmentToText", value);
                    }
                }
            }

            // Height and, below, margin both target double. A variable value that is already a
            // double, NaN included, is stored without conversion.
            string sourceVariable3 = __store.GetProperty<string>("LogotypeHeightSource", null);
            if (sourceVariable3 != null && sourceVariable3.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(sourceVariable3, out DocumentVariable variable))
                {
                    __store.StoreProperty("LogotypeHeightSource", null);
                }
                else
                {
                    object? value = variable.ValueFromField(typeof(double), null);
                    if (value != null)
                    {
                        if (value is not double)
                            value = __converter.ChangeType(typeof(double), value);

                        __store.StoreProperty("LogotypeHeight", value);
                    }
                }
            }

            // Same steps for the margin; a missing variable clears only
            // LogotypeMarginToTextSource.
            string sourceVariable4 = __store.GetProperty<string>("LogotypeMarginToTextSource", null);
            if (sourceVariable4 != null && sourceVariable4.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(sourceVariable4, out DocumentVariable variable))
                {
                    __store.StoreProperty("LogotypeMarginToTextSource", null);
                }
                else
                {
                    object? value = variable.ValueFromField(typeof(double), null);
                    if (value != null)
                    {
                        if (value is not double)
                            value = __converter.ChangeType(typeof(double), value);

                        __store.StoreProperty("LogotypeMarginToText", value);
                    }
                }
            }

            // Same steps for the logotype's HorizontalAlignment.
            string sourceVariable5 = __store.GetProperty<string>("LogotypeHorizontalAlignmentSource", null);
            if (sourceVariable5 != null && sourceVariable5.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(sourceVariable5, out DocumentVariable variable))
                {
                    __store.StoreProperty("LogotypeHorizontalAlignmentSource", null);
                }
                else
                {
                    object? value = variable.ValueFromField(typeof(HorizontalAlignment), null);
                    if (value != null)
                    {
                        if (value is not HorizontalAlignment)
                            value = __converter.ChangeType(typeof(HorizontalAlignment), value);

                        __store.StoreProperty("LogotypeHorizontalAlignment", value);
                    }
                }
            }

            // Same steps for the logotype's VerticalAlignment.
            string sourceVariable6 = __store.GetProperty<string>("LogotypeVerticalAlignmentSource", null);
            if (sourceVariable6 != null && sourceVariable6.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(sourceVariable6, out DocumentVariable variable))
                {
                    __store.StoreProperty("LogotypeVerticalAlignmentSource", null);
                }
                else
                {
                    object? value = variable.ValueFromField(typeof(VerticalAlignment), null);
                    if (value != null)
                    {
                        if (value is not VerticalAlignment)
                            value = __converter.ChangeType(typeof(VerticalAlignment), value);

                        __store.StoreProperty("LogotypeVerticalAlignment", value);
                    }
                }
            }

            // Same steps for the text's VerticalAlignment.
            string sourceVariable7 = __store.GetProperty<string>("TextVerticalAlignmentSource", null);
            if (sourceVariable7 != null && sourceVariable7.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(sourceVariable7, out DocumentVariable variable))
                {
                    __store.StoreProperty("TextVerticalAlignmentSource", null);
                    // Here a miss returns instead of using else. Because this is the last block,
                    // the outcome matches the blocks above.
                    return;
                }
                object? value = variable.ValueFromField(typeof(VerticalAlignment), null);
                if (value != null)
                {
                    if (value is not VerticalAlignment)
                        value = __converter.ChangeType(typeof(VerticalAlignment), value);

                    __store.StoreProperty("TextVerticalAlignment", value);
                }
            }
        }

        /// <summary>
        /// Rebuilds this instance from __store after the base class loads its own part. Each of the
        /// sixteen value and flag entries is read in turn. A stored object is used directly if it
        /// is already the property type, otherwise it is converted. A missing entry falls back to
        /// GetDefaultValue when HasDefaultValue says one exists, or else to a literal default. The
        /// eight Source entries have no fallback. Property setters run for each assignment.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(
            ManuscriptPropertiesBase __store,
            ZallaRen.Common.IConverter __converter,
            IRecordFactory __factory)
        {
            // Base loading comes first, so inherited settings are in place before this class's
            // values are read.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            // GetPropertyObject returns the raw stored object; null is treated as "entry absent".
            object? valueObject0 = __store.GetPropertyObject("Svg");
            if (valueObject0 != null)
            {
                // A stored string is used as is; any other stored type is converted with
                // __converter.ChangeType<string>.
                if (valueObject0 is string __value0) Svg = __value0;
                else Svg = __converter.ChangeType<string>(valueObject0);
            }
            else
            {
                
                // `this is { }` is always true inside an instance method, so the test reduces to
                // HasDefaultValue("Svg"). This class's override only changes the answer for
                // "TextMode", so whether Svg has a default is decided by the base class.
                if (this is { } __propertyStore0 && __propertyStore0.HasDefaultValue("Svg"))
                {
                    object? __val = __propertyStore0.GetDefaultValue("Svg");
                    // Unlike the other properties, a null default is written through here: Svg
                    // becomes null rather than the empty string. The branches for the other
                    // properties leave the current value in place on a null default.
                    if (__val is string __value0) Svg = __value0;
                    else if (__val != null) Svg = __converter.ChangeType<string>(__val);
                    else Svg = null;
                }
                else Svg = "";
            }
            // This entry and "UseCustomLogotypeMode" below both set the same shared flag. The
            // later block wins unless its own default exists and is null. For example, stored
            // UseCustomSvg = true with no UseCustomLogotypeMode entry or default ends as false.
            object? valueObject1 = __store.GetPropertyObject("UseCustomSvg");
            if (valueObject1 != null)
            {
                if (valueObject1 is bool __value1) UseCustomSvg = __value1;
                else UseCustomSvg = __converter.ChangeType<bool>(valueObject1);
            }
            else
            {
                
                if (this is { } __propertyStore1 && __propertyStore1.HasDefaultValue("UseCustomSvg"))
                {
                    object? __val = __propertyStore1.GetDefaultValue("UseCustomSvg");
                    // When a default exists but is null, neither assignment runs, and the flag
                    // keeps its current value.
                    if (__val is bool __value1) UseCustomSvg = __value1;
                    else if (__val != null) UseCustomSvg = __converter.ChangeType<bool>(__val);
                }
                else UseCustomSvg = false;
            }
            // With neither a stored entry nor a default, the literal fallback from the attribute
            // Default is used.
            object? valueObject2 = __store.GetPropertyObject("LogotypeMode");
            if (valueObject2 != null)
            {
                if (valueObject2 is CopyrightLogotypeMode __value2) LogotypeMode = __value2;
                else LogotypeMode = __converter.ChangeType<CopyrightLogotypeMode>(valueObject2);
            }
            else
            {
                
                if (this is { } __propertyStore2 && __propertyStore2.HasDefaultValue("LogotypeMode"))
                {
                    object? __val = __propertyStore2.GetDefaultValue("LogotypeMode");
                    if (__val is CopyrightLogotypeMode __value2) LogotypeMode = __value2;
                    else if (__val != null) LogotypeMode = __converter.ChangeType<CopyrightLogotypeMode>(__val);
                }
                else LogotypeMode = CopyrightLogotypeMode.Quanovel;
            }
            // The final value of the shared UseCustomSvg/UseCustomLogotypeMode flag is settled
            // here.
            object? valueObject3 = __store.GetPropertyObject("UseCustomLogotypeMode");
            if (valueObject3 != null)
            {
                if (valueObject3 is bool __value3) UseCustomLogotypeMode = __value3;
                else UseCustomLogotypeMode = __converter.ChangeType<bool>(valueObject3);
            }
            else
            {
                
                if (this is { } __propertyStore3 && __propertyStore3.HasDefaultValue("UseCustomLogotypeMode"))
                {
                    object? __val = __propertyStore3.GetDefaultValue("UseCustomLogotypeMode");
                    if (__val is bool __value3) UseCustomLogotypeMode = __value3;
                    else if (__val != null) UseCustomLogotypeMode = __converter.ChangeType<bool>(__val);
                }
                else UseCustomLogotypeMode = false;
            }
            // Falls back to Dock.Right.
            object? valueObject4 = __store.GetPropertyObject("LogotypeAlignmentToText");
            if (valueObject4 != null)
            {
                if (valueObject4 is Dock __value4) LogotypeAlignmentToText = __value4;
                else LogotypeAlignmentToText = __converter.ChangeType<Dock>(valueObject4);
            }
            else
            {
                
                if (this is { } __propertyStore4 && __propertyStore4.HasDefaultValue("LogotypeAlignmentToText"))
                {
                    object? __val = __propertyStore4.GetDefaultValue("LogotypeAlignmentToText");
                    if (__val is Dock __value4) LogotypeAlignmentToText = __value4;
                    else if (__val != null) LogotypeAlignmentToText = __converter.ChangeType<Dock>(__val);
                }
                else LogotypeAlignmentToText = Dock.Right;
            }
            object? valueObject5 = __store.GetPropertyObject("UseCustomLogotypeAlignmentToText");
            if (valueObject5 != null)
            {
                if (valueObject5 is bool __value5) UseCustomLogotypeAlignmentToText = __value5;
                else UseCustomLogotypeAlignmentToText = __converter.ChangeType<bool>(valueObject5);
            }
            else
            {
                
                if (this is { } __propertyStore5 && __propertyStore5.HasDefaultValue("UseCustomLogotypeAlignmentToText"))
                {
                    object? __val = __propertyStore5.GetDefaultValue("UseCustomLogotypeAlignmentToText");
                    if (__val is bool __value5) UseCustomLogotypeAlignmentToText = __value5;
                    else if (__val != null) UseCustomLogotypeAlignmentToText = __converter.ChangeType<bool>(__val);
                }
                else UseCustomLogotypeAlignmentToText = false;
            }
            // Falls back to double.NaN, matching the attribute Default rather than the 0.0 a new
            // instance holds.
            object? valueObject6 = __store.GetPropertyObject("LogotypeHeight");
            if (valueObject6 != null)
            {
                if (valueObject6 is double __value6) LogotypeHeight = __value6;
                else LogotypeHeight = __converter.ChangeType<double>(valueObject6);
            }
            else
            {
                
                if (this is { } __propertyStore6 && __propertyStore6.HasDefaultValue("LogotypeHeight"))
                {
                    object? __val = __propertyStore6.GetDefaultValue("LogotypeHeight");
                    if (__val is double __value6) LogotypeHeight = __value6;
                    else if (__val != null) LogotypeHeight = __converter.ChangeType<double>(__val);
                }
                else LogotypeHeight = double.NaN;
            }
            // Same flag pattern as the others, falling back to false.
            object? valueObject7 = __store.GetPropertyObject("UseCustomLogotypeHeight");
            if (valueObject7 != null)
            {
                if (valueObject7 is bool __value7) UseCustomLogotypeHeight = __value7;
                else UseCustomLogotypeHeight = __converter.ChangeType<bool>(valueObject7);
            }
            else
            {
                
                if (this is { } __propertyStore7 && __propertyStore7.HasDefaultValue("UseCustomLogotypeHeight"))
                {
                    object? __val = __propertyStore7.GetDefaultValue("UseCustomLogotypeHeight");
                    if (__val is bool __value7) UseCustomLogotypeHeight = __value7;
                    else if (__val != null) UseCustomLogotypeHeight = __converter.ChangeType<bool>(__val);
                }
                else UseCustomLogotypeHeight = false;
            }
            // Falls back to 3.0, so a loaded instance and a new instance differ here unless the
            // store supplies a value.
            object? valueObject8 = __store.GetPropertyObject("LogotypeMarginToText");
            if (valueObject8 != null)
            {
                if (valueObject8 is double __value8) LogotypeMarginToText = __value8;
                else LogotypeMarginToText = __converter.ChangeType<double>(valueObject8);
            }
            else
            {
                
                if (this is { } __propertyStore8 && __propertyStore8.HasDefaultValue("LogotypeMarginToText"))
                {
                    object? __val = __propertyStore8.GetDefaultValue("LogotypeMarginToText");
                    if (__val is double __value8) LogotypeMarginToText = __value8;
                    else if (__val != null) LogotypeMarginToText = __converter.ChangeType<double>(__val);
                }
                else LogotypeMarginToText = 3.0;
            }
            object? valueObject9 = __store.GetPropertyObject("UseCustomLogotypeMarginToText");
            if (valueObject9 != null)
            {
                if (valueObject9 is bool __value9) UseCustomLogotypeMarginToText = __value9;
                else UseCustomLogotypeMarginToText = __converter.ChangeType<bool>(valueObject9);
            }
            else
            {
                
                if (this is { } __propertyStore9 && __propertyStore9.HasDefaultValue("UseCustomLogotypeMarginToText"))
                {
                    object? __val = __propertyStore9.GetDefaultValue("UseCustomLogotypeMarginToText");
                    if (__val is bool __value9) UseCustomLogotypeMarginToText = __value9;
                    else if (__val != null) UseCustomLogotypeMarginToText = __converter.ChangeType<bool>(__val);
                }
                else UseCustomLogotypeMarginToText = false;
            }
            // Falls back to HorizontalAlignment.Right.
            object? valueObject10 = __store.GetPropertyObject("LogotypeHorizontalAlignment");
            if (valueObject10 != null)
            {
                if (valueObject10 is HorizontalAlignment __value10) LogotypeHorizontalAlignment = __value10;
                else LogotypeHorizontalAlignment = __converter.ChangeType<HorizontalAlignment>(valueObject10);
            }
            else
            {
                
                if (this is { } __propertyStore10 && __propertyStore10.HasDefaultValue("LogotypeHorizontalAlignment"))
                {
                    object? __val = __propertyStore10.GetDefaultValue("LogotypeHorizontalAlignment");
                    if (__val is HorizontalAlignment __value10) LogotypeHorizontalAlignment = __value10;
                    else if (__val != null) LogotypeHorizontalAlignment = __converter.ChangeType<HorizontalAlignment>(__val);
                }
                else LogotypeHorizontalAlignment = HorizontalAlignment.Right;
            }
            object? valueObject11 = __store.GetPropertyObject("UseCustomLogotypeHorizontalAlignment");
            if (valueObject11 != null)
            {
                if (valueObject11 is bool __value11) UseCustomLogotypeHorizontalAlignment = __value11;
                else UseCustomLogotypeHorizontalAlignment = __converter.ChangeType<bool>(valueObject11);
            }
            else
            {
                
                if (this is { } __propertyStore11 && __propertyStore11.HasDefaultValue("UseCustomLogotypeHorizontalAlignment"))
                {
                    object? __val = __propertyStore11.GetDefaultValue("UseCustomLogotypeHorizontalAlignment");
                    if (__val is bool __value11) UseCustomLogotypeHorizontalAlignment = __value11;
                    else if (__val != null) UseCustomLogotypeHorizontalAlignment = __converter.ChangeType<bool>(__val);
                }
                else UseCustomLogotypeHorizontalAlignment = false;
            }
            // Falls back to VerticalAlignment.Center.
            object? valueObject12 = __store.GetPropertyObject("LogotypeVerticalAlignment");
            if (valueObject12 != null)
            {
                if (valueObject12 is VerticalAlignment __value12) LogotypeVerticalAlignment = __value12;
                else LogotypeVerticalAlignment = __converter.ChangeType<VerticalAlignment>(valueObject12);
            }
            else
            {
                
                if (this is { } __propertyStore12 && __propertyStore12.HasDefaultValue("LogotypeVerticalAlignment"))
                {
                    object? __val = __propertyStore12.GetDefaultValue("LogotypeVerticalAlignment");
                    if (__val is VerticalAlignment __value12) LogotypeVerticalAlignment = __value12;
                    else if (__val != null) LogotypeVerticalAlignment = __converter.ChangeType<VerticalAlignment>(__val);
                }
                else LogotypeVerticalAlignment = VerticalAlignment.Center;
            }
            object? valueObject13 = __store.GetPropertyObject("UseCustomLogotypeVerticalAlignment");
            if (valueObject13 != null)
            {
                if (valueObject13 is bool __value13) UseCustomLogotypeVerticalAlignment = __value13;
                else UseCustomLogotypeVerticalAlignment = __converter.ChangeType<bool>(valueObject13);
            }
            else
            {
                
                if (this is { } __propertyStore13 && __propertyStore13.HasDefaultValue("UseCustomLogotypeVerticalAlignment"))
                {
                    object? __val = __propertyStore13.GetDefaultValue("UseCustomLogotypeVerticalAlignment");
                    if (__val is bool __value13) UseCustomLogotypeVerticalAlignment = __value13;
                    else if (__val != null) UseCustomLogotypeVerticalAlignment = __converter.ChangeType<bool>(__val);
                }
                else UseCustomLogotypeVerticalAlignment = false;
            }
            // Falls back to VerticalAlignment.Center, independently of the logotype's vertical
            // alignment.
            object? valueObject14 = __store.GetPropertyObject("TextVerticalAlignment");
            if (valueObject14 != null)
            {
                if (valueObject14 is VerticalAlignment __value14) TextVerticalAlignment = __value14;
                else TextVerticalAlignment = __converter.ChangeType<VerticalAlignment>(valueObject14);
            }
            else
            {
                
                if (this is { } __propertyStore14 && __propertyStore14.HasDefaultValue("TextVerticalAlignment"))
                {
                    object? __val = __propertyStore14.GetDefaultValue("TextVerticalAlignment");
                    if (__val is VerticalAlignment __value14) TextVerticalAlignment = __value14;
                    else if (__val != null) TextVerticalAlignment = __converter.ChangeType<VerticalAlignment>(__val);
                }
                else TextVerticalAlignment = VerticalAlignment.Center;
            }
            // Last value/flag entry; the Source entries follow.
            object? valueObject15 = __store.GetPropertyObject("UseCustomTextVerticalAlignment");
            if (valueObject15 != null)
            {
                if (valueObject15 is bool __value15) UseCustomTextVerticalAlignment = __value15;
                else UseCustomTextVerticalAlignment = __converter.ChangeType<bool>(valueObject15);
            }
            else
            {
                
                if (this is { } __propertyStore15 && __propertyStore15.HasDefaultValue("UseCustomTextVerticalAlignment"))
                {
                    object? __val = __propertyStore15.GetDefaultValue("UseCustomTextVerticalAlignment");
                    if (__val is bool __value15) UseCustomTextVerticalAlignment = __value15;
                    else if (__val != null) UseCustomTextVerticalAlignment = __converter.ChangeType<bool>(__val);
                }
                else UseCustomTextVerticalAlignment = false;
            }
            // Source entries skip the default lookup: an absent entry always sets the source to
            // null, which leaves the property bound to no variable.
            object? valueObject16 = __store.GetPropertyObject("SvgSource");
            if (valueObject16 != null)
            {
                if (valueObject16 is string __value16) SvgSource = __value16;
                else SvgSource = __converter.ChangeType<string>(valueObject16);
            }
            else SvgSource = null;
            object? valueObject17 = __store.GetPropertyObject("LogotypeModeSource");
            if (valueObject17 != null)
            {
                if (valueObject17 is string __value17) LogotypeModeSource = __value17;
                else LogotypeModeSource = __converter.ChangeType<string>(valueObject17);
            }
            else LogotypeModeSource = null;
            object? valueObject18 = __store.GetPropertyObject("LogotypeAlignmentToTextSource");
            if (valueObject18 != null)
            {
                if (valueObject18 is string __value18) LogotypeAlignmentToTextSource = __value18;
                else LogotypeAlignmentToTextSource = __converter.ChangeType<string>(valueObject18);
            }
            else LogotypeAlignmentToTextSource = null;
            object? valueObject19 = __store.GetPropertyObject("LogotypeHeightSource");
            if (valueObject19 != null)
            {
                if (valueObject19 is string __value19) LogotypeHeightSource = __value19;
                else LogotypeHeightSource = __converter.ChangeType<string>(valueObject19);
            }
            else LogotypeHeightSource = null;
            object? valueObject20 = __store.GetPropertyObject("LogotypeMarginToTextSource");
            if (valueObject20 != null)
            {
                if (valueObject20 is string __value20) LogotypeMarginToTextSource = __value20;
                else LogotypeMarginToTextSource = __converter.ChangeType<string>(valueObject20);
            }
            else LogotypeMarginToTextSource = null;
            object? valueObject21 = __store.GetPropertyObject("LogotypeHorizontalAlignmentSource");
            if (valueObject21 != null)
            {
                if (valueObject21 is string __value21) LogotypeHorizontalAlignmentSource = __value21;
                else LogotypeHorizontalAlignmentSource = __converter.ChangeType<string>(valueObject21);
            }
            else LogotypeHorizontalAlignmentSource = null;
            object? valueObject22 = __store.GetPropertyObject("LogotypeVerticalAlignmentSource");
            if (valueObject22 != null)
            {
                if (valueObject22 is string __value22) LogotypeVerticalAlignmentSource = __value22;
                else LogotypeVerticalAlignmentSource = __converter.ChangeType<string>(valueObject22);
            }
            else LogotypeVerticalAlignmentSource = null;
            // After this last source, DoneSettingPropertiesFromSet is called through a
            // null-conditional cast. It only runs when the instance implements
            // IManuscriptPropertiesState and otherwise does nothing.
            object? valueObject23 = __store.GetPropertyObject("TextVerticalAlignmentSource");
            if (valueObject23 != null)
            {
                if (valueObject23 is string __value23) TextVerticalAlignmentSource = __value23;
                else TextVerticalAlignmentSource = __converter.ChangeType<string>(valueObject23);
            }
            else TextVerticalAlignmentSource = null;
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
        /// <summary>
        /// Names the document variable that feeds Svg; IsSource and VariableTargets link it to that
        /// property. ApplyVariablesGenerated acts on it only when the name starts with
        /// "Variable\\". It writes through SetProperty rather than UpdateProperty.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "Svg" })]
        public string? SvgSource
        {
            get => m_svgSource;
            set => SetProperty(ref m_svgSource, value);
        }

        /// <summary>
        /// Source for LogotypeMode, used in the same way as SvgSource.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "LogotypeMode" })]
        public string? LogotypeModeSource
        {
            get => m_logotypeModeSource;
            set => SetProperty(ref m_logotypeModeSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "LogotypeAlignmentToText" })]
        public string? LogotypeAlignmentToTextSource
        {
            get => m_logotypeAlignmentToTextSource;
            set => SetProperty(ref m_logotypeAlignmentToTextSource, value);
        }

        /// <summary>
        /// Source for LogotypeHeight; the variable's value is converted to double when applied.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "LogotypeHeight" })]
        public string? LogotypeHeightSource
        {
            get => m_logotypeHeightSource;
            set => SetProperty(ref m_logotypeHeightSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "LogotypeMarginToText" })]
        public string? LogotypeMarginToTextSource
        {
            get => m_logotypeMarginToTextSource;
            set => SetProperty(ref m_logotypeMarginToTextSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "LogotypeHorizontalAlignment" })]
        public string? LogotypeHorizontalAlignmentSource
        {
            get => m_logotypeHorizontalAlignmentSource;
            set => SetProperty(ref m_logotypeHorizontalAlignmentSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "LogotypeVerticalAlignment" })]
        public string? LogotypeVerticalAlignmentSource
        {
            get => m_logotypeVerticalAlignmentSource;
            set => SetProperty(ref m_logotypeVerticalAlignmentSource, value);
        }

        /// <summary>
        /// Source for TextVerticalAlignment, handled last by ApplyVariablesGenerated.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "TextVerticalAlignment" })]
        public string? TextVerticalAlignmentSource
        {
            get => m_textVerticalAlignmentSource;
            set => SetProperty(ref m_textVerticalAlignmentSource, value);
        }

        /// <summary>
        /// Backing fields for the eight Source properties; null means the matching property is not
        /// bound to a variable.
        /// </summary>
        private string? m_svgSource;
        private string? m_logotypeModeSource;
        private string? m_logotypeAlignmentToTextSource;
        private string? m_logotypeHeightSource;
        private string? m_logotypeMarginToTextSource;
        private string? m_logotypeHorizontalAlignmentSource;
        private string? m_logotypeVerticalAlignmentSource;
        private string? m_textVerticalAlignmentSource;
    }
}
