/*
 * Abstract base that adds an inline type, defaulting to Run, to ordered channel properties.
 * ApplyTo copies base values and then the inline type to any InlineProperties target when the
 * filter allows. LoadRecordFromStoreGenerated loads base values, then the inline type from the
 * store, a declared default or Run, in that order. The static constructor registers the variable
 * step, which hands OrderedChannelPropertiesBase to the shared helper.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    public abstract class InlineProperties : OrderedChannelPropertiesBase
    {
        private InlineType m_inlineType;

        [ManuscriptProperty("Inline type", Default = InlineType.Run)]
        public InlineType InlineType
        {
            get
            {
                return m_inlineType;
            }

            set
            {
                UpdateProperty(ref m_inlineType, value);
            }
        }

        static InlineProperties()
        {
            // Registers against InlineProperties itself, not against each subclass.
            ManuscriptUtilities.RegisterApplyVariables<InlineProperties>(ApplyVariablesGenerated);
        }

        public override void ApplyTo(OrderedChannelPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }
            base.ApplyTo(target, recordFactory, filter);

            // A target that is ordered-channel properties but not InlineProperties receives only
            // the base values.
            if (!(target is InlineProperties __typed))
            {
                return;
            }

            if (filter == null || filter(this, nameof(InlineType)))
            {
                __typed.InlineType = InlineType;
            }
        }

        private static void ApplyVariablesGenerated(
            ManuscriptPropertiesBase store,
            IReadOnlyDictionary<string, DocumentVariable> variables,
            IConverter converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(OrderedChannelPropertiesBase), store, variables, converter);
        }

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase store, IConverter converter, IRecordFactory factory)
        {
            base.LoadRecordFromStoreGenerated(store, converter, factory);

            // A stored InlineType is used directly; any other stored object goes through the
            // converter.
            object inlineType = store.GetPropertyObject(nameof(InlineType));
            if (inlineType != null)
            {
                if (inlineType is InlineType typed)
                {
                    InlineType = typed;
                }
                else
                {
                    InlineType = converter.ChangeType<InlineType>(inlineType);
                }
            }
            else
            {
                // Defaults are looked up only when nothing is stored; a declared default that is
                // null leaves the current value unchanged.
                IPropertyDefault defaults = this as IPropertyDefault;
                if (defaults != null && defaults.HasDefaultValue(nameof(InlineType)))
                {
                    object defaultValue = defaults.GetDefaultValue(nameof(InlineType));
                    if (defaultValue is InlineType typed)
                    {
                        InlineType = typed;
                    }
                    else if (defaultValue != null)
                    {
                        InlineType = converter.ChangeType<InlineType>(defaultValue);
                    }
                }
                else
                {
                    // With nothing stored or declared, the value is reset to Run, matching the
                    // attribute default.
                    InlineType = InlineType.Run;
                }
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
