using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;
using System;
using System.Reflection;
using System.Windows.Media;


namespace ZallaRen.AnalyticsProperties.Analyses
{
    /// <summary>
    /// Abstract, so every instance is a derived type; the methods below handle only the properties
    /// declared in this class and pass everything else to the base class calls they start with.
    /// </summary>
    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public abstract class ChartPropertiesBase : VariableProperties
    {
        #region Constructors and Destructors

        /// <summary>
        /// Runs once, before the first instance is created or a static member is used, so the
        /// variable handler is registered with ManuscriptUtilities ahead of the first use of this
        /// type.
        /// </summary>
        static ChartPropertiesBase()
        {
            // Registers under the type argument ChartPropertiesBase; ApplyVariablesGenerated is
            // static and works only on the store, variables and converter it is handed, never on
            // an instance.
            ManuscriptUtilities.RegisterApplyVariables<ChartPropertiesBase>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Protected and empty: fields start at their CLR defaults (false, null, enum zero), with
        /// m_localeName already an empty string from its initializer; nested objects stay null
        /// until LoadRecordFromStoreGenerated or a setter fills them.
        /// </summary>
        protected ChartPropertiesBase()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Stored apart from DefaultFontFamily; ApplyTo and LoadRecordFromStoreGenerated treat the
        /// flag and the font as two independent values, and no code in this class reads one while
        /// setting the other.
        /// </summary>
        [ManuscriptProperty("Use custom default font family", Default = false, IsPinning = true)]
        public bool UseCustomDefaultFontFamily { get { return m_useCustomDefaultFontFamily; } set { UpdateProperty(ref m_useCustomDefaultFontFamily, value); } }

        /// <summary>
        /// The Field "Family" here is the field name ApplyVariablesGenerated passes to
        /// ValueFromField when DefaultFontFamilySource binds this property to a document variable.
        /// When neither the store nor a default supplies a value, loading converts the string
        /// "Arial" through the converter, matching the attribute's Default.
        /// </summary>
        [ManuscriptProperty("Chart font", Default = "Arial"), ManuscriptVariable(Field = "Family")]
        public FontFamily DefaultFontFamily { get { return m_defaultFontFamily; } set { UpdateProperty(ref m_defaultFontFamily, value); } }

        /// <summary>
        /// Initialised to an empty string so LocaleName reads "" on a new instance before anything
        /// is loaded or set.
        /// </summary>
        private string m_localeName = string.Empty;

        /// <summary>
        /// Independent of LocaleName in the same way UseCustomDefaultFontFamily is independent of
        /// the font.
        /// </summary>
        [ManuscriptProperty("Use custom locale name", Default = false, IsPinning = true)]
        public bool UseCustomLocaleName { get { return m_useCustomLocaleName; } set { UpdateProperty(ref m_useCustomLocaleName, value); } }

        /// <summary>
        /// The getter turns a null or empty field into string.Empty, writing the field directly
        /// rather than through UpdateProperty, so readers never see null: after LocaleName = null,
        /// reading it returns "". A document variable named by LocaleNameSource can replace the
        /// stored value.
        /// </summary>
        [ManuscriptProperty("Chart formatting locale name", Default = "")]
        public string LocaleName { get { if (string.IsNullOrEmpty(m_localeName)) m_localeName = string.Empty; return m_localeName; } set { UpdateProperty(ref m_localeName, value); } }

        /// <summary>
        /// None of the UseCustom flags has a Source property, so this class never lets a document
        /// variable change them.
        /// </summary>
        [ManuscriptProperty("Use custom use thousand separator", Default = false, IsPinning = true)]
        public bool UseCustomUseThousandSeparator { get { return m_useCustomThousandSeparator; } set { UpdateProperty(ref m_useCustomThousandSeparator, value); } }

        /// <summary>
        /// Can be driven by the document variable named in UseThousandSeparatorSource; loading
        /// falls back to false when no value or default exists.
        /// </summary>
        [ManuscriptProperty("Use thousand separator", Default = false)]
        public bool UseThousandSeparator { get { return m_useThousandSeparator; } set { UpdateProperty(ref m_useThousandSeparator, value); } }

        /// <summary>
        /// Nested settings objects: each loads from its own sub-store under the property name, is
        /// created through the record factory when null, and in ApplyTo is copied through
        /// ApplyProperties2 into the target's own object rather than by assigning the reference.
        /// </summary>
        [ManuscriptNestedProperty]
        public LocalizedFrequencyNameProperties FrequencyName { get { return m_frequencyName; } set { UpdateProperty(ref m_frequencyName, value); } }

        [ManuscriptNestedProperty]
        public MagnitudeNameProperties MagnitudeName { get { return m_magnitudeName; } set { UpdateProperty(ref m_magnitudeName, value); } }

        [ManuscriptNestedProperty]
        public BorderProperties Border { get { return m_border; } set { UpdateProperty(ref m_border, value); } }

        [ManuscriptNestedProperty]
        public MainTitleProperties MainTitle { get { return m_mainTitle; } set { UpdateProperty(ref m_mainTitle, value); } }

        /// <summary>
        /// The four subtitles share one type, SubtitleProperties, and are told apart only by the
        /// name string used as their store key, factory name and filter name.
        /// </summary>
        [ManuscriptNestedProperty]
        public SubtitleProperties SubtitleTop { get { return m_subtitleTop; } set { UpdateProperty(ref m_subtitleTop, value); } }
        [ManuscriptNestedProperty]
        public SubtitleProperties SubtitleLeft { get { return m_subtitleLeft; } set { UpdateProperty(ref m_subtitleLeft, value); } }
        [ManuscriptNestedProperty]
        public SubtitleProperties SubtitleRight { get { return m_subtitleRight; } set { UpdateProperty(ref m_subtitleRight, value); } }
        [ManuscriptNestedProperty]
        public SubtitleProperties SubtitleBottom { get { return m_subtitleBottom; } set { UpdateProperty(ref m_subtitleBottom, value); } }


        [ManuscriptNestedProperty]
        public CopyrightProperties Copyright { get { return m_copyright; } set { UpdateProperty(ref m_copyright, value); } }

        [ManuscriptNestedProperty]
        public LegendProperties Legend { get { return m_legend; } set { UpdateProperty(ref m_legend, value); } }

        /// <summary>
        /// When neither the store nor IPropertyDefault supplies a value, loading assigns the enum
        /// value 0; a document variable named by DataLanguageSource can override the stored value.
        /// </summary>
        [ManuscriptProperty("Chart database language", Default = Language.English)]
        public Language DataLanguage { get { return m_dataLanguage; } set { UpdateProperty(ref m_dataLanguage, value); } }


        #endregion

        #region Methods

        /// <summary>
        /// Rewrites the store, not an instance, so variable-bound properties take the current
        /// values of document variables. It first runs the handling for properties of
        /// VariableProperties, then, for each nested property found in the store, applies variables
        /// with the nested type and writes the nested object's updated store back under the same
        /// key, and last resolves the four Source keys of this class. A Source counts only when it
        /// starts with "Variable\\" and is looked up in __variables by its full text.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            // Covers properties known to VariableProperties in the same store; this class's own
            // properties are handled by the blocks below.
            ManuscriptUtilities.ApplyVariables(typeof(VariableProperties), __store, __variables, __converter);
            {
                ManuscriptPropertiesBase __nested;
                // When TryGetNestedProperty returns false nothing is written for this key and the
                // store keeps what it had.
                if (__store.TryGetNestedProperty("FrequencyName", out __nested))
                {
                    // Passes the declared nested type, so variables are matched against that
                    // type's own properties rather than this class's.
                    __nested.ApplyVariables(typeof(LocalizedFrequencyNameProperties), __variables, __converter);
                    // Writes the nested object's updated store back under its key; without this
                    // the variable values applied to it would not reach the parent store. The cast
                    // throws InvalidCastException if the nested store is not an
                    // ImmutableSearchTree.
                    __store.StoreProperty("FrequencyName", (ZallaRen.Common.Collections.ImmutableSearchTree<string, object>) __nested.ManuscriptPropertyStore);
                }
            }
            {
                ManuscriptPropertiesBase __nested;
                if (__store.TryGetNestedProperty("MagnitudeName", out __nested))
                {
                    __nested.ApplyVariables(typeof(MagnitudeNameProperties), __variables, __converter);
                    __store.StoreProperty("MagnitudeName", (ZallaRen.Common.Collections.ImmutableSearchTree<string, object>) __nested.ManuscriptPropertyStore);
                }
            }
            {
                ManuscriptPropertiesBase __nested;
                if (__store.TryGetNestedProperty("Border", out __nested))
                {
                    __nested.ApplyVariables(typeof(BorderProperties), __variables, __converter);
                    __store.StoreProperty("Border", (ZallaRen.Common.Collections.ImmutableSearchTree<string, object>) __nested.ManuscriptPropertyStore);
                }
            }
            {
                ManuscriptPropertiesBase __nested;
                if (__store.TryGetNestedProperty("MainTitle", out __nested))
                {
                    __nested.ApplyVariables(typeof(MainTitleProperties), __variables, __converter);
                    __store.StoreProperty("MainTitle", (ZallaRen.Common.Collections.ImmutableSearchTree<string, object>) __nested.ManuscriptPropertyStore);
                }
            }
            {
                // The four subtitle blocks pass the same type, SubtitleProperties, and differ only
                // in the key.
                ManuscriptPropertiesBase __nested;
                if (__store.TryGetNestedProperty("SubtitleTop", out __nested))
                {
                    __nested.ApplyVariables(typeof(SubtitleProperties), __variables, __converter);
                    __store.StoreProperty("SubtitleTop", (ZallaRen.Common.Collections.ImmutableSearchTree<string, object>) __nested.ManuscriptPropertyStore);
                }
            } {
                    ManuscriptPropertiesBase __nested;
                    if (__store.TryGetNestedProperty("SubtitleLeft", out __nested))
                    {
                        __nested.ApplyVariables(typeof(SubtitleProperties), __variables, __converter);
                        __store.StoreProperty("SubtitleLeft", (ZallaRen.Common.Collections.ImmutableSearchTree<string, object>) __nested.ManuscriptPropertyStore);
                    }
                } {
                        ManuscriptPropertiesBase __nested;
                        if (__store.TryGetNestedProperty("SubtitleRight", out __nested))
                        {
                            __nested.ApplyVariables(typeof(SubtitleProperties), __variables, __converter);
                            __store.StoreProperty("SubtitleRight", (ZallaRen.Common.Collections.ImmutableSearchTree<string, object>) __nested.ManuscriptPropertyStore);
                        }
                    } {
                            ManuscriptPropertiesBase __nested;
                            if (__store.TryGetNestedProperty("SubtitleBottom", out __nested))
                            {
                                __nested.ApplyVariables(typeof(SubtitleProperties), __variables, __converter);
                                __store.StoreProperty("SubtitleBottom", (ZallaRen.Common.Collections.ImmutableSearchTree<string, object>) __nested.ManuscriptPropertyStore);
                            }
                        }
            {
                ManuscriptPropertiesBase __nested;
                if (__store.TryGetNestedProperty("Copyright", out __nested))
                {
                    __nested.ApplyVariables(typeof(CopyrightProperties), __variables, __converter);
                    __store.StoreProperty("Copyright", (ZallaRen.Common.Collections.ImmutableSearchTree<string, object>) __nested.ManuscriptPropertyStore);
                }
            }
            {
                ManuscriptPropertiesBase __nested;
                if (__store.TryGetNestedProperty("Legend", out __nested))
                {
                    __nested.ApplyVariables(typeof(LegendProperties), __variables, __converter);
                    __store.StoreProperty("Legend", (ZallaRen.Common.Collections.ImmutableSearchTree<string, object>) __nested.ManuscriptPropertyStore);
                }
            }
            {
                // A null Source means DefaultFontFamily is not bound to a variable, and the stored
                // font is kept as is.
                var __sourceGuid = __store.GetProperty<string>("DefaultFontFamilySource", null);
                // Ordinal, case-sensitive match on the prefix "Variable\\", which is one backslash
                // at run time; a Source without this prefix is neither resolved nor cleared.
                if (__sourceGuid != null && __sourceGuid.StartsWith("Variable\\", System.StringComparison.Ordinal))
                {
                    DocumentVariable __variable;
                    // The whole Source text, prefix included, is the dictionary key. If no
                    // variable has that key the Source is set to null, dropping the binding, while
                    // DefaultFontFamily keeps whatever the store already holds. Example: a Source
                    // "Variable\\Font" missing from __variables leaves DefaultFontFamilySource
                    // null and the font unchanged.
                    if (!__variables.TryGetValue(__sourceGuid, out __variable))
                        __store.StoreProperty("DefaultFontFamilySource", null);
                    else
                    {
                        // Asks the variable for a FontFamily from its "Family" field, the field
                        // named in this property's ManuscriptVariable attribute.
                        object __variableValue = __variable.ValueFromField(typeof(System.Windows.Media.FontFamily), "Family");
                        // A null value leaves both the font and its Source untouched.
                        if (__variableValue != null)
                        {
                            // Values of any other type go through __converter; a conversion that
                            // throws is not caught here and leaves the method.
                            if (!(__variableValue is System.Windows.Media.FontFamily))
                                __variableValue = __converter.ChangeType(typeof(System.Windows.Media.FontFamily), __variableValue);
                            // Only the value key is written; the Source stays in place, so the
                            // binding is resolved again the next time variables are applied.
                            __store.StoreProperty("DefaultFontFamily", __variableValue);
                        }
                    }
                }
            }
            {
                // Same steps as the font block, for LocaleName; the variable is asked with a null
                // field name, since this property names no ManuscriptVariable field.
                var __sourceGuid = __store.GetProperty<string>("LocaleNameSource", null);
                if (__sourceGuid != null && __sourceGuid.StartsWith("Variable\\", System.StringComparison.Ordinal))
                {
                    DocumentVariable __variable;
                    if (!__variables.TryGetValue(__sourceGuid, out __variable))
                        __store.StoreProperty("LocaleNameSource", null);
                    else
                    {
                        object __variableValue = __variable.ValueFromField(typeof(string), null);
                        if (__variableValue != null)
                        {
                            if (!(__variableValue is string))
                                __variableValue = __converter.ChangeType(typeof(string), __variableValue);
                            __store.StoreProperty("LocaleName", __variableValue);
                        }
                    }
                }
            }
            {
                // Same steps for UseThousandSeparator; the value is stored as a boxed bool after
                // conversion if needed.
                var __sourceGuid = __store.GetProperty<string>("UseThousandSeparatorSource", null);
                if (__sourceGuid != null && __sourceGuid.StartsWith("Variable\\", System.StringComparison.Ordinal))
                {
                    DocumentVariable __variable;
                    if (!__variables.TryGetValue(__sourceGuid, out __variable))
                        __store.StoreProperty("UseThousandSeparatorSource", null);
                    else
                    {
                        object __variableValue = __variable.ValueFromField(typeof(bool), null);
                        if (__variableValue != null)
                        {
                            if (!(__variableValue is bool))
                                __variableValue = __converter.ChangeType(typeof(bool), __variableValue);
                            __store.StoreProperty("UseThousandSeparator", __variableValue);
                        }
                    }
                }
            }
            {
                // Same steps for DataLanguage, converting to the Language enum when the variable
                // returns another type.
                var __sourceGuid = __store.GetProperty<string>("DataLanguageSource", null);
                if (__sourceGuid != null && __sourceGuid.StartsWith("Variable\\", System.StringComparison.Ordinal))
                {
                    DocumentVariable __variable;
                    if (!__variables.TryGetValue(__sourceGuid, out __variable))
                        __store.StoreProperty("DataLanguageSource", null);
                    else
                    {
                        object __variableValue = __variable.ValueFromField(typeof(ZallaRen.Common.Translations.Language), null);
                        if (__variableValue != null)
                        {
                            if (!(__variableValue is ZallaRen.Common.Translations.Language))
                                __variableValue = __converter.ChangeType(typeof(ZallaRen.Common.Translations.Language), __variableValue);
                            __store.StoreProperty("DataLanguage", __variableValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies this instance's settings onto target. The base class copies its own properties
        /// first; if target is not a ChartPropertiesBase the method stops there. Otherwise scalars
        /// and Source strings are assigned through the target's public setters, and each nested
        /// object is copied into the target's nested object. filter receives this instance and the
        /// property name; when it is null every property is copied, and a false result leaves that
        /// target property unchanged.
        /// </summary>
        public override void ApplyTo(VariableProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            #region Sanity Checks
            // Checked before the base call, so a null target fails here with ArgumentNullException
            // and nothing is copied.
            if (target == null) throw new ArgumentNullException("target");
            #endregion
            base.ApplyTo(target, recordFactory, filter);
            // A target of another VariableProperties type receives only what base.ApplyTo copied.
            var __target = target as ChartPropertiesBase;
            if (__target == null)
                return;
            // Each copied scalar goes through the target's setter and so through its
            // UpdateProperty call.
            if (filter == null || filter(this, "UseCustomDefaultFontFamily"))
                __target.UseCustomDefaultFontFamily = UseCustomDefaultFontFamily;
            if (filter == null || filter(this, "DefaultFontFamily"))
                __target.DefaultFontFamily = DefaultFontFamily;
            if (filter == null || filter(this, "UseCustomLocaleName"))
                __target.UseCustomLocaleName = UseCustomLocaleName;
            if (filter == null || filter(this, "LocaleName"))
                __target.LocaleName = LocaleName;
            if (filter == null || filter(this, "UseCustomUseThousandSeparator"))
                __target.UseCustomUseThousandSeparator = UseCustomUseThousandSeparator;
            if (filter == null || filter(this, "UseThousandSeparator"))
                __target.UseThousandSeparator = UseThousandSeparator;
            if (filter == null || filter(this, "DataLanguage"))
                __target.DataLanguage = DataLanguage;
            // Source strings are copied as they are, so the target is bound to the same variable
            // keys; nothing here resolves them against variables.
            if (filter == null || filter(this, "DefaultFontFamilySource"))
                __target.DefaultFontFamilySource = DefaultFontFamilySource;
            if (filter == null || filter(this, "LocaleNameSource"))
                __target.LocaleNameSource = LocaleNameSource;
            if (filter == null || filter(this, "UseThousandSeparatorSource"))
                __target.UseThousandSeparatorSource = UseThousandSeparatorSource;
            if (filter == null || filter(this, "DataLanguageSource"))
                __target.DataLanguageSource = DataLanguageSource;
            // The filter is asked once for the whole nested object, and the same filter is then
            // passed on to ApplyProperties2.
            if (filter == null || filter(this, "FrequencyName"))
            {
                var __sourceValue = FrequencyName;
                // A null nested object on the source throws ArgumentException, while a null one on
                // the target is filled in. LoadRecordFromStoreGenerated leaves a nested property
                // null when the factory returns null, and such an instance fails here when used as
                // the source.
                if (__sourceValue == null) throw new ArgumentException("Nested property 'FrequencyName' in source must not be null.");
                var __targetValue = __target.FrequencyName;
                if (__targetValue == null)
                {
                    // A missing target object is first requested from recordFactory with the type,
                    // property name and source object; when the factory returns null, a new
                    // instance from the parameterless constructor is used. recordFactory must
                    // therefore be non-null whenever a target nested object is null.
                    __targetValue = (LocalizedFrequencyNameProperties) recordFactory.Create(typeof(LocalizedFrequencyNameProperties), "FrequencyName", __sourceValue) ?? new LocalizedFrequencyNameProperties();
                    // Assigned before copying, so the members written by ApplyProperties2 land in
                    // the object the target holds.
                    __target.FrequencyName = __targetValue;
                }
                // Copies the nested members from the source object into the target object.
                ManuscriptUtilities.ApplyProperties2(__sourceValue, __targetValue, recordFactory, filter);
            }
            if (filter == null || filter(this, "MagnitudeName"))
            {
                var __sourceValue = MagnitudeName;
                if (__sourceValue == null) throw new ArgumentException("Nested property 'MagnitudeName' in source must not be null.");
                var __targetValue = __target.MagnitudeName;
                if (__targetValue == null)
                {
                    __targetValue = (MagnitudeNameProperties) recordFactory.Create(typeof(MagnitudeNameProperties), "MagnitudeName", __sourceValue) ?? new MagnitudeNameProperties();
                    __target.MagnitudeName = __targetValue;
                }
                ManuscriptUtilities.ApplyProperties2(__sourceValue, __targetValue, recordFactory, filter);
            }
            if (filter == null || filter(this, "Border"))
            {
                var __sourceValue = Border;
                if (__sourceValue == null) throw new ArgumentException("Nested property 'Border' in source must not be null.");
                var __targetValue = __target.Border;
                if (__targetValue == null)
                {
                    __targetValue = (BorderProperties) recordFactory.Create(typeof(BorderProperties), "Border", __sourceValue) ?? new BorderProperties();
                    __target.Border = __targetValue;
                }
                ManuscriptUtilities.ApplyProperties2(__sourceValue, __targetValue, recordFactory, filter);
            }
            if (filter == null || filter(this, "MainTitle"))
            {
                var __sourceValue = MainTitle;
                if (__sourceValue == null) throw new ArgumentException("Nested property 'MainTitle' in source must not be null.");
                var __targetValue = __target.MainTitle;
                if (__targetValue == null)
                {
                    __targetValue = (MainTitleProperties) recordFactory.Create(typeof(MainTitleProperties), "MainTitle", __sourceValue) ?? new MainTitleProperties();
                    __target.MainTitle = __targetValue;
                }
                ManuscriptUtilities.ApplyProperties2(__sourceValue, __targetValue, recordFactory, filter);
            }
            // Subtitle blocks repeat the pattern, each creating SubtitleProperties under its own
            // position name.
            if (filter == null || filter(this, "SubtitleTop"))
            {
                var __sourceValue = SubtitleTop;
                if (__sourceValue == null) throw new ArgumentException("Nested property 'SubtitleTop' in source must not be null.");
                var __targetValue = __target.SubtitleTop;
                if (__targetValue == null)
                {
                    __targetValue = (SubtitleProperties) recordFactory.Create(typeof(SubtitleProperties), "SubtitleTop", __sourceValue) ?? new SubtitleProperties();
                    __target.SubtitleTop = __targetValue;
                }
                ManuscriptUtilities.ApplyProperties2(__sourceValue, __targetValue, recordFactory, filter);
            }
            if (filter == null || filter(this, "SubtitleLeft"))
            {
                var __sourceValue = SubtitleLeft;
                if (__sourceValue == null) throw new ArgumentException("Nested property 'SubtitleLeft' in source must not be null.");
                var __targetValue = __target.SubtitleLeft;
                if (__targetValue == null)
                {
                    __targetValue = (SubtitleProperties) recordFactory.Create(typeof(SubtitleProperties), "SubtitleLeft", __sourceValue) ?? new SubtitleProperties();
                    __target.SubtitleLeft = __targetValue;
                }
                ManuscriptUtilities.ApplyProperties2(__sourceValue, __targetValue, recordFactory, filter);
            }
            if (filter == null || filter(this, "SubtitleRight"))
            {
                var __sourceValue = SubtitleRight;
                if (__sourceValue == null) throw new ArgumentException("Nested property 'SubtitleRight' in source must not be null.");
                var __targetValue = __target.SubtitleRight;
                if (__targetValue == null)
                {
                    __targetValue = (SubtitleProperties) recordFactory.Create(typeof(SubtitleProperties), "SubtitleRight", __sourceValue) ?? new SubtitleProperties();
                    __target.SubtitleRight = __targetValue;
                }
                ManuscriptUtilities.ApplyProperties2(__sourceValue, __targetValue, recordFactory, filter);
            }
            if (filter == null || filter(this, "SubtitleBottom"))
            {
                var __sourceValue = SubtitleBottom;
                if (__sourceValue == null) throw new ArgumentException("Nested property 'SubtitleBottom' in source must not be null.");
                var __targetValue = __target.SubtitleBottom;
                if (__targetValue == null)
                {
                    __targetValue = (SubtitleProperties) recordFactory.Create(typeof(SubtitleProperties), "SubtitleBottom", __sourceValue) ?? new SubtitleProperties();
                    __target.SubtitleBottom = __targetValue;
                }
                ManuscriptUtilities.ApplyProperties2(__sourceValue, __targetValue, recordFactory, filter);
            }
            if (filter == null || filter(this, "Copyright"))
            {
                var __sourceValue = Copyright;
                if (__sourceValue == null) throw new ArgumentException("Nested property 'Copyright' in source must not be null.");
                var __targetValue = __target.Copyright;
                if (__targetValue == null)
                {
                    __targetValue = (CopyrightProperties) recordFactory.Create(typeof(CopyrightProperties), "Copyright", __sourceValue) ?? new CopyrightProperties();
                    __target.Copyright = __targetValue;
                }
                ManuscriptUtilities.ApplyProperties2(__sourceValue, __targetValue, recordFactory, filter);
            }
            if (filter == null || filter(this, "Legend"))
            {
                var __sourceValue = Legend;
                if (__sourceValue == null) throw new ArgumentException("Nested property 'Legend' in source must not be null.");
                var __targetValue = __target.Legend;
                if (__targetValue == null)
                {
                    __targetValue = (LegendProperties) recordFactory.Create(typeof(LegendProperties), "Legend", __sourceValue) ?? new LegendProperties();
                    __target.Legend = __targetValue;
                }
                ManuscriptUtilities.ApplyProperties2(__sourceValue, __targetValue, recordFactory, filter);
            }
        }

        /// <summary>
        /// Loads the instance from a store.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, ZallaRen.AnalyticsProperties.IRecordFactory __factory)
        {
            // Loads the base class properties first. Each scalar below is resolved in three steps:
            // the store value, converted when not already of the property's type; else, when this
            // instance implements IPropertyDefault and has a default for the name, that default;
            // else a fixed fallback. Nested objects then load from their sub-stores, the Source
            // strings follow, and last an instance implementing IManuscriptPropertiesState is told
            // that setting is done.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            {
                // A null result sends the code to the default lookup; a stored false is a non-null
                // boxed bool and is used directly.
                var __propertyValue = __store.GetPropertyObject("UseCustomDefaultFontFamily");
                if (__propertyValue != null)
                {
                    if (__propertyValue is bool)
                        UseCustomDefaultFontFamily = (bool) __propertyValue;
                    else
                        UseCustomDefaultFontFamily = __converter.ChangeType<bool>(__propertyValue);
                }
                else if (this is IPropertyDefault && ((IPropertyDefault) this).HasDefaultValue("UseCustomDefaultFontFamily"))
                {
                    // For bool properties a null default leaves the current value unchanged, as no
                    // branch handles it; the fallback false applies only when no default exists at
                    // all.
                    var __defaultValue = ((IPropertyDefault) this).GetDefaultValue("UseCustomDefaultFontFamily");
                    if (__defaultValue is bool)
                        UseCustomDefaultFontFamily = (bool) __defaultValue;
                    else if (__defaultValue != null)
                        UseCustomDefaultFontFamily = __converter.ChangeType<bool>(__defaultValue);
                }
                else
                    UseCustomDefaultFontFamily = false;
            }
            {
                // A stored value that is not already a FontFamily goes through the converter; with
                // no value and no default the string "Arial" is converted instead.
                var __propertyValue = __store.GetPropertyObject("DefaultFontFamily");
                if (__propertyValue != null)
                {
                    var __convertedValue = __propertyValue as System.Windows.Media.FontFamily;
                    if (__convertedValue != null)
                        DefaultFontFamily = __convertedValue;
                    else
                        DefaultFontFamily = __converter.ChangeType<System.Windows.Media.FontFamily>(__propertyValue);
                }
                else if (this is IPropertyDefault && ((IPropertyDefault) this).HasDefaultValue("DefaultFontFamily"))
                {
                    // Unlike the bool blocks, a null default is assigned here, making
                    // DefaultFontFamily null.
                    var __defaultValue = ((IPropertyDefault) this).GetDefaultValue("DefaultFontFamily");
                    var __convertedValue = __defaultValue as System.Windows.Media.FontFamily;
                    if (__convertedValue != null)
                        DefaultFontFamily = __convertedValue;
                    else if (__defaultValue != null)
                        DefaultFontFamily = __converter.ChangeType<System.Windows.Media.FontFamily>(__defaultValue);
                    else
                        DefaultFontFamily = null;
                }
                else
                    DefaultFontFamily = __converter.ChangeType<System.Windows.Media.FontFamily>("Arial");
            }
            {
                var __propertyValue = __store.GetPropertyObject("UseCustomLocaleName");
                if (__propertyValue != null)
                {
                    if (__propertyValue is bool)
                        UseCustomLocaleName = (bool) __propertyValue;
                    else
                        UseCustomLocaleName = __converter.ChangeType<bool>(__propertyValue);
                }
                else if (this is IPropertyDefault && ((IPropertyDefault) this).HasDefaultValue("UseCustomLocaleName"))
                {
                    var __defaultValue = ((IPropertyDefault) this).GetDefaultValue("UseCustomLocaleName");
                    if (__defaultValue is bool)
                        UseCustomLocaleName = (bool) __defaultValue;
                    else if (__defaultValue != null)
                        UseCustomLocaleName = __converter.ChangeType<bool>(__defaultValue);
                }
                else
                    UseCustomLocaleName = false;
            }
            {
                // Same rules for LocaleName; a null default stores null, which the getter then
                // reports as an empty string, and the final fallback is "".
                var __propertyValue = __store.GetPropertyObject("LocaleName");
                if (__propertyValue != null)
                {
                    var __convertedValue = __propertyValue as string;
                    if (__convertedValue != null)
                        LocaleName = __convertedValue;
                    else
                        LocaleName = __converter.ChangeType<string>(__propertyValue);
                }
                else if (this is IPropertyDefault && ((IPropertyDefault) this).HasDefaultValue("LocaleName"))
                {
                    var __defaultValue = ((IPropertyDefault) this).GetDefaultValue("LocaleName");
                    var __convertedValue = __defaultValue as string;
                    if (__convertedValue != null)
                        LocaleName = __convertedValue;
                    else if (__defaultValue != null)
                        LocaleName = __converter.ChangeType<string>(__defaultValue);
                    else
                        LocaleName = null;
                }
                else
                    LocaleName = "";
            }
            {
                var __propertyValue = __store.GetPropertyObject("UseCustomUseThousandSeparator");
                if (__propertyValue != null)
                {
                    if (__propertyValue is bool)
                        UseCustomUseThousandSeparator = (bool) __propertyValue;
                    else
                        UseCustomUseThousandSeparator = __converter.ChangeType<bool>(__propertyValue);
                }
                else if (this is IPropertyDefault && ((IPropertyDefault) this).HasDefaultValue("UseCustomUseThousandSeparator"))
                {
                    var __defaultValue = ((IPropertyDefault) this).GetDefaultValue("UseCustomUseThousandSeparator");
                    if (__defaultValue is bool)
                        UseCustomUseThousandSeparator = (bool) __defaultValue;
                    else if (__defaultValue != null)
                        UseCustomUseThousandSeparator = __converter.ChangeType<bool>(__defaultValue);
                }
                else
                    UseCustomUseThousandSeparator = false;
            }
            {
                var __propertyValue = __store.GetPropertyObject("UseThousandSeparator");
                if (__propertyValue != null)
                {
                    if (__propertyValue is bool)
                        UseThousandSeparator = (bool) __propertyValue;
                    else
                        UseThousandSeparator = __converter.ChangeType<bool>(__propertyValue);
                }
                else if (this is IPropertyDefault && ((IPropertyDefault) this).HasDefaultValue("UseThousandSeparator"))
                {
                    var __defaultValue = ((IPropertyDefault) this).GetDefaultValue("UseThousandSeparator");
                    if (__defaultValue is bool)
                        UseThousandSeparator = (bool) __defaultValue;
                    else if (__defaultValue != null)
                        UseThousandSeparator = __converter.ChangeType<bool>(__defaultValue);
                }
                else
                    UseThousandSeparator = false;
            }
            {
                // An enum value in the store is unboxed directly and anything else is converted; a
                // null default leaves DataLanguage unchanged, and with no value and no default it
                // becomes the enum value 0.
                var __propertyValue = __store.GetPropertyObject("DataLanguage");
                if (__propertyValue != null)
                {
                    if (__propertyValue is ZallaRen.Common.Translations.Language)
                        DataLanguage = (ZallaRen.Common.Translations.Language) __propertyValue;
                    else
                        DataLanguage = __converter.ChangeType<ZallaRen.Common.Translations.Language>(__propertyValue);
                }
                else if (this is IPropertyDefault && ((IPropertyDefault) this).HasDefaultValue("DataLanguage"))
                {
                    var __defaultValue = ((IPropertyDefault) this).GetDefaultValue("DataLanguage");
                    if (__defaultValue is ZallaRen.Common.Translations.Language)
                        DataLanguage = (ZallaRen.Common.Translations.Language) __defaultValue;
                    else if (__defaultValue != null)
                        DataLanguage = __converter.ChangeType<ZallaRen.Common.Translations.Language>(__defaultValue);
                }
                else
                    DataLanguage = 0;
            }
            {
                // The sub-store is taken only if it is an ImmutableSearchTree; a missing key or a
                // value of another type is replaced by the Empty tree, so the nested object is
                // then loaded from an empty store.
                var __nestedStore = __store.GetPropertyObject("FrequencyName") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                var __nestedObject = FrequencyName;
                // An existing nested object is reloaded in place by an AnalysisChannelProperties
                // wrapper carrying the name and sub-store; the reference itself is not replaced.
                if (__nestedObject != null)
                    new AnalysisChannelProperties("FrequencyName", __nestedStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedObject, __converter, __factory);
                else
                {
                    // With no nested object yet, the wrapper is built first and handed to the
                    // factory, so the factory sees the sub-store while creating the object.
                    var __includedStore = new AnalysisChannelProperties("FrequencyName", __nestedStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                    var __createdObject = (LocalizedFrequencyNameProperties) __factory.Create(typeof(LocalizedFrequencyNameProperties), "FrequencyName", __includedStore);
                    // When the factory returns null the property stays null, and ApplyTo with this
                    // instance as source then throws when it reaches this property.
                    if (__createdObject != null)
                    {
                        // Loaded before being assigned, so the setter receives an already
                        // populated object.
                        __includedStore.LoadRecord(__createdObject, __converter, __factory);
                        FrequencyName = __createdObject;
                    }
                }
            } {
                        // Same load-in-place or create pattern for MagnitudeName, under its own
                        // key.
                        var __nestedStore = __store.GetPropertyObject("MagnitudeName") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                        var __nestedObject = MagnitudeName;
                        if (__nestedObject != null)
                            new AnalysisChannelProperties("MagnitudeName", __nestedStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedObject, __converter, __factory);
                        else
                        {
                            var __includedStore = new AnalysisChannelProperties("MagnitudeName", __nestedStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                            var __createdObject = (MagnitudeNameProperties) __factory.Create(typeof(MagnitudeNameProperties), "MagnitudeName", __includedStore);
                            if (__createdObject != null)
                            {
                                __includedStore.LoadRecord(__createdObject, __converter, __factory);
                                MagnitudeName = __createdObject;
                            }
                        }
                    } {
                            var __nestedStore = __store.GetPropertyObject("Border") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                            var __nestedObject = Border;
                            if (__nestedObject != null)
                                new AnalysisChannelProperties("Border", __nestedStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedObject, __converter, __factory);
                            else
                            {
                                var __includedStore = new AnalysisChannelProperties("Border", __nestedStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                                var __createdObject = (BorderProperties) __factory.Create(typeof(BorderProperties), "Border", __includedStore);
                                if (__createdObject != null)
                                {
                                    __includedStore.LoadRecord(__createdObject, __converter, __factory);
                                    Border = __createdObject;
                                }
                            }
                        } {
                                var __nestedStore = __store.GetPropertyObject("MainTitle") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                                var __nestedObject = MainTitle;
                                if (__nestedObject != null)
                                    new AnalysisChannelProperties("MainTitle", __nestedStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedObject, __converter, __factory);
                                else
                                {
                                    var __includedStore = new AnalysisChannelProperties("MainTitle", __nestedStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                                    var __createdObject = (MainTitleProperties) __factory.Create(typeof(MainTitleProperties), "MainTitle", __includedStore);
                                    if (__createdObject != null)
                                    {
                                        __includedStore.LoadRecord(__createdObject, __converter, __factory);
                                        MainTitle = __createdObject;
                                    }
                                }
                            } {
                                    // Subtitles follow the same pattern, each created as
                                    // SubtitleProperties under its position name.
                                    var __nestedStore = __store.GetPropertyObject("SubtitleTop") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                                    var __nestedObject = SubtitleTop;
                                    if (__nestedObject != null)
                                        new AnalysisChannelProperties("SubtitleTop", __nestedStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedObject, __converter, __factory);
                                    else
                                    {
                                        var __includedStore = new AnalysisChannelProperties("SubtitleTop", __nestedStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                                        var __createdObject = (SubtitleProperties) __factory.Create(typeof(SubtitleProperties), "SubtitleTop", __includedStore);
                                        if (__createdObject != null)
                                        {
                                            __includedStore.LoadRecord(__createdObject, __converter, __factory);
                                            SubtitleTop = __createdObject;
                                        }
                                    }
                                } {
                                        var __nestedStore = __store.GetPropertyObject("SubtitleLeft") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                                        var __nestedObject = SubtitleLeft;
                                        if (__nestedObject != null)
                                            new AnalysisChannelProperties("SubtitleLeft", __nestedStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedObject, __converter, __factory);
                                        else
                                        {
                                            var __includedStore = new AnalysisChannelProperties("SubtitleLeft", __nestedStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                                            var __createdObject = (SubtitleProperties) __factory.Create(typeof(SubtitleProperties), "SubtitleLeft", __includedStore);
                                            if (__createdObject != null)
                                            {
                                                __includedStore.LoadRecord(__createdObject, __converter, __factory);
                                                SubtitleLeft = __createdObject;
                                            }
                                        }
                                    } {
                                            var __nestedStore = __store.GetPropertyObject("SubtitleRight") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                                            var __nestedObject = SubtitleRight;
                                            if (__nestedObject != null)
                                                new AnalysisChannelProperties("SubtitleRight", __nestedStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedObject, __converter, __factory);
                                            else
                                            {
                                                var __includedStore = new AnalysisChannelProperties("SubtitleRight", __nestedStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                                                var __createdObject = (SubtitleProperties) __factory.Create(typeof(SubtitleProperties), "SubtitleRight", __includedStore);
                                                if (__createdObject != null)
                                                {
                                                    __includedStore.LoadRecord(__createdObject, __converter, __factory);
                                                    SubtitleRight = __createdObject;
                                                }
                                            }
                                        } {
                                                var __nestedStore = __store.GetPropertyObject("SubtitleBottom") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                                                var __nestedObject = SubtitleBottom;
                                                if (__nestedObject != null)
                                                    new AnalysisChannelProperties("SubtitleBottom", __nestedStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedObject, __converter, __factory);
                                                else
                                                {
                                                    var __includedStore = new AnalysisChannelProperties("SubtitleBottom", __nestedStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                                                    var __createdObject = (SubtitleProperties) __factory.Create(typeof(SubtitleProperties), "SubtitleBottom", __includedStore);
                                                    if (__createdObject != null)
                                                    {
                                                        __includedStore.LoadRecord(__createdObject, __converter, __factory);
                                                        SubtitleBottom = __createdObject;
                                                    }
                                                }
                                            }
            {
                var __nestedStore = __store.GetPropertyObject("Copyright") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                var __nestedObject = Copyright;
                if (__nestedObject != null)
                    new AnalysisChannelProperties("Copyright", __nestedStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedObject, __converter, __factory);
                else
                {
                    var __includedStore = new AnalysisChannelProperties("Copyright", __nestedStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                    var __createdObject = (CopyrightProperties) __factory.Create(typeof(CopyrightProperties), "Copyright", __includedStore);
                    if (__createdObject != null)
                    {
                        __includedStore.LoadRecord(__createdObject, __converter, __factory);
                        Copyright = __createdObject;
                    }
                }
            }
            {
                var __nestedStore = __store.GetPropertyObject("Legend") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                var __nestedObject = Legend;
                if (__nestedObject != null)
                    new AnalysisChannelProperties("Legend", __nestedStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedObject, __converter, __factory);
                else
                {
                    var __includedStore = new AnalysisChannelProperties("Legend", __nestedStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                    var __createdObject = (LegendProperties) __factory.Create(typeof(LegendProperties), "Legend", __includedStore);
                    if (__createdObject != null)
                    {
                        __includedStore.LoadRecord(__createdObject, __converter, __factory);
                        Legend = __createdObject;
                    }
                }
            }
            {
                // Source strings skip the default lookup: an absent key means null, so the
                // property is not bound to a variable. Loading only stores them; resolving them
                // against variables happens in ApplyVariablesGenerated on the store.
                var __propertyValue = __store.GetPropertyObject("DefaultFontFamilySource");
                if (__propertyValue != null)
                {
                    var __convertedValue = __propertyValue as string;
                    if (__convertedValue != null)
                        DefaultFontFamilySource = __convertedValue;
                    else
                        DefaultFontFamilySource = __converter.ChangeType<string>(__propertyValue);
                }
                else
                    DefaultFontFamilySource = null;
            }
            {
                var __propertyValue = __store.GetPropertyObject("LocaleNameSource");
                if (__propertyValue != null)
                {
                    var __convertedValue = __propertyValue as string;
                    if (__convertedValue != null)
                        LocaleNameSource = __convertedValue;
                    else
                        LocaleNameSource = __converter.ChangeType<string>(__propertyValue);
                }
                else
                    LocaleNameSource = null;
            }
            {
                var __propertyValue = __store.GetPropertyObject("UseThousandSeparatorSource");
                if (__propertyValue != null)
                {
                    var __convertedValue = __propertyValue as string;
                    if (__convertedValue != null)
                        UseThousandSeparatorSource = __convertedValue;
                    else
                        UseThousandSeparatorSource = __converter.ChangeType<string>(__propertyValue);
                }
                else
                    UseThousandSeparatorSource = null;
            }
            {
                // Last Source loaded; after it, DoneSettingPropertiesFromSet runs only when this
                // instance implements IManuscriptPropertiesState, by which point every property of
                // this class has been set.
                var __propertyValue = __store.GetPropertyObject("DataLanguageSource");
                if (__propertyValue != null)
                {
                    var __convertedValue = __propertyValue as string;
                    if (__convertedValue != null)
                        DataLanguageSource = __convertedValue;
                    else
                        DataLanguageSource = __converter.ChangeType<string>(__propertyValue);
                }
                else
                    DataLanguageSource = null;
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

        #endregion

        #region Fields

        private bool m_useCustomLocaleName;

        /// <summary>
        /// Backs UseCustomUseThousandSeparator despite its shorter name.
        /// </summary>
        private bool m_useCustomThousandSeparator;

        private bool m_useThousandSeparator;

        private LocalizedFrequencyNameProperties m_frequencyName;

        private MagnitudeNameProperties m_magnitudeName;

        private BorderProperties m_border;

        private bool m_useCustomDefaultFontFamily;

        /// <summary>
        /// Null on a new instance; LoadRecordFromStoreGenerated or a setter supplies the font.
        /// </summary>
        private FontFamily m_defaultFontFamily;

        private CopyrightProperties m_copyright;

        private MainTitleProperties m_mainTitle;

        private LegendProperties m_legend;

        private SubtitleProperties m_subtitleTop;

        private SubtitleProperties m_subtitleLeft;

        private SubtitleProperties m_subtitleRight;

        private SubtitleProperties m_subtitleBottom;

        /// <summary>
        /// Starts at the enum value 0 on a new instance.
        /// </summary>
        private Language m_dataLanguage;

        #endregion


        #region variable source properties

        /// <summary>
        /// Holds the variable key that drives DefaultFontFamily, or null when unbound;
        /// ApplyVariablesGenerated resolves it only when it starts with "Variable\\" and clears it
        /// when no variable has that key.
        /// </summary>
        private string m_defaultFontFamilySource;
        /// <summary>
        /// Local property store source of property 'DefaultFontFamily'
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "DefaultFontFamily" })]
        public string DefaultFontFamilySource
        {
            get
            {
                return m_defaultFontFamilySource;
            }

            set
            {
                // Uses SetProperty, whereas the value properties above use UpdateProperty.
                SetProperty(ref m_defaultFontFamilySource, value);
            }
        }

        /// <summary>
        /// Variable key for LocaleName under the same rules; the variable's value is requested as a
        /// string with no field name.
        /// </summary>
        private string m_localeNameSource;
        /// <summary>
        /// Local property store source of property 'LocaleName'
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "LocaleName" })]
        public string LocaleNameSource
        {
            get
            {
                return m_localeNameSource;
            }

            set
            {
                SetProperty(ref m_localeNameSource, value);
            }
        }

        /// <summary>
        /// Variable key for UseThousandSeparator; the resolved value is converted to bool when
        /// needed.
        /// </summary>
        private string m_useThousandSeparatorSource;
        /// <summary>
        /// Local property store source of property 'UseThousandSeparator'
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "UseThousandSeparator" })]
        public string UseThousandSeparatorSource
        {
            get
            {
                return m_useThousandSeparatorSource;
            }

            set
            {
                SetProperty(ref m_useThousandSeparatorSource, value);
            }
        }

        /// <summary>
        /// Variable key for DataLanguage; the resolved value is converted to the Language enum when
        /// needed.
        /// </summary>
        private string m_dataLanguageSource;
        /// <summary>
        /// Local property store source of property 'DataLanguage'
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "DataLanguage" })]
        public string DataLanguageSource
        {
            get
            {
                return m_dataLanguageSource;
            }

            set
            {
                SetProperty(ref m_dataLanguageSource, value);
            }
        }
        #endregion
    }
}
