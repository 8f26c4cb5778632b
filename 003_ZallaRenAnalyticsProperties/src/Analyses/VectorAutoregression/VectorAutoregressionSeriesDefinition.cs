/*
 * Holds one series' settings for the vector autoregression analysis as eight scalar properties and
 * three nested lag-definition objects, and moves them between a manuscript property store and
 * record instances. Loading reads each scalar from the store, converting mismatched types through
 * the converter and falling back to an IPropertyDefault value or a built-in default. It then loads
 * the three nested objects and signals IManuscriptPropertiesState last. ApplyTo copies values from
 * this instance to another, gated per property by an optional filter and recursing into the nested
 * objects. The static constructor registers a variable pass that rewrites only the nested stores.
 */
using ZallaRen.AnalyticsProperties;
using System;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression
{
    /// <summary>
    /// Each non-string scalar default appears three times: in the field initializer, in the
    /// ManuscriptProperty Default, and in the final else branch of LoadRecordFromStoreGenerated. A
    /// change must be made in all three places, or a fresh instance and one loaded from a store
    /// lacking that key will disagree.
    /// </summary>
    public class VectorAutoregressionSeriesDefinition : ChannelIdPropertiesBase, IGeneratedApplyProperties<VectorAutoregressionSeriesDefinition>, IGeneratedLoadRecord
    {

        /// <summary>
        /// Starts at UsageType.Default, the same value the loader assigns when the store has no
        /// UsageType and no IPropertyDefault supplies one.
        /// </summary>
        private UsageType m_usageType = UsageType.Default;

        [ManuscriptProperty("The series usage type", Default = UsageType.Default)]
        public UsageType UsageType
        {
            get { return m_usageType; }
            set
            {
                // The literal "UsageType" is also the store key in LoadRecordFromStoreGenerated
                // and the filter key in ApplyTo, so renaming the property means updating all three
                // strings; the same holds for every scalar below.
                this.UpdateProperty(ref m_usageType, value, "UsageType");
            }
        }


        /// <summary>
        /// Intercept is the only flag here that starts true; RestrictToCe and CalculateDiff start
        /// false.
        /// </summary>
        private bool m_intercept = true;

        [ManuscriptProperty("The intercept", Default = true)]
        public bool Intercept
        {
            get { return m_intercept; }
            set
            {

                this.UpdateProperty(ref m_intercept, value, "Intercept");
            }
        }


        /// <summary>
        /// Starts as Channel, matching the attribute Default and the loader's fallback.
        /// </summary>
        private VectorAutoregressionSeriesDefinitionType m_seriesType =
            VectorAutoregressionSeriesDefinitionType.Channel;

        [ManuscriptProperty("The intercept", Default = VectorAutoregressionSeriesDefinitionType.Channel)]
        public VectorAutoregressionSeriesDefinitionType SeriesType
        {
            get { return m_seriesType; }
            set
            {

                this.UpdateProperty(ref m_seriesType, value, "SeriesType");
            }
        }


        /// <summary>
        /// No initializer, so it relies on bool's implicit false, which matches Default = false and
        /// the loader's fallback.
        /// </summary>
        private bool m_restrictToCe;

        [ManuscriptProperty("Restrict to CE", Default = false)]
        public bool RestrictToCe
        {
            get { return m_restrictToCe; }
            set
            {
                this.UpdateProperty(ref m_restrictToCe, value, "RestrictToCe");
            }
        }


        /// <summary>
        /// The two custom name properties carry no attribute Default and start null; the loader
        /// sets them back to null whenever the store has no value and no IPropertyDefault value
        /// applies.
        /// </summary>
        private string m_customEquationName;

        [ManuscriptProperty("The equation name")]
        public string CustomEquationName
        {
            get { return m_customEquationName; }
            set
            {
                this.UpdateProperty(ref m_customEquationName, value, "CustomEquationName");
            }
        }

        private string m_customVariableName;

        [ManuscriptProperty("The variable name")]
        public string CustomVariableName
        {
            get { return m_customVariableName; }
            set
            {
                this.UpdateProperty(ref m_customVariableName, value, "CustomVariableName");
            }
        }


        /// <summary>
        /// The three lag objects are created eagerly, so ApplyTo and the loader normally find a
        /// non-null target and update it in place instead of asking the record factory for a new
        /// one.
        /// </summary>
        private VectorAutoregressionLagDefinitions m_endogenousLags = new VectorAutoregressionLagDefinitions();

        [ManuscriptNestedProperty]
        public VectorAutoregressionLagDefinitions EndogenousLags
        {
            get { return m_endogenousLags; }
            set
            {
                // Assigned directly rather than through UpdateProperty, so the whole nested object
                // is swapped. A null stored here makes ApplyTo throw when this instance is the
                // source, while as a target or during loading the factory is asked for a
                // replacement.
                m_endogenousLags = value;
            }
        }


        /// <summary>
        /// -1 is the starting index and also the loader's fallback when no value is stored.
        /// </summary>
        private int m_channelIndex = -1;

        [ManuscriptProperty("Series index", Default = -1)]
        public int ChannelIndex
        {
            get { return m_channelIndex; }

            set { this.UpdateProperty(ref m_channelIndex, value, "ChannelIndex"); }
        }

        /// <summary>
        /// Implicit false, matching Default = false and the loader's fallback.
        /// </summary>
        private bool m_calculateDiff;

        [ManuscriptProperty("Calculate diff", Default = false)]
        public bool CalculateDiff
        {
            get { return m_calculateDiff; }

            set { this.UpdateProperty(ref m_calculateDiff, value, "CalculateDiff"); }
        }


        /// <summary>
        /// Same eager creation as EndogenousLags, so a fresh instance always has a lag object to
        /// load into.
        /// </summary>
        private VectorAutoregressionLagDefinitions m_exogenousLags = new VectorAutoregressionLagDefinitions();

        [ManuscriptNestedProperty]
        public VectorAutoregressionLagDefinitions ExogenousLags
        {
            get { return m_exogenousLags; }
            set
            {
                // Direct assignment like EndogenousLags: the nested object is replaced as a whole
                // and null is not rejected.
                m_exogenousLags = value;
            }
        }


        /// <summary>
        /// Third nested lag object, handled exactly like the other two in ApplyTo, the variable
        /// pass and the loader.
        /// </summary>
        private VectorAutoregressionLagDefinitions m_simpleExogenousLags = new VectorAutoregressionLagDefinitions();

        [ManuscriptNestedProperty]
        public VectorAutoregressionLagDefinitions SimpleExogenousLags
        {
            get { return m_simpleExogenousLags; }
            set
            {
                // Direct assignment; the same null rules as the other two nested setters apply.
                m_simpleExogenousLags = value;
            }
        }



        // Auto generated:
        // Register this type in the ManuscriptUtilities. For the property declaring type only!
        static VectorAutoregressionSeriesDefinition()
        {
            // The static constructor runs once, before the type is first used, so
            // ManuscriptUtilities has ApplyVariablesGenerated registered for this type before any
            // variable pass over it.
            ManuscriptUtilities.RegisterApplyVariables<VectorAutoregressionSeriesDefinition>(ApplyVariablesGenerated);
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(
            object target,
            IRecordFactory recordFactory,
            System.Func<object, string, bool> filter)
        {
            // The cast throws InvalidCastException for a target of another type; a null target
            // passes the cast and ApplyTo then throws ArgumentNullException.
            this.ApplyTo((VectorAutoregressionSeriesDefinition) target, recordFactory, filter);
        }



        // Auto generated:
        // Implements the strongly typed interface IGenercicApplyProperties<T>.
        public virtual void ApplyTo(VectorAutoregressionSeriesDefinition target, IRecordFactory recordFactory, System.Func<object, string, bool> filter = null)
        {
            // Checked before anything is copied, so a null target fails with nothing changed.
            if (target == null)
                throw new System.ArgumentNullException("target");


            // Channel property: UsageType
            if (filter == null || filter(this, "UsageType"))
            {
                // Each scalar copy is gated by filter(this, name), and a null filter copies
                // everything. Example: a filter returning true only for "Intercept" copies that
                // one flag and also skips all three nested blocks, leaving the rest of target as
                // it was.
                target.UsageType = this.UsageType;
            }

            // Channel property: Intercept
            if (filter == null || filter(this, "Intercept"))
            {
                target.Intercept = this.Intercept;
            }

            // Channel property: SeriesType
            if (filter == null || filter(this, "SeriesType"))
            {
                target.SeriesType = this.SeriesType;
            }

            // Channel property: RestrictToCe
            if (filter == null || filter(this, "RestrictToCe"))
            {
                target.RestrictToCe = this.RestrictToCe;
            }

            // Channel property: CustomEquationName
            if (filter == null || filter(this, "CustomEquationName"))
            {
                // Strings are assigned as they are, so a null name on the source clears the name
                // on the target.
                target.CustomEquationName = this.CustomEquationName;
            }

            // Channel property: CustomVariableName
            if (filter == null || filter(this, "CustomVariableName"))
            {
                target.CustomVariableName = this.CustomVariableName;
            }

            // Channel property: ChannelIndex
            if (filter == null || filter(this, "ChannelIndex"))
            {
                // Copied as is, including the -1 starting value.
                target.ChannelIndex = this.ChannelIndex;
            }

            // Channel property: CalculateDiff
            if (filter == null || filter(this, "CalculateDiff"))
            {
                target.CalculateDiff = this.CalculateDiff;
            }


            // The filter is asked once for the nested object as a whole, and the same filter is
            // then passed down into ApplyProperties2 for that object's own members.
            if (filter == null || filter(this, "EndogenousLags"))
            {
                var source_EndogenousLags = EndogenousLags;
                // A null source throws ArgumentException; by then every scalar above has already
                // been written to target.
                if (source_EndogenousLags == null)
                    throw new System.ArgumentException("Nested property \'" + "EndogenousLags" + "\' in source must not be null.");

                var target_EndogenousLags = target.EndogenousLags;
                if (target_EndogenousLags == null)
                {
                    // The factory receives the type, the property name and the source object; if
                    // it returns null, a plain new instance is used, so target always ends up with
                    // a non-null object here.
                    target_EndogenousLags = (VectorAutoregressionLagDefinitions)recordFactory.Create(typeof(VectorAutoregressionLagDefinitions), "EndogenousLags", source_EndogenousLags) ?? new VectorAutoregressionLagDefinitions();
                    target.EndogenousLags = target_EndogenousLags;
                }
                // The source's lag settings are copied into the target's existing or new object
                // instead of sharing the source instance.
                ManuscriptUtilities.ApplyProperties2<VectorAutoregressionLagDefinitions>(source_EndogenousLags, target_EndogenousLags, recordFactory, filter);
            }
            // Same source-null, target-create and copy steps as EndogenousLags, under its own
            // filter key.
            if (filter == null || filter(this, "ExogenousLags"))
            {
                var source_ExogenousLags = ExogenousLags;
                if (source_ExogenousLags == null)
                    throw new System.ArgumentException("Nested property \'" + "ExogenousLags" + "\' in source must not be null.");

                var target_ExogenousLags = target.ExogenousLags;
                if (target_ExogenousLags == null)
                {
                    target_ExogenousLags = (VectorAutoregressionLagDefinitions)recordFactory.Create(typeof(VectorAutoregressionLagDefinitions), "ExogenousLags", source_ExogenousLags) ?? new VectorAutoregressionLagDefinitions();
                    target.ExogenousLags = target_ExogenousLags;
                }
                ManuscriptUtilities.ApplyProperties2<VectorAutoregressionLagDefinitions>(source_ExogenousLags, target_ExogenousLags, recordFactory, filter);
            }
            // Same pattern again for SimpleExogenousLags.
            if (filter == null || filter(this, "SimpleExogenousLags"))
            {
                var source_SimpleExogenousLags = SimpleExogenousLags;
                if (source_SimpleExogenousLags == null)
                    throw new System.ArgumentException("Nested property \'" + "SimpleExogenousLags" + "\' in source must not be null.");

                var target_SimpleExogenousLags = target.SimpleExogenousLags;
                if (target_SimpleExogenousLags == null)
                {
                    target_SimpleExogenousLags = (VectorAutoregressionLagDefinitions)recordFactory.Create(typeof(VectorAutoregressionLagDefinitions), "SimpleExogenousLags", source_SimpleExogenousLags) ?? new VectorAutoregressionLagDefinitions();
                    target.SimpleExogenousLags = target_SimpleExogenousLags;
                }
                ManuscriptUtilities.ApplyProperties2<VectorAutoregressionLagDefinitions>(source_SimpleExogenousLags, target_SimpleExogenousLags, recordFactory, filter);
            }

        }



        // Auto generated:
        // Variable definitions property helper.
        private static void ApplyVariablesGenerated(
            ManuscriptPropertiesBase __store,
            System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables,
            ZallaRen.Common.IConverter __converter)
        {

            // No channel list properties.

            // Nested properties with variables.
            if (__store.TryGetNestedProperty("EndogenousLags", out var __nested_EndogenousLags))
            {
                // Only these three nested stores are visited; no scalar property of this type goes
                // through a variable pass in this method. A nested key absent from the store is
                // skipped.
                __nested_EndogenousLags.ApplyVariables(typeof(VectorAutoregressionLagDefinitions), __variables, __converter);
                // Writing back must follow ApplyVariables so the parent store holds the nested
                // store with its variables already applied.
                __store.StoreProperty("EndogenousLags", __nested_EndogenousLags.ManuscriptPropertyStore);
            }
            // ExogenousLags gets the same apply-then-store sequence.
            if (__store.TryGetNestedProperty("ExogenousLags", out var __nested_ExogenousLags))
            {
                __nested_ExogenousLags.ApplyVariables(typeof(VectorAutoregressionLagDefinitions), __variables, __converter);
                __store.StoreProperty("ExogenousLags", __nested_ExogenousLags.ManuscriptPropertyStore);
            }
            // SimpleExogenousLags gets the same apply-then-store sequence.
            if (__store.TryGetNestedProperty("SimpleExogenousLags", out var __nested_SimpleExogenousLags))
            {
                __nested_SimpleExogenousLags.ApplyVariables(typeof(VectorAutoregressionLagDefinitions), __variables, __converter);
                __store.StoreProperty("SimpleExogenousLags", __nested_SimpleExogenousLags.ManuscriptPropertyStore);
            }
        }


        // Auto generated: a virtual method to allow overriding.
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            // Entry point for callers holding the interface; it forwards to the overridable
            // method, so a derived override also runs here.
            this.LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }



        /// <summary>
        /// Implements the IGeneratedLoadRecord protocol to read properties
        /// from store into record.
        /// Declared protected and virtual to allow for intercepting in derived classes.
        /// </summary>
        /// <param name="__store">Store to read from</param>
        /// <param name="__converter">Converter to use</param>
        /// <param name="__factory">Record factory to use</param>
        protected virtual void LoadRecordFromStoreGenerated(
            ManuscriptPropertiesBase __store,
            ZallaRen.Common.IConverter __converter,
            IRecordFactory __factory)
        {

            // Attempt to read non-channel property UsageType
            var __temp_UsageType = __store.GetPropertyObject("UsageType");
            // Every scalar follows this shape: a stored non-null value is used directly when it
            // already has the property's type, otherwise it is handed to the converter.
            if (__temp_UsageType != null)
            {
                if (__temp_UsageType is UsageType __temp_typed_UsageType)
                {
                    this.UsageType = __temp_typed_UsageType;
                }
                else
                {
                    // Reached for any stored value that is not already a UsageType; a value the
                    // converter cannot handle makes ChangeType fail, and the load stops partway
                    // through.
                    this.UsageType = __converter.ChangeType<UsageType>(__temp_UsageType);
                }
            }
            else
            {
                // With no stored value, IPropertyDefault is consulted only when this instance
                // implements it and reports a default for this exact name.
                if (this is IPropertyDefault __ip_UsageType && __ip_UsageType.HasDefaultValue("UsageType"))
                {
                    // GetDefaultValue may be called twice, once per pattern test, so an
                    // implementation should return the same value each time.
                    if (__ip_UsageType.GetDefaultValue("UsageType") is UsageType __temp_typed_UsageType)
                    {
                        this.UsageType = __temp_typed_UsageType;
                    }
                    else if (__ip_UsageType.GetDefaultValue("UsageType") is { } __temp_default_UsageType)
                    {
                        // If GetDefaultValue returns null, neither branch runs and UsageType keeps
                        // whatever it held; the string properties below set null instead in that
                        // case.
                        this.UsageType = __converter.ChangeType<UsageType>(__temp_default_UsageType);
                    }
                }
                else
                {
                    // A missing key therefore resets a value that was set earlier, instead of
                    // leaving it untouched.
                    this.UsageType = UsageType.Default;
                }
            }

            // Attempt to read non-channel property Intercept
            var __temp_Intercept = __store.GetPropertyObject("Intercept");
            if (__temp_Intercept != null)
            {
                if (__temp_Intercept is bool __temp_typed_Intercept)
                {
                    this.Intercept = __temp_typed_Intercept;
                }
                else
                {
                    this.Intercept = __converter.ChangeType<bool>(__temp_Intercept);
                }
            }
            else
            {
                if (this is IPropertyDefault __ip_Intercept && __ip_Intercept.HasDefaultValue("Intercept"))
                {
                    if (__ip_Intercept.GetDefaultValue("Intercept") is bool __temp_typed_Intercept)
                    {
                        this.Intercept = __temp_typed_Intercept;
                    }
                    else if (__ip_Intercept.GetDefaultValue("Intercept") is { } __temp_default_Intercept)
                    {
                        this.Intercept = __converter.ChangeType<bool>(__temp_default_Intercept);
                    }
                }
                else
                {
                    // Intercept falls back to true, the same value as its field initializer.
                    this.Intercept = true;
                }
            }

            // Attempt to read non-channel property SeriesType
            var __temp_SeriesType = __store.GetPropertyObject("SeriesType");
            if (__temp_SeriesType != null)
            {
                if (__temp_SeriesType is VectorAutoregressionSeriesDefinitionType __temp_typed_SeriesType)
                {
                    this.SeriesType = __temp_typed_SeriesType;
                }
                else
                {
                    this.SeriesType = __converter.ChangeType<VectorAutoregressionSeriesDefinitionType>(__temp_SeriesType);
                }
            }
            else
            {
                if (this is IPropertyDefault __ip_SeriesType && __ip_SeriesType.HasDefaultValue("SeriesType"))
                {
                    if (__ip_SeriesType.GetDefaultValue("SeriesType") is VectorAutoregressionSeriesDefinitionType __temp_typed_SeriesType)
                    {
                        this.SeriesType = __temp_typed_SeriesType;
                    }
                    else if (__ip_SeriesType.GetDefaultValue("SeriesType") is { } __temp_default_SeriesType)
                    {
                        this.SeriesType = __converter.ChangeType<VectorAutoregressionSeriesDefinitionType>(__temp_default_SeriesType);
                    }
                }
                else
                {
                    // Falls back to Channel when nothing is stored and no IPropertyDefault
                    // supplies a value.
                    this.SeriesType = VectorAutoregressionSeriesDefinitionType.Channel;
                }
            }

            // Attempt to read non-channel property RestrictToCe
            var __temp_RestrictToCe = __store.GetPropertyObject("RestrictToCe");
            if (__temp_RestrictToCe != null)
            {
                if (__temp_RestrictToCe is bool __temp_typed_RestrictToCe)
                {
                    this.RestrictToCe = __temp_typed_RestrictToCe;
                }
                else
                {
                    this.RestrictToCe = __converter.ChangeType<bool>(__temp_RestrictToCe);
                }
            }
            else
            {
                if (this is IPropertyDefault __ip_RestrictToCe && __ip_RestrictToCe.HasDefaultValue("RestrictToCe"))
                {
                    if (__ip_RestrictToCe.GetDefaultValue("RestrictToCe") is bool __temp_typed_RestrictToCe)
                    {
                        this.RestrictToCe = __temp_typed_RestrictToCe;
                    }
                    else if (__ip_RestrictToCe.GetDefaultValue("RestrictToCe") is { } __temp_default_RestrictToCe)
                    {
                        this.RestrictToCe = __converter.ChangeType<bool>(__temp_default_RestrictToCe);
                    }
                }
                else
                {
                    // Falls back to false.
                    this.RestrictToCe = false;
                }
            }

            // Attempt to read non-channel property CustomEquationName
            var __temp_CustomEquationName = __store.GetPropertyObject("CustomEquationName");
            if (__temp_CustomEquationName != null)
            {
                if (__temp_CustomEquationName is string __temp_typed_CustomEquationName)
                {
                    this.CustomEquationName = __temp_typed_CustomEquationName;
                }
                else
                {
                    this.CustomEquationName = __converter.ChangeType<string>(__temp_CustomEquationName);
                }
            }
            else
            {
                if (this is IPropertyDefault __ip_CustomEquationName && __ip_CustomEquationName.HasDefaultValue("CustomEquationName"))
                {
                    if (__ip_CustomEquationName.GetDefaultValue("CustomEquationName") is string __temp_typed_CustomEquationName)
                    {
                        this.CustomEquationName = __temp_typed_CustomEquationName;
                    }
                    else if (__ip_CustomEquationName.GetDefaultValue("CustomEquationName") is { } __temp_default_CustomEquationName)
                    {
                        this.CustomEquationName = __converter.ChangeType<string>(__temp_default_CustomEquationName);
                    }
                    else
                    {
                        // Unlike the value-type properties, a null default from IPropertyDefault
                        // clears the name to null.
                        this.CustomEquationName = default(string);
                    }
                }
                else
                {
                    // With no IPropertyDefault, the name is cleared to null.
                    this.CustomEquationName = default(string);
                }
            }

            // Attempt to read non-channel property CustomVariableName
            var __temp_CustomVariableName = __store.GetPropertyObject("CustomVariableName");
            if (__temp_CustomVariableName != null)
            {
                if (__temp_CustomVariableName is string __temp_typed_CustomVariableName)
                {
                    this.CustomVariableName = __temp_typed_CustomVariableName;
                }
                else
                {
                    this.CustomVariableName = __converter.ChangeType<string>(__temp_CustomVariableName);
                }
            }
            else
            {
                if (this is IPropertyDefault __ip_CustomVariableName && __ip_CustomVariableName.HasDefaultValue("CustomVariableName"))
                {
                    if (__ip_CustomVariableName.GetDefaultValue("CustomVariableName") is string __temp_typed_CustomVariableName)
                    {
                        this.CustomVariableName = __temp_typed_CustomVariableName;
                    }
                    else if (__ip_CustomVariableName.GetDefaultValue("CustomVariableName") is { } __temp_default_CustomVariableName)
                    {
                        this.CustomVariableName = __converter.ChangeType<string>(__temp_default_CustomVariableName);
                    }
                    else
                    {
                        // Same null-default handling as CustomEquationName.
                        this.CustomVariableName = default(string);
                    }
                }
                else
                {
                    // With no IPropertyDefault, the name is cleared to null.
                    this.CustomVariableName = default(string);
                }
            }

            // Attempt to read non-channel property ChannelIndex
            var __temp_ChannelIndex = __store.GetPropertyObject("ChannelIndex");
            if (__temp_ChannelIndex != null)
            {
                // Example: a stored boxed int 3 matches here and sets ChannelIndex to 3; a stored
                // boxed long 3 does not match the int pattern, because unboxing needs the exact
                // type, and goes through ChangeType<int>.
                if (__temp_ChannelIndex is int __temp_typed_ChannelIndex)
                {
                    this.ChannelIndex = __temp_typed_ChannelIndex;
                }
                else
                {
                    this.ChannelIndex = __converter.ChangeType<int>(__temp_ChannelIndex);
                }
            }
            else
            {
                if (this is IPropertyDefault __ip_ChannelIndex && __ip_ChannelIndex.HasDefaultValue("ChannelIndex"))
                {
                    if (__ip_ChannelIndex.GetDefaultValue("ChannelIndex") is int __temp_typed_ChannelIndex)
                    {
                        this.ChannelIndex = __temp_typed_ChannelIndex;
                    }
                    else if (__ip_ChannelIndex.GetDefaultValue("ChannelIndex") is { } __temp_default_ChannelIndex)
                    {
                        this.ChannelIndex = __converter.ChangeType<int>(__temp_default_ChannelIndex);
                    }
                }
                else
                {
                    // Falls back to -1.
                    this.ChannelIndex = -1;
                }
            }

            // Attempt to read non-channel property CalculateDiff
            var __temp_CalculateDiff = __store.GetPropertyObject("CalculateDiff");
            if (__temp_CalculateDiff != null)
            {
                if (__temp_CalculateDiff is bool __temp_typed_CalculateDiff)
                {
                    this.CalculateDiff = __temp_typed_CalculateDiff;
                }
                else
                {
                    this.CalculateDiff = __converter.ChangeType<bool>(__temp_CalculateDiff);
                }
            }
            else
            {
                if (this is IPropertyDefault __ip_CalculateDiff && __ip_CalculateDiff.HasDefaultValue("CalculateDiff"))
                {
                    if (__ip_CalculateDiff.GetDefaultValue("CalculateDiff") is bool __temp_typed_CalculateDiff)
                    {
                        this.CalculateDiff = __temp_typed_CalculateDiff;
                    }
                    else if (__ip_CalculateDiff.GetDefaultValue("CalculateDiff") is { } __temp_default_CalculateDiff)
                    {
                        this.CalculateDiff = __converter.ChangeType<bool>(__temp_default_CalculateDiff);
                    }
                }
                else
                {
                    // Falls back to false.
                    this.CalculateDiff = false;
                }
            }

            // No channel list property.

            ZallaRen.Common.Collections.ImmutableSearchTree<string, object> __EndogenousLags_store;
            // The 'as' cast yields null both when the key is missing and when the stored value is
            // not an ImmutableSearchTree<string, object>; the two cases are treated alike below.
            __EndogenousLags_store = __store.GetPropertyObject("EndogenousLags") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
            var __target_EndogenousLags = EndogenousLags;
            if (__target_EndogenousLags != null)
            {
                // Empty is substituted for a missing store, so the nested loader still runs
                // against an empty store rather than being skipped, and the existing object is
                // updated in place.
                var __instance = new AnalysisChannelProperties("EndogenousLags", __EndogenousLags_store ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                __instance.LoadRecord<VectorAutoregressionLagDefinitions>(__target_EndogenousLags, __converter, __factory);
            }
            else
            {
                var __instance = new AnalysisChannelProperties("EndogenousLags", __EndogenousLags_store ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                // Only when EndogenousLags is null is the factory asked, with the wrapped store; a
                // null result leaves EndogenousLags null.
                var __record = (VectorAutoregressionLagDefinitions)__factory.Create(typeof(VectorAutoregressionLagDefinitions), "EndogenousLags", __instance);
                if (__record != null)
                {
                    __instance.LoadRecord<VectorAutoregressionLagDefinitions>(__record, __converter, __factory);
                    // Assigned only after loading, so the property receives an object that already
                    // holds the stored values.
                    EndogenousLags = __record;
                }
            }
            ZallaRen.Common.Collections.ImmutableSearchTree<string, object> __ExogenousLags_store;
            // ExogenousLags is loaded the same way: existing object in place, otherwise a
            // factory-made one.
            __ExogenousLags_store = __store.GetPropertyObject("ExogenousLags") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
            var __target_ExogenousLags = ExogenousLags;
            if (__target_ExogenousLags != null)
            {
                var __instance = new AnalysisChannelProperties("ExogenousLags", __ExogenousLags_store ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                __instance.LoadRecord<VectorAutoregressionLagDefinitions>(__target_ExogenousLags, __converter, __factory);
            }
            else
            {
                var __instance = new AnalysisChannelProperties("ExogenousLags", __ExogenousLags_store ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                // A null result from the factory leaves ExogenousLags null.
                var __record = (VectorAutoregressionLagDefinitions)__factory.Create(typeof(VectorAutoregressionLagDefinitions), "ExogenousLags", __instance);
                if (__record != null)
                {
                    __instance.LoadRecord<VectorAutoregressionLagDefinitions>(__record, __converter, __factory);
                    ExogenousLags = __record;
                }
            }
            ZallaRen.Common.Collections.ImmutableSearchTree<string, object> __SimpleExogenousLags_store;
            // SimpleExogenousLags is loaded last, the same way.
            __SimpleExogenousLags_store = __store.GetPropertyObject("SimpleExogenousLags") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
            var __target_SimpleExogenousLags = SimpleExogenousLags;
            if (__target_SimpleExogenousLags != null)
            {
                var __instance = new AnalysisChannelProperties("SimpleExogenousLags", __SimpleExogenousLags_store ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                __instance.LoadRecord<VectorAutoregressionLagDefinitions>(__target_SimpleExogenousLags, __converter, __factory);
            }
            else
            {
                var __instance = new AnalysisChannelProperties("SimpleExogenousLags", __SimpleExogenousLags_store ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                var __record = (VectorAutoregressionLagDefinitions)__factory.Create(typeof(VectorAutoregressionLagDefinitions), "SimpleExogenousLags", __instance);
                if (__record != null)
                {
                    __instance.LoadRecord<VectorAutoregressionLagDefinitions>(__record, __converter, __factory);
                    // The nested loads come after every scalar, and DoneSettingPropertiesFromSet
                    // runs only after this last nested load.
                    SimpleExogenousLags = __record;
                }
            }
            // Finally inform this instance that it has been initialized. We use the 'as' operator here in case
            // the client decides to override IManuscriptPropertiesState on a part of the type only.
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

    }
}
