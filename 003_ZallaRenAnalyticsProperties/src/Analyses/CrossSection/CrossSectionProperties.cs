/*
 * Holds the settings of a cross-section analysis: three switches and a nested
 * CrossSectionOperations list. The switches choose which observations and series are used and
 * whether new series join automatically. ApplyTo copies the switches under an optional name filter
 * and then hands the nested list to ManuscriptUtilities.ApplyProperties2.
 * LoadRecordFromStoreGenerated reads each switch from the store, falling back to an
 * IPropertyDefault value or to true, and then loads the nested list from the tree stored under
 * "Operations". ApplyVariablesGenerated, registered by the static constructor, applies variables
 * only to that nested entry and stores it back.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common.Extensions;


namespace ZallaRen.AnalyticsProperties.Analyses.CrossSection
{
    [Manuscript(Description = "Defines cross section series")]
    public class CrossSectionProperties: PropertyChangedBase, IGeneratedApplyProperties<CrossSectionProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        [ManuscriptProperty("Include only observations where there are valid values for all series", Default = true)]
        public bool IncludeOnlyCommonValues
        {
            get { return m_includeOnlyCommonValues; }
            set
            {
                UpdateProperty(ref m_includeOnlyCommonValues, value);
            }
        }

        [ManuscriptProperty("Do not include series used in calculations in the output", Default = true)]
        public bool ExcludeInputChannelsInOutput
        {
            get { return m_excludeInputChannelsInOutput; }
            set
            {
                UpdateProperty(ref m_excludeInputChannelsInOutput, value);
            }
        }

        [ManuscriptProperty("Include new series automatically", Default = true)]
        public bool IncludeNewSeriesAutomatically
        {
            get { return m_includeNewSeriesAutomatically; }
            set
            {
                UpdateProperty(ref m_includeNewSeriesAutomatically, value);
            }
        }

        /// <summary>
        /// Created with the object and never replaced, since there is no setter; ApplyTo therefore
        /// copies into the target's own instance instead of assigning it.
        /// </summary>
        [ManuscriptNestedProperty]
        public CrossSectionOperations Operations { get; } = new CrossSectionOperations();

        /// <summary>
        /// These fields start as false on a new instance; the true defaults named in the attributes
        /// are only put in place by LoadRecordFromStoreGenerated when the store holds no value.
        /// </summary>
        private bool m_includeOnlyCommonValues;
        private bool m_excludeInputChannelsInOutput;
        private bool m_includeNewSeriesAutomatically;

        static CrossSectionProperties()
        {
            // Registers ApplyVariablesGenerated for this type once, before the type is first used.
            ManuscriptUtilities.RegisterApplyVariables<CrossSectionProperties>(ApplyVariablesGenerated);
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            // Entry point without a type argument; a target of another type makes the cast throw
            // InvalidCastException.
            ApplyTo((CrossSectionProperties)target, recordFactory, filter);
        }

        public virtual void ApplyTo(CrossSectionProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)            
                throw new ArgumentNullException(nameof(target));
                      
            // A null filter copies everything; otherwise the filter is called with this source and
            // each property name, the nested list included under the name Operations.
            if (filter == null || filter(this, nameof(IncludeOnlyCommonValues)))
                target.IncludeOnlyCommonValues = IncludeOnlyCommonValues;

            if (filter == null || filter(this, nameof(ExcludeInputChannelsInOutput)))
                target.ExcludeInputChannelsInOutput = ExcludeInputChannelsInOutput;

            if (filter == null || filter(this, nameof(IncludeNewSeriesAutomatically)))
                target.IncludeNewSeriesAutomatically = IncludeNewSeriesAutomatically;

            if (filter == null || filter(this, nameof(global::ZallaRen.AnalyticsProperties.Analyses.CrossSection.CrossSectionProperties.Operations)))
            {
                var __source_Operations = Operations;
                // Source and target lists are checked separately. Either one being null throws
                // ArgumentException after the three switches have already been copied but before
                // anything nested is.
                if (__source_Operations == null)
                    throw new ArgumentException("Nested property 'Operations' in source must not be null.");

                var __target_Operations = target.Operations;
                if (__target_Operations == null)
                    throw new ArgumentException("Nested target property 'Operations' must not be null because it does not have a setter.");

                ManuscriptUtilities.ApplyProperties2(__source_Operations, __target_Operations, recordFactory, filter);
            }

        }
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            // Only a store with a nested Operations entry is touched. The updated nested store is
            // then written back under the same key, so the outer store holds the result.
            if (__store.TryGetNestedProperty("Operations", out var __value_Operations))
            {
                __value_Operations.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.CrossSection.CrossSectionOperations), __variables, __converter);
                __store.StoreProperty("Operations", __value_Operations.ManuscriptPropertyStore);
            }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            // Each switch takes the first of three sources. A stored non-null value is cast when
            // it is a boxed bool and converted otherwise, for example from a stored string. Next
            // comes an IPropertyDefault default, where a null default leaves the value unchanged.
            // Finally the switch is set to true.
            var __value_IncludeOnlyCommonValues = __store.GetPropertyObject("IncludeOnlyCommonValues");
            if (__value_IncludeOnlyCommonValues != null)
            {
                if (__value_IncludeOnlyCommonValues is bool)
                {
                    var __typed_IncludeOnlyCommonValues = (bool)__value_IncludeOnlyCommonValues;
                    IncludeOnlyCommonValues = __typed_IncludeOnlyCommonValues;
                }
                else
                {
                    IncludeOnlyCommonValues = __converter.ChangeType<bool>(__value_IncludeOnlyCommonValues);
                }
            }
            else if (this is IPropertyDefault __d && __d.HasDefaultValue(nameof(IncludeOnlyCommonValues)))
            {
                var __default = __d.GetDefaultValue(nameof(IncludeOnlyCommonValues));
                if (__default is bool)
                {
                    var __typed_IncludeOnlyCommonValues = (bool)__default;
                    IncludeOnlyCommonValues = __typed_IncludeOnlyCommonValues;
                }
                else if (__default != null)
                {
                    IncludeOnlyCommonValues = __converter.ChangeType<bool>(__default);
                }
            }
            else
            {
                IncludeOnlyCommonValues = true;
            }

            var __value_ExcludeInputChannelsInOutput = __store.GetPropertyObject("ExcludeInputChannelsInOutput");
            if (__value_ExcludeInputChannelsInOutput != null)
            {
                if (__value_ExcludeInputChannelsInOutput is bool)
                {
                    var __typed_ExcludeInputChannelsInOutput = (bool)__value_ExcludeInputChannelsInOutput;
                    ExcludeInputChannelsInOutput = __typed_ExcludeInputChannelsInOutput;
                }
                else
                {
                    ExcludeInputChannelsInOutput = __converter.ChangeType<bool>(__value_ExcludeInputChannelsInOutput);
                }
            }
            else if (this is IPropertyDefault __d && __d.HasDefaultValue(nameof(ExcludeInputChannelsInOutput)))
            {
                var __default = __d.GetDefaultValue(nameof(ExcludeInputChannelsInOutput));
                if (__default is bool)
                {
                    var __typed_ExcludeInputChannelsInOutput = (bool)__default;
                    ExcludeInputChannelsInOutput = __typed_ExcludeInputChannelsInOutput;
                }
                else if (__default != null)
                {
                    ExcludeInputChannelsInOutput = __converter.ChangeType<bool>(__default);
                }
            }
            else
            {
                ExcludeInputChannelsInOutput = true;
            }

            var __value_IncludeNewSeriesAutomatically = __store.GetPropertyObject("IncludeNewSeriesAutomatically");
            if (__value_IncludeNewSeriesAutomatically != null)
            {
                if (__value_IncludeNewSeriesAutomatically is bool)
                {
                    var __typed_IncludeNewSeriesAutomatically = (bool)__value_IncludeNewSeriesAutomatically;
                    IncludeNewSeriesAutomatically = __typed_IncludeNewSeriesAutomatically;
                }
                else
                {
                    IncludeNewSeriesAutomatically = __converter.ChangeType<bool>(__value_IncludeNewSeriesAutomatically);
                }
            }
            else if (this is IPropertyDefault __d && __d.HasDefaultValue(nameof(IncludeNewSeriesAutomatically)))
            {
                var __default = __d.GetDefaultValue(nameof(IncludeNewSeriesAutomatically));
                if (__default is bool)
                {
                    var __typed_IncludeNewSeriesAutomatically = (bool)__default;
                    IncludeNewSeriesAutomatically = __typed_IncludeNewSeriesAutomatically;
                }
                else if (__default != null)
                {
                    IncludeNewSeriesAutomatically = __converter.ChangeType<bool>(__default);
                }
            }
            else
            {
                IncludeNewSeriesAutomatically = true;
            }

            // A missing entry, or one that is not an ImmutableSearchTree<string, object>, becomes
            // the empty tree, so the nested list is still loaded through a wrapper named
            // Operations.
            var __value_Operations = __store.GetPropertyObject("Operations") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
            var __source_Operations = Operations;
            if (__source_Operations != null)
            {
                var __storeNested_Operations = new AnalysisChannelProperties(nameof(Operations), __value_Operations ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                // Since Operations has no setter, the existing instance is the one loaded, and
                // callers holding it see the reloaded list.
                __storeNested_Operations.LoadRecord<global::ZallaRen.AnalyticsProperties.Analyses.CrossSection.CrossSectionOperations>(__source_Operations, __converter, __factory);
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

    }
}
