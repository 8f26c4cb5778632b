/*
 * Holds the text settings of an analysis item: display text, text mode, alignment with an optional
 * per-instance default, a nested Font, and string source properties that can bind TextMode, Text
 * and TextAlignment to document variables. The static constructor registers
 * ApplyVariablesGenerated with ManuscriptUtilities. That method works on a property store rather
 * than on an instance: it resolves each "Variable\" source against a variable dictionary and
 * writes the converted value under the target key. LoadRecordFromStoreGenerated then reads that
 * store back into the properties, falling back first to IPropertyDefault defaults and then to
 * fixed values. ApplyTo copies the values to another instance, filtered per property name, and
 * recurses into Font.
 */
using System;
using System.Text.Json.Serialization;
using System.Windows;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.AnalyticsProperties.Analyses.Common
{
    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public partial class TextProperties : PropertyChangedBase, IPropertyDefault, IGeneratedApplyProperties<TextProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// JSON deserialization uses this constructor and passes null, so instances built this way
        /// report no alignment default and fall back to TextAlignment.Left when loading.
        /// </summary>
        [JsonConstructor]
        public TextProperties()
            : this(null)
        {
        }

        /// <summary>
        /// Gives each instance its own new FontProperties. A non-null textAlignmentDefault is what
        /// makes HasDefaultValue("TextAlignment") true.
        /// </summary>
        public TextProperties(TextAlignment? textAlignmentDefault)
            : this(new FontProperties(), textAlignmentDefault)
        {
        }

        /// <summary>
        /// Font has no setter, so this is the only place it is assigned. ApplyTo and loading write
        /// into the existing Font instead of replacing it, and derived types can supply their own
        /// FontProperties here.
        /// </summary>
        protected TextProperties(FontProperties fontProperties, TextAlignment? textAlignmentDefault)
        {
            Font = fontProperties;
            DefaultTextAlignment = textAlignmentDefault;
        }

        /// <summary>
        /// Combines the presentation text and its suffix for display. Example: TextOutput "12" with
        /// suffix " kg" gives "12 kg". A null or empty TextOutput with suffix " kg" gives the
        /// suffix with leading SpaceSeparator characters removed. Both null gives "", because C#
        /// string concatenation treats null as empty.
        /// </summary>
        public string TextOutputWithSuffix
        {
            get
            {
                return string.IsNullOrEmpty(TextOutput) && TextSuffixOutput != null
                    ? TextSuffixOutput.TrimStart(StringConstants.SpaceSeparator)
                    : TextOutput + TextSuffixOutput;
            }
        }

        /// <summary>
        /// Nested settings object; ApplyTo, ApplyVariablesGenerated and loading all handle it under
        /// the key "Font".
        /// </summary>
        [ManuscriptNestedProperty]
        [ActualProperty]
        public FontProperties Font { get; }

        /// <summary>
        /// Null means TextAlignment has no dynamic default, so loading falls back to Left.
        /// </summary>
        public TextAlignment? DefaultTextAlignment { get; }

        /// <summary>
        /// In this class only "TextAlignment" can report a default. As a result, loading TextMode,
        /// Text and UseCustomTextAlignment always takes their fixed fallbacks unless an override
        /// answers true for those names.
        /// </summary>
        public virtual bool HasDefaultValue(string propertyName)
        {
            return propertyName == "TextAlignment" && DefaultTextAlignment.HasValue;
        }

        /// <summary>
        /// Callers must check HasDefaultValue first, as LoadRecordFromStoreGenerated does. Any
        /// other name, or a missing DefaultTextAlignment, throws. On success the TextAlignment is
        /// returned boxed.
        /// </summary>
        public virtual object GetDefaultValue(string propertyName)
        {
            if (propertyName != "TextAlignment")
            {
                throw new ArgumentOutOfRangeException(
                    nameof(propertyName),
                    propertyName,
                    "Property does not have a dynamic default.");
            }

            if (!DefaultTextAlignment.HasValue)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(propertyName),
                    propertyName,
                    "Property does not have a dynamic default.");
            }

            return DefaultTextAlignment.Value;
        }

        /// <summary>
        /// Because of the notification link, a change to TextOutput also raises change notification
        /// for TextOutputWithSuffix, so a binding to the combined string refreshes.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(TextOutputWithSuffix))]
        [property: PresentationProperty]
        private string _textOutput;

        /// <summary>
        /// Same link as TextOutput: a change to the suffix also refreshes TextOutputWithSuffix.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(TextOutputWithSuffix))]
        [property: PresentationProperty]
        private string _textSuffixOutput;

        /// <summary>
        /// The declared Default TextMode.Default matches the fallback used when the store has no
        /// "TextMode" entry.
        /// </summary>
        [ObservableProperty]
        [property: ManuscriptProperty("Text mode", Default = TextMode.Default)]
        private TextMode _textMode;

        /// <summary>
        /// Text loads as null when the store has no entry and no default applies.
        /// </summary>
        [ObservableProperty]
        [property: ManuscriptProperty("Text")]
        private string _text;

        /// <summary>
        /// The declared Default false matches the fallback used when loading finds no stored value.
        /// </summary>
        [ObservableProperty]
        [property: ManuscriptProperty("Use custom text alignment", Default = false, IsPinning = true)]
        [NotifyPropertyChangedFor(nameof(TextOutputWithSuffix))]
        private bool _useCustomTextAlignment;

        /// <summary>
        /// The declared Default Left is also the load fallback when neither a stored value nor
        /// DefaultTextAlignment exists.
        /// </summary>
        [ObservableProperty]
        [property: ManuscriptProperty("Text alignment", Default = TextAlignment.Left)]
        private TextAlignment _textAlignment;

        /// <summary>
        /// Excluded from JSON and never read by LoadRecordFromStoreGenerated; only ApplyTo carries
        /// it, by reference, to another instance.
        /// </summary>
        [PresentationProperty]
        [JsonIgnore]
        public IExpressionContextData ExpressionContext { get; set; }

        /// <summary>
        /// Backing field for TextModeSource; holds a variable key, or null when TextMode is not
        /// bound.
        /// </summary>
        private string m_textModeSource;

        /// <summary>
        /// When this string starts with "Variable\", ApplyVariablesGenerated replaces the stored
        /// "TextMode" value with that variable's value, as named by VariableTargets.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(TextMode) })]
        public string TextModeSource
        {
            get
            {
                return m_textModeSource;
            }
            set
            {
                SetProperty(ref m_textModeSource, value, nameof(TextModeSource));
            }
        }

        /// <summary>
        /// Backing field for TextSource, the variable key bound to Text.
        /// </summary>
        private string m_textSource;

        /// <summary>
        /// A "Variable\" key here drives the stored "Text" value in ApplyVariablesGenerated.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Text) })]
        public string TextSource
        {
            get
            {
                return m_textSource;
            }
            set
            {
                SetProperty(ref m_textSource, value, nameof(TextSource));
            }
        }

        /// <summary>
        /// Backing field for TextAlignmentSource, the variable key bound to TextAlignment.
        /// </summary>
        private string m_textAlignmentSource;

        /// <summary>
        /// A "Variable\" key here drives the stored "TextAlignment" value in
        /// ApplyVariablesGenerated.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(TextAlignment) })]
        public string TextAlignmentSource
        {
            get
            {
                return m_textAlignmentSource;
            }
            set
            {
                SetProperty(ref m_textAlignmentSource, value, nameof(TextAlignmentSource));
            }
        }

        /// <summary>
        /// Runs once, before first use of the type, so ManuscriptUtilities can find the
        /// variable-applying routine for TextProperties without an instance.
        /// </summary>
        static TextProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<TextProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Untyped entry point; a target that is not a TextProperties fails the cast with
        /// InvalidCastException before anything is copied.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((TextProperties)target, recordFactory, filter);
        }

        /// <summary>
        /// Each property is copied only when filter is null or filter(this, name) returns true; the
        /// filter receives the source object and the property name. A null target throws before any
        /// copy.
        /// </summary>
        public virtual void ApplyTo(TextProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            if (filter == null || filter(this, "ExpressionContext"))
            {
                target.ExpressionContext = ExpressionContext;
            }

            if (filter == null || filter(this, "TextOutput"))
            {
                target.TextOutput = TextOutput;
            }

            if (filter == null || filter(this, "TextSuffixOutput"))
            {
                target.TextSuffixOutput = TextSuffixOutput;
            }

            if (filter == null || filter(this, "TextMode"))
            {
                target.TextMode = TextMode;
            }

            if (filter == null || filter(this, "Text"))
            {
                target.Text = Text;
            }

            if (filter == null || filter(this, "UseCustomTextAlignment"))
            {
                target.UseCustomTextAlignment = UseCustomTextAlignment;
            }

            if (filter == null || filter(this, "TextAlignment"))
            {
                target.TextAlignment = TextAlignment;
            }

            if (filter == null || filter(this, "TextModeSource"))
            {
                target.TextModeSource = TextModeSource;
            }

            if (filter == null || filter(this, "TextSource"))
            {
                target.TextSource = TextSource;
            }

            if (filter == null || filter(this, "TextAlignmentSource"))
            {
                target.TextAlignmentSource = TextAlignmentSource;
            }

            // Font is not copied when the filter rejects "Font", and in that case neither null
            // check runs. Otherwise both Fonts must exist, because the target's Font cannot be
            // replaced.
            if (filter == null || filter(this, "Font"))
            {
                FontProperties fontProperties = Font;
                if (fontProperties == null)
                {
                    throw new ArgumentException("Nested property 'Font' in source must not be null.");
                }

                FontProperties fontProperties2 = target.Font;
                if (fontProperties2 == null)
                {
                    throw new ArgumentException("Nested target property 'Font' must not be null because it does not have a setter.");
                }

                // Copies field by field into the target's existing Font, passing the same
                // recordFactory and filter down so filtering also applies to nested names.
                ManuscriptUtilities.ApplyProperties2(fontProperties, fontProperties2, recordFactory, filter);
            }
        }

        /// <summary>
        /// The nested Font store is updated first and written back under "Font" so the parent store
        /// holds the nested variable results. Then each source is resolved in turn. Example:
        /// TextSource "Variable\Title" found in the dictionary stores its value, converted to
        /// string, under "Text". A key missing from the dictionary clears TextSource in the store
        /// and leaves "Text" unchanged.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, IConverter __converter)
        {
            if (__store.TryGetNestedProperty("Font", out var nested))
            {
                nested.ApplyVariables(typeof(FontProperties), __variables, __converter);
                __store.StoreProperty("Font", nested.ManuscriptPropertyStore);
            }

            // Sources without the ordinal "Variable\" prefix, or null sources, are left alone, and
            // the stored TextMode stays as it was.
            string property = __store.GetProperty<string>("TextModeSource", null);
            if (property != null && property.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(property, out var value))
                {
                    __store.StoreProperty("TextModeSource", null);
                }
                else
                {
                    // A null field value stores nothing, keeping the current TextMode. A value of
                    // another type goes through the converter before storing.
                    object obj = value.ValueFromField(typeof(TextMode));
                    if (obj != null)
                    {
                        if (!(obj is TextMode))
                        {
                            obj = __converter.ChangeType(typeof(TextMode), obj);
                        }

                        __store.StoreProperty("TextMode", obj);
                    }
                }
            }

            string property2 = __store.GetProperty<string>("TextSource", null);
            if (property2 != null && property2.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(property2, out var value2))
                {
                    __store.StoreProperty("TextSource", null);
                }
                else
                {
                    object obj2 = value2.ValueFromField(typeof(string));
                    if (obj2 != null)
                    {
                        if (!(obj2 is string))
                        {
                            obj2 = __converter.ChangeType(typeof(string), obj2);
                        }

                        __store.StoreProperty("Text", obj2);
                    }
                }
            }

            string property3 = __store.GetProperty<string>("TextAlignmentSource", null);
            // This last block exits with early returns, so any code added after it would be
            // skipped whenever the alignment source is absent, not a variable key, or unresolved.
            if (property3 == null || !property3.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                return;
            }

            if (!__variables.TryGetValue(property3, out var value3))
            {
                __store.StoreProperty("TextAlignmentSource", null);
                return;
            }

            object obj3 = value3.ValueFromField(typeof(TextAlignment));
            if (obj3 != null)
            {
                if (!(obj3 is TextAlignment))
                {
                    obj3 = __converter.ChangeType(typeof(TextAlignment), obj3);
                }

                __store.StoreProperty("TextAlignment", obj3);
            }
        }

        /// <summary>
        /// Delegates to the virtual method so derived types can extend loading.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// Each value property is taken from the store if present, converting non-matching types.
        /// If absent, an IPropertyDefault default is used; otherwise a fixed value. Example: no
        /// stored "TextAlignment" with DefaultTextAlignment Center gives Center; with it null,
        /// Left. TextOutput, TextSuffixOutput and ExpressionContext are not read here and keep
        /// their current values.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            object propertyObject = __store.GetPropertyObject("TextMode");
            if (propertyObject != null)
            {
                if (propertyObject is TextMode)
                {
                    TextMode textMode = (TextMode)propertyObject;
                    TextMode = textMode;
                }
                else
                {
                    TextMode = __converter.ChangeType<TextMode>(propertyObject);
                }
            }
            else if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("TextMode"))
            {
                // If GetDefaultValue returns null here, TextMode is left unchanged, since there is
                // no else branch, unlike Text which is set to null in that case.
                object defaultValue = propertyDefault.GetDefaultValue("TextMode");
                if (defaultValue is TextMode)
                {
                    TextMode textMode2 = (TextMode)defaultValue;
                    TextMode = textMode2;
                }
                else if (defaultValue != null)
                {
                    TextMode = __converter.ChangeType<TextMode>(defaultValue);
                }
            }
            else
            {
                TextMode = TextMode.Default;
            }

            object propertyObject2 = __store.GetPropertyObject("Text");
            if (propertyObject2 != null)
            {
                if (propertyObject2 is string)
                {
                    Text = (string)propertyObject2;
                }
                else
                {
                    Text = __converter.ChangeType<string>(propertyObject2);
                }
            }
            else if (this is IPropertyDefault propertyDefault2 && propertyDefault2.HasDefaultValue("Text"))
            {
                object defaultValue2 = propertyDefault2.GetDefaultValue("Text");
                if (defaultValue2 is string)
                {
                    Text = (string)defaultValue2;
                }
                else if (defaultValue2 != null)
                {
                    Text = __converter.ChangeType<string>(defaultValue2);
                }
                else
                {
                    Text = null;
                }
            }
            else
            {
                Text = null;
            }

            object propertyObject3 = __store.GetPropertyObject("UseCustomTextAlignment");
            if (propertyObject3 != null)
            {
                if (propertyObject3 is bool)
                {
                    bool useCustomTextAlignment = (bool)propertyObject3;
                    UseCustomTextAlignment = useCustomTextAlignment;
                }
                else
                {
                    UseCustomTextAlignment = __converter.ChangeType<bool>(propertyObject3);
                }
            }
            else if (this is IPropertyDefault propertyDefault3 && propertyDefault3.HasDefaultValue("UseCustomTextAlignment"))
            {
                // As with TextMode, a null default leaves UseCustomTextAlignment unchanged.
                object defaultValue3 = propertyDefault3.GetDefaultValue("UseCustomTextAlignment");
                if (defaultValue3 is bool)
                {
                    bool useCustomTextAlignment2 = (bool)defaultValue3;
                    UseCustomTextAlignment = useCustomTextAlignment2;
                }
                else if (defaultValue3 != null)
                {
                    UseCustomTextAlignment = __converter.ChangeType<bool>(defaultValue3);
                }
            }
            else
            {
                UseCustomTextAlignment = false;
            }

            object propertyObject4 = __store.GetPropertyObject("TextAlignment");
            if (propertyObject4 != null)
            {
                if (propertyObject4 is TextAlignment)
                {
                    TextAlignment textAlignment = (TextAlignment)propertyObject4;
                    TextAlignment = textAlignment;
                }
                else
                {
                    TextAlignment = __converter.ChangeType<TextAlignment>(propertyObject4);
                }
            }
            else if (this is IPropertyDefault propertyDefault4 && propertyDefault4.HasDefaultValue("TextAlignment"))
            {
                object defaultValue4 = propertyDefault4.GetDefaultValue("TextAlignment");
                if (defaultValue4 is TextAlignment)
                {
                    TextAlignment textAlignment2 = (TextAlignment)defaultValue4;
                    TextAlignment = textAlignment2;
                }
                else if (defaultValue4 != null)
                {
                    TextAlignment = __converter.ChangeType<TextAlignment>(defaultValue4);
                }
            }
            else
            {
                TextAlignment = TextAlignment.Left;
            }

            // A missing or non-tree "Font" entry becomes an empty tree, so Font's own loader still
            // runs and applies its fallbacks. The load is skipped only when Font is null.
            ZallaRen.Common.Collections.ImmutableSearchTree<string, object> __store2 = __store.GetPropertyObject("Font") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
            FontProperties font = Font;
            if (font != null)
            {
                new AnalysisChannelProperties("Font", __store2 ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord(font, __converter, __factory);
            }

            // Source properties have no default step: an absent entry sets them to null, which
            // removes any variable binding on the instance.
            object propertyObject5 = __store.GetPropertyObject("TextModeSource");
            if (propertyObject5 != null)
            {
                if (propertyObject5 is string)
                {
                    TextModeSource = (string)propertyObject5;
                }
                else
                {
                    TextModeSource = __converter.ChangeType<string>(propertyObject5);
                }
            }
            else
            {
                TextModeSource = null;
            }

            object propertyObject6 = __store.GetPropertyObject("TextSource");
            if (propertyObject6 != null)
            {
                if (propertyObject6 is string)
                {
                    TextSource = (string)propertyObject6;
                }
                else
                {
                    TextSource = __converter.ChangeType<string>(propertyObject6);
                }
            }
            else
            {
                TextSource = null;
            }

            // Alignment source is loaded last among the properties, before the optional
            // IManuscriptPropertiesState callback signals that setting is finished.
            object propertyObject7 = __store.GetPropertyObject("TextAlignmentSource");
            if (propertyObject7 != null)
            {
                if (propertyObject7 is string)
                {
                    TextAlignmentSource = (string)propertyObject7;
                }
                else
                {
                    TextAlignmentSource = __converter.ChangeType<string>(propertyObject7);
                }
            }
            else
            {
                TextAlignmentSource = null;
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
