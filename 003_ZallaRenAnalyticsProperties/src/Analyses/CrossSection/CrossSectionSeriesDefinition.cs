/*
 * Marks one series for the cross-section model with two flags: whether it is included and whether
 * it was added automatically. Equality and hashing rest on ChannelId, compared ignoring case, and
 * on IsIncluded only, so two definitions with different IsNew values still compare equal. ApplyTo
 * copies both flags under an optional filter. LoadRecordFromStoreGenerated reads them from the
 * store, falling back to false and true.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common.Extensions;


namespace ZallaRen.AnalyticsProperties.Analyses.CrossSection
{
    [Manuscript("Defines a time series definition.")]
    public sealed class CrossSectionSeriesDefinition: ChannelIdPropertiesBase, IManuscriptPropertiesState, IGeneratedApplyProperties<CrossSectionSeriesDefinition>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        [ManuscriptProperty("Whether to include a series in the cross section model", Default = false)]
        public bool IsIncluded
        {
            get { return m_isIncluded; }
            set
            {
                UpdateProperty(ref m_isIncluded, value);
            }
        }

        [ManuscriptProperty("Whether the model is automatically added or not", Default = true)]
        public bool IsNew
        {
            get { return m_isNew; }
            set
            {
                UpdateProperty(ref m_isNew, value);
            }
        }

        /// <summary>
        /// A plain auto-property with no change notification; ApplyTo, loading and equality all
        /// leave it out.
        /// </summary>
        public bool HasUnsavedProperties { get; set; }

        private bool m_isIncluded;
        private bool m_isNew;

        public override int GetHashCode()
        {
            // Hashes the same pair that Equals compares, using the case-insensitive hash of
            // ChannelId, so "ab" and "AB" with equal IsIncluded give the same hash. A null id
            // hashes as 0. IsIncluded is settable, so changing it while the object sits in a
            // hashed collection changes its hash.
            return (ChannelId == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(ChannelId), IsIncluded).GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var __otherObj = obj as CrossSectionSeriesDefinition;
            if (__otherObj == null)
                return false;

            // Two null ids count as equal here, matching the 0 hash used for a null id.
            if (!string.Equals(ChannelId, __otherObj.ChannelId, StringComparison.OrdinalIgnoreCase))
                return false;

            if (IsIncluded != __otherObj.IsIncluded)
                return false;

            return true;
        }

        /// <summary>
        /// Empty; loading still ends by calling it, since this class implements
        /// IManuscriptPropertiesState.
        /// </summary>
        public void DoneSettingPropertiesFromSet()
        {
        }

        static CrossSectionSeriesDefinition()
        {
            ManuscriptUtilities.RegisterApplyVariables<CrossSectionSeriesDefinition>(ApplyVariablesGenerated);
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((CrossSectionSeriesDefinition)target, recordFactory, filter);
        }

        public void ApplyTo(CrossSectionSeriesDefinition target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            if (filter == null || filter(this, nameof(IsIncluded)))
                target.IsIncluded = IsIncluded;

            if (filter == null || filter(this, nameof(IsNew)))
                target.IsNew = IsNew;

        }
        /// <summary>
        /// Registered but empty, so applying variables leaves this type unchanged.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// There is no IPropertyDefault step here: a missing or null stored value goes straight to
        /// the fixed fallback.
        /// </summary>
        private void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            var __value_IsIncluded = __store.GetPropertyObject("IsIncluded");
            if (__value_IsIncluded != null)
            {
                if (__value_IsIncluded is bool)
                {
                    var __typed_IsIncluded = (bool)__value_IsIncluded;
                    IsIncluded = __typed_IsIncluded;
                }
                else
                {
                    IsIncluded = __converter.ChangeType<bool>(__value_IsIncluded);
                }
            }
            else
            {
                // This false, and the true for IsNew below, repeat the attribute defaults.
                IsIncluded = false;
            }

            var __value_IsNew = __store.GetPropertyObject("IsNew");
            if (__value_IsNew != null)
            {
                if (__value_IsNew is bool)
                {
                    var __typed_IsNew = (bool)__value_IsNew;
                    IsNew = __typed_IsNew;
                }
                else
                {
                    IsNew = __converter.ChangeType<bool>(__value_IsNew);
                }
            }
            else
            {
                IsNew = true;
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

    }
}
