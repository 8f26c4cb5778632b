/*
 * Groups the major and minor grid-line settings as two nested property objects and moves them
 * between property stores and record objects. ApplyTo copies each source child into the matching
 * child of the target. When the target child is missing, it is created through the record factory,
 * or with a new instance if the factory returns null. ApplyVariablesGenerated is registered from
 * the static constructor and applies document variables to each nested store that is present.
 * LoadRecordFromStoreGenerated fills each child from its sub-tree, either reusing the existing
 * child or obtaining one from the factory. It then signals DoneSettingPropertiesFromSet.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using System;
using System.Collections.Generic;
using ZallaRen.Common.Collections;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    public class GridLinesProperties : PropertyChangedBase, IGridLinesProperties, IGeneratedApplyProperties<GridLinesProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        private MajorGridLinesProperties m_majorGridLines;
        private MinorGridLinesProperties m_minorGridLines;

        [ManuscriptNestedProperty]
        public MajorGridLinesProperties MajorGridLines
        {
            get { return m_majorGridLines; }
            set
            {
                UpdateProperty(ref m_majorGridLines, value, nameof(MajorGridLines));
            }
        }

        [ManuscriptNestedProperty]
        public MinorGridLinesProperties MinorGridLines
        {
            get { return m_minorGridLines; }
            set
            {
                UpdateProperty(ref m_minorGridLines, value, nameof(MinorGridLines));
            }
        }

        static GridLinesProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<GridLinesProperties>((__store, __variables, __converter) =>
            {
                ApplyVariablesGenerated(__store, __variables, __converter);
            });
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
              ApplyTo((GridLinesProperties)target, recordFactory, filter);
        }

        public virtual void ApplyTo(GridLinesProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));
                // A false filter result for "MajorGridLines" skips the whole nested object, so
                // none of its inner properties are copied.
                if (filter == null || filter(this, "MajorGridLines"))
                {
                    var __nestedSource = MajorGridLines;
                    if (__nestedSource == null)
                    {
                        // A null source child is an error even when the target already has a
                        // child, so a null can never be copied over a value.
                        throw new ArgumentException("Nested property 'MajorGridLines' in source must not be null.");
                    }
                    var __nestedTarget = target.MajorGridLines;
                    if (__nestedTarget == null)
                    {
                        // The factory gets the source child as context; a null result falls back
                        // to the parameterless constructor, so the copy below always has a
                        // non-null target.
                        __nestedTarget = (MajorGridLinesProperties)recordFactory.Create(typeof(MajorGridLinesProperties), "MajorGridLines", __nestedSource) ?? new MajorGridLinesProperties();
                        target.MajorGridLines = __nestedTarget;
                    }
                    // The same filter is passed down, so it also decides each inner property of
                    // the nested object.
                    ManuscriptUtilities.ApplyProperties2(__nestedSource, __nestedTarget, recordFactory, filter);
                }
                // Follows the same steps as the major block, using the MinorGridLines name and
                // type.
                if (filter == null || filter(this, "MinorGridLines"))
                {
                    var __nestedSource = MinorGridLines;
                    if (__nestedSource == null)
                    {
                        throw new ArgumentException("Nested property 'MinorGridLines' in source must not be null.");
                    }
                    var __nestedTarget = target.MinorGridLines;
                    if (__nestedTarget == null)
                    {
                        __nestedTarget = (MinorGridLinesProperties)recordFactory.Create(typeof(MinorGridLinesProperties), "MinorGridLines", __nestedSource) ?? new MinorGridLinesProperties();
                        target.MinorGridLines = __nestedTarget;
                    }
                    ManuscriptUtilities.ApplyProperties2(__nestedSource, __nestedTarget, recordFactory, filter);
                }
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // Only nested entries that exist in the store are processed, and a missing key is
            // skipped silently.
            if (__store.TryGetNestedProperty("MajorGridLines", out var __property0))
            {
                __property0.ApplyVariables(typeof(MajorGridLinesProperties), __variables, __converter);
                // The nested store is written back under the same key, so the parent entry
                // reflects the applied variables.
                __store.StoreProperty("MajorGridLines", __property0.ManuscriptPropertyStore);
            }
            if (__store.TryGetNestedProperty("MinorGridLines", out var __property1))
            {
                __property1.ApplyVariables(typeof(MinorGridLinesProperties), __variables, __converter);
                __store.StoreProperty("MinorGridLines", __property1.ManuscriptPropertyStore);
            }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            {
                // An absent value, or a value that is not a search tree, becomes null here and is
                // replaced by the empty tree, so the child loads as if nothing were stored.
                var __np = __store.GetPropertyObject("MajorGridLines") as ImmutableSearchTree<string, object>;
                // An existing child is loaded in place and its reference is kept, so holders of
                // that object see the new values.
                if (MajorGridLines is var __existingChild0 && __existingChild0 != null)
                {
                    ((ManuscriptPropertiesBase)new AnalysisChannelProperties("MajorGridLines", __np ?? ImmutableSearchTree<string, object>.Empty))
                        .LoadRecord(__existingChild0, __converter, __factory);
                }
                else
                {
                    var __manuscriptProperties = new AnalysisChannelProperties("MajorGridLines", __np ?? ImmutableSearchTree<string, object>.Empty);
                    // If the factory returns null, MajorGridLines is left unchanged; unlike
                    // ApplyTo, there is no fallback to a new instance here.
                    var __recordT = (MajorGridLinesProperties)__factory.Create(typeof(MajorGridLinesProperties), "MajorGridLines", __manuscriptProperties);
                    if (__recordT != null)
                    {
                        ((ManuscriptPropertiesBase)__manuscriptProperties).LoadRecord(__recordT, __converter, __factory);
                        // The record is assigned only after it has been loaded, so the property
                        // never exposes a half-filled child.
                        MajorGridLines = __recordT;
                    }
                }
            }
            {
                // Repeats the major-grid-line load, using the MinorGridLines key and type.
                var __np = __store.GetPropertyObject("MinorGridLines") as ImmutableSearchTree<string, object>;
                if (MinorGridLines is var __existingChild1 && __existingChild1 != null)
                {
                    ((ManuscriptPropertiesBase)new AnalysisChannelProperties("MinorGridLines", __np ?? ImmutableSearchTree<string, object>.Empty))
                        .LoadRecord(__existingChild1, __converter, __factory);
                }
                else
                {
                    var __manuscriptProperties = new AnalysisChannelProperties("MinorGridLines", __np ?? ImmutableSearchTree<string, object>.Empty);
                    var __recordT = (MinorGridLinesProperties)__factory.Create(typeof(MinorGridLinesProperties), "MinorGridLines", __manuscriptProperties);
                    if (__recordT != null)
                    {
                        ((ManuscriptPropertiesBase)__manuscriptProperties).LoadRecord(__recordT, __converter, __factory);
                        // The minor child is assigned only after it has been loaded, for the same
                        // reason as the major child.
                        MinorGridLines = __recordT;
                    }
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
