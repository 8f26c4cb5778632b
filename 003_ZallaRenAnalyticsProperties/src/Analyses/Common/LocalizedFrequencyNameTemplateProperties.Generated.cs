/*
 * Holds two display prefixes for quarterly and weekly frequency names, each paired with a source
 * string that can bind it to a document variable. The static constructor registers
 * ApplyVariablesGenerated, which resolves any source beginning with "Variable\" against the
 * supplied variables and writes the resolved text into the store under the matching prefix key.
 * LoadRecordFromStoreGenerated reads both prefix keys and both source keys from a
 * ManuscriptPropertiesBase store into this instance, falling back to defaults for missing
 * prefixes. ApplyTo copies the four values onto another instance, optionally filtered by property
 * name.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.Common
{
    using System;
    using System.Collections.Generic;
    using ZallaRen.Common;
    using ZallaRen.Common.Extensions;
    
    public partial class LocalizedFrequencyNameTemplateProperties : IGeneratedApplyProperties<global::ZallaRen.AnalyticsProperties.Analyses.Common.LocalizedFrequencyNameTemplateProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// Backing field for the quarterly source; null means no variable binding, which is also
        /// what LoadRecordFromStoreGenerated assigns when the store has no value for this key.
        /// </summary>
        private string m_quarterlyFrequencyPrefixSource;

        private string m_weeklyFrequencyPrefixSource;

        /// <summary>
        /// A static constructor runs once, before the first instance is created or any static
        /// member is used, so the variable-resolution routine is registered with
        /// ManuscriptUtilities before any instance of this type exists.
        /// </summary>
        static LocalizedFrequencyNameTemplateProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.Common.LocalizedFrequencyNameTemplateProperties>(ApplyVariablesGenerated);
        }
        
        /// <summary>
        /// Variable source for the quarterly prefix.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "QuarterlyFrequencyPrefix" })]
        public string QuarterlyFrequencyPrefixSource
        {
            get
            {
                return m_quarterlyFrequencyPrefixSource;
            }

            set
            {
                // The property name is passed as a literal, so renaming the property also means
                // updating this string and the matching keys used in ApplyTo,
                // ApplyVariablesGenerated and LoadRecordFromStoreGenerated.
                SetProperty(ref m_quarterlyFrequencyPrefixSource, value, "QuarterlyFrequencyPrefixSource");
            }
        }

        /// <summary>
        /// Variable source for the weekly prefix.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "WeeklyFrequencyPrefix" })]
        public string WeeklyFrequencyPrefixSource
        {
            get
            {
                return m_weeklyFrequencyPrefixSource;
            }

            set
            {
                SetProperty(ref m_weeklyFrequencyPrefixSource, value, "WeeklyFrequencyPrefixSource");
            }
        }
        
        /// <summary>
        /// Non-generic entry point: the cast throws InvalidCastException if target is a non-null
        /// object of another type, while a null target passes the cast and is then rejected by
        /// ApplyTo.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((global::ZallaRen.AnalyticsProperties.Analyses.Common.LocalizedFrequencyNameTemplateProperties)target, recordFactory, filter);
        }
        
        /// <summary>
        /// Apply setting to the given <paramref name="target" /> instance.
        /// </summary>
        /// <param name="target">The target instance, not null.</param>
        /// <param name="recordFactory">Factory to create a new item, not null.</param>
        /// <param name="filter">An optional filter for selecting properties to copy, can be null.</param>
        public virtual void ApplyTo(global::ZallaRen.AnalyticsProperties.Analyses.Common.LocalizedFrequencyNameTemplateProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            
            // Each of the four copies is gated separately: with no filter all four are copied,
            // otherwise filter receives this instance and the property name, and a false result
            // leaves that target property untouched.
            if (filter == null || filter(this, "QuarterlyFrequencyPrefix"))
            {
                target.QuarterlyFrequencyPrefix = this.QuarterlyFrequencyPrefix;
            }
            
            if (filter == null || filter(this, "WeeklyFrequencyPrefix"))
            {
                target.WeeklyFrequencyPrefix = this.WeeklyFrequencyPrefix;
            }
            
            if (filter == null || filter(this, "QuarterlyFrequencyPrefixSource"))
            {
                target.QuarterlyFrequencyPrefixSource = this.QuarterlyFrequencyPrefixSource;
            }
            
            if (filter == null || filter(this, "WeeklyFrequencyPrefixSource"))
            {
                target.WeeklyFrequencyPrefixSource = this.WeeklyFrequencyPrefixSource;
            }
            
        }
        
        /// <summary>
        /// Works on a store rather than an instance, so it reads and writes raw stored values by
        /// key and never goes through the typed properties.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            string __temp_QuarterlyFrequencyPrefixSource = __store.GetProperty<string>("QuarterlyFrequencyPrefixSource", null);
            if (__temp_QuarterlyFrequencyPrefixSource != null)
            {
                // Only sources with the ordinal "Variable\" prefix are treated as bindings; any
                // other non-null text stays in the store and the stored QuarterlyFrequencyPrefix
                // is not changed here.
                if (__temp_QuarterlyFrequencyPrefixSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable v;
                    // The whole source string, prefix included, is the dictionary key. An unknown
                    // variable clears the stored source to null, so the binding is dropped and the
                    // prefix keeps whatever value the store already had.
                    if (!__variables.TryGetValue(__temp_QuarterlyFrequencyPrefixSource, out v))
                    {
                        __store.StoreProperty("QuarterlyFrequencyPrefixSource", null);
                    }
                    else
                    {
                        // A null field value writes nothing and leaves the existing prefix; a
                        // non-string value is passed through __converter.ChangeType before
                        // storing. Example: a source of "Variable\X" whose variable yields "Qtr"
                        // stores "Qtr" under QuarterlyFrequencyPrefix.
                        object __value = v.ValueFromField(typeof(string), null);
                        if (__value != null)
                        {
                            if (!(__value is string))
                            {
                                __value = __converter.ChangeType(typeof(string), __value);
                            }
                            __store.StoreProperty("QuarterlyFrequencyPrefix", __value);
                        }
                    }
                }
                
            }
            
            // Same resolution for the weekly pair: an unknown variable clears
            // WeeklyFrequencyPrefixSource, and a found non-null value is stored under
            // WeeklyFrequencyPrefix.
            string __temp_WeeklyFrequencyPrefixSource = __store.GetProperty<string>("WeeklyFrequencyPrefixSource", null);
            if (__temp_WeeklyFrequencyPrefixSource != null)
            {
                if (__temp_WeeklyFrequencyPrefixSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable v;
                    if (!__variables.TryGetValue(__temp_WeeklyFrequencyPrefixSource, out v))
                    {
                        __store.StoreProperty("WeeklyFrequencyPrefixSource", null);
                    }
                    else
                    {
                        object __value = v.ValueFromField(typeof(string), null);
                        if (__value != null)
                        {
                            if (!(__value is string))
                            {
                                __value = __converter.ChangeType(typeof(string), __value);
                            }
                            __store.StoreProperty("WeeklyFrequencyPrefix", __value);
                        }
                    }
                }
                
            }
        }
        
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            this.LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }
        
        /// <summary>
        /// Load the record from the manuscript values stored in the given object.
        /// </summary>
        /// <param name="__store">The store object, not null.</param>
        /// <param name="__converter">The value converter, can be null.</param>
        /// <param name="__factory">A factory to use for creating individual items in a collection, can be null.</param>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // Resolution order for each prefix: a stored string is used as is, any other stored
            // object is converted with __converter, and only a missing value falls back to a
            // default.
            object __temp_QuarterlyFrequencyPrefix = __store.GetPropertyObject("QuarterlyFrequencyPrefix");
            if (__temp_QuarterlyFrequencyPrefix != null)
            {
                var __temp_str = __temp_QuarterlyFrequencyPrefix as string;
                if (__temp_str != null)
                {
                    this.QuarterlyFrequencyPrefix = __temp_str;
                }
                else
                {
                    this.QuarterlyFrequencyPrefix = __converter.ChangeType<string>(__temp_QuarterlyFrequencyPrefix);
                }
            }
            else
            {
                // The fallback prefers a default supplied through IPropertyDefault when this
                // instance implements it and reports one for the key; that default may be null,
                // which sets the prefix to null rather than to "Q".
                var __paramDefault = this as IPropertyDefault;
                if (__paramDefault != null && __paramDefault.HasDefaultValue("QuarterlyFrequencyPrefix"))
                {
                    object __temp_default = __paramDefault.GetDefaultValue("QuarterlyFrequencyPrefix");
                    var __temp_str = __temp_default as string;
                    if (__temp_str != null)
                    {
                        this.QuarterlyFrequencyPrefix = __temp_str;
                    }
                    else if (__temp_default != null)
                    {
                        this.QuarterlyFrequencyPrefix = __converter.ChangeType<string>(__temp_default);
                    }
                    else
                    {
                        this.QuarterlyFrequencyPrefix = null;
                    }
                }
                else
                {
                    // Without an IPropertyDefault default, the built-in value matches the field
                    // initializer, so a store with no quarterly key yields "Q".
                    this.QuarterlyFrequencyPrefix = "Q";
                }
            }
            
            object __temp_WeeklyFrequencyPrefix = __store.GetPropertyObject("WeeklyFrequencyPrefix");
            if (__temp_WeeklyFrequencyPrefix != null)
            {
                var __temp_str = __temp_WeeklyFrequencyPrefix as string;
                if (__temp_str != null)
                {
                    this.WeeklyFrequencyPrefix = __temp_str;
                }
                else
                {
                    this.WeeklyFrequencyPrefix = __converter.ChangeType<string>(__temp_WeeklyFrequencyPrefix);
                }
            }
            else
            {
                var __paramDefault = this as IPropertyDefault;
                if (__paramDefault != null && __paramDefault.HasDefaultValue("WeeklyFrequencyPrefix"))
                {
                    object __temp_default = __paramDefault.GetDefaultValue("WeeklyFrequencyPrefix");
                    var __temp_str = __temp_default as string;
                    if (__temp_str != null)
                    {
                        this.WeeklyFrequencyPrefix = __temp_str;
                    }
                    else if (__temp_default != null)
                    {
                        this.WeeklyFrequencyPrefix = __converter.ChangeType<string>(__temp_default);
                    }
                    else
                    {
                        this.WeeklyFrequencyPrefix = null;
                    }
                }
                else
                {
                    // Same rule for weekly: an absent key and no provided default yields "W".
                    this.WeeklyFrequencyPrefix = "W";
                }
            }
            
            // Source keys have no default: when a key is absent the source is set to null, so a
            // previously loaded binding does not survive a reload from a store that lacks the key.
            object __temp_QuarterlyFrequencyPrefixSource = __store.GetPropertyObject("QuarterlyFrequencyPrefixSource");
            if (__temp_QuarterlyFrequencyPrefixSource != null)
            {
                var __temp_str = __temp_QuarterlyFrequencyPrefixSource as string;
                if (__temp_str != null)
                {
                    this.QuarterlyFrequencyPrefixSource = __temp_str;
                }
                else
                {
                    this.QuarterlyFrequencyPrefixSource = __converter.ChangeType<string>(__temp_QuarterlyFrequencyPrefixSource);
                }
            }
            else
            {
                this.QuarterlyFrequencyPrefixSource = null;
            }
            
            object __temp_WeeklyFrequencyPrefixSource = __store.GetPropertyObject("WeeklyFrequencyPrefixSource");
            if (__temp_WeeklyFrequencyPrefixSource != null)
            {
                var __temp_str = __temp_WeeklyFrequencyPrefixSource as string;
                if (__temp_str != null)
                {
                    this.WeeklyFrequencyPrefixSource = __temp_str;
                }
                else
                {
                    this.WeeklyFrequencyPrefixSource = __converter.ChangeType<string>(__temp_WeeklyFrequencyPrefixSource);
                }
            }
            else
            {
                this.WeeklyFrequencyPrefixSource = null;
            }
            

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
