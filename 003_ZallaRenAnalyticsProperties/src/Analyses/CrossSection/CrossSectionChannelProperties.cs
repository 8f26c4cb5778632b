/*
 * Describes one channel's settings for the cross-section analysis: whether it is included and
 * whether its series is new. ApplyTo copies these settings from one channel to another, and a
 * filter can pick which ones. LoadRecordFromStoreGenerated fills them from a property store. The
 * base class's values are handled first in both cases. The static constructor registers how
 * document variables are applied to the store for this type.
 */
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using System;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.CrossSection
{
    public class CrossSectionChannelProperties : ListChannelBase
    {
        /// <summary>
        /// Starts true, which matches the attribute default and the last fallback used when
        /// loading.
        /// </summary>
        private bool m_isIncluded = true;
        /// <summary>
        /// Starts false, but a load that finds neither a stored value nor a default sets it to
        /// true. A new instance and a loaded one can therefore hold different values.
        /// </summary>
        private bool m_isNew;

        [System.Obsolete("Obsolete as of ca mid 2014, the IsIncluded is set per operation now")]
        [ManuscriptProperty("Include in cross section", Default = true)]
        public bool IsIncluded
        {
            get => this.m_isIncluded;
            set => this.UpdateProperty(ref this.m_isIncluded, value);
        }

        [ManuscriptProperty("Series is new", Default = true)]
        public bool IsNew
        {
            get => this.m_isNew;
            set => this.UpdateProperty(ref this.m_isNew, value);
        }

        /// <summary>
        /// Runs once before the type is first used. It hooks ApplyVariablesGenerated into
        /// ManuscriptUtilities so that variable application can find this type.
        /// </summary>
        static CrossSectionChannelProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<CrossSectionChannelProperties>(ApplyVariablesGenerated);
        }

        public override void ApplyTo(ListChannelBase target, IRecordFactory recordFactory,
            Func<object, string, bool> filter = null)
        {
            if (target is null)
                throw new System.ArgumentNullException("target");

            base.ApplyTo(target, recordFactory, filter);

            // The base properties have already been copied. If the target is another kind of
            // ListChannelBase, it gets only those base properties.
            if (target is not CrossSectionChannelProperties target_typed)
                return;

            // A null filter copies every property. Otherwise the filter is asked with this source
            // and the property name, and the property is skipped when it answers false.
            if (filter == null || filter(this, "IsIncluded"))
                target_typed.IsIncluded = this.IsIncluded;

            if (filter == null || filter(this, "IsNew"))
                target_typed.IsNew = this.IsNew;
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), __store, __variables, __converter);
        }

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            // Order of lookup: a stored value first, used as is if it is already a bool, otherwise
            // converted (a stored string "false" becomes false through the converter). Then an
            // IPropertyDefault default. Last, the value true.
            object isIncludedObj = __store.GetPropertyObject("IsIncluded");
            if (isIncludedObj != null)
            {
                if (isIncludedObj is bool)
                    this.IsIncluded = ((bool)isIncludedObj);
                else
                    this.IsIncluded = __converter.ChangeType<bool>(isIncludedObj);
            }
            else if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("IsIncluded"))
            {
                // A null default leaves IsIncluded as it was. It does not reset the value.
                object defaultStore = ((IPropertyDefault)this).GetDefaultValue("IsIncluded");
                if (defaultStore is bool)
                    this.IsIncluded = ((bool)defaultStore);
                else if (defaultStore != null)
                    this.IsIncluded = __converter.ChangeType<bool>(defaultStore);
            }
            else
                this.IsIncluded = true;
            // Same lookup order as IsIncluded: stored value, then default, then true.
            object isNewObj = __store.GetPropertyObject("IsNew");
            if (isNewObj != null)
            {
                if (isNewObj is bool)
                    this.IsNew = ((bool)isNewObj);
                else
                    this.IsNew = __converter.ChangeType<bool>(isNewObj);
            }
            else if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("IsNew"))
            {
                object defaultStore = ((IPropertyDefault)this).GetDefaultValue("IsNew");
                if (defaultStore is bool)
                    this.IsNew = ((bool)defaultStore);
                else if (defaultStore != null)
                    this.IsNew = __converter.ChangeType<bool>(defaultStore);
            }
            else
                this.IsNew = true;
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
