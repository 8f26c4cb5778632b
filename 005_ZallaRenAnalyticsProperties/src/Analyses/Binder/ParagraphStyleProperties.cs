/*
 * Holds a paragraph style with two values, text alignment and margin. It uses the same copy and
 * load pattern as ParagraphProperties but stands on its own base class. The explicit interface
 * members forward to the virtual ApplyTo and LoadRecordFromStoreGenerated, so subclasses can
 * extend them. Loading takes each value from the store, then from a declared default, then from a
 * fallback.
 */
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Windows;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    public class ParagraphStyleProperties : PropertyChangedBase, IGeneratedApplyProperties<ParagraphStyleProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        private TextAlignment m_textAlignment;

        /// <summary>
        /// Starts as a uniform 0, matching the declared default "0" and the load fallback.
        /// </summary>
        private Thickness m_margin = new Thickness(0);

        static ParagraphStyleProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<ParagraphStyleProperties>(ApplyVariablesGenerated);
        }

        [ManuscriptProperty("Text alignment", Default = TextAlignment.Left)]
        public TextAlignment TextAlignment
        {
            get { return m_textAlignment; }
            set { UpdateProperty(ref m_textAlignment, value, nameof(TextAlignment)); }
        }

        [ManuscriptProperty("Margin", Default = "0")]
        public Thickness Margin
        {
            get { return m_margin; }
            set { UpdateProperty(ref m_margin, value, nameof(Margin)); }
        }

        /// <summary>
        /// The cast throws for a target of another type. A null target passes through the cast and
        /// then fails with ArgumentNullException in ApplyTo.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((ParagraphStyleProperties)target, recordFactory, filter);
        }

        /// <summary>
        /// Each value is copied only when the filter is null or accepts the property name.
        /// </summary>
        public virtual void ApplyTo(ParagraphStyleProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (filter == null || filter(this, nameof(TextAlignment)))
            {
                target.TextAlignment = TextAlignment;
            }
            if (filter == null || filter(this, nameof(Margin)))
            {
                target.Margin = Margin;
            }
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase store, IReadOnlyDictionary<string, DocumentVariable> variables, IConverter converter)
        {
        }

        /// <summary>
        /// Forwards to the virtual method, so an override in a subclass also runs when the method
        /// is called through the interface.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase store, IConverter converter, IRecordFactory factory)
        {
            LoadRecordFromStoreGenerated(store, converter, factory);
        }

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase store, IConverter converter, IRecordFactory factory)
        {
            if (TryLoadPropertyValue<TextAlignment>(store, converter, nameof(TextAlignment), () => TextAlignment.Left, out TextAlignment textAlignment))
            {
                TextAlignment = textAlignment;
            }
            // The fallback converts the text "0", so an empty store gives the same zero margin as
            // a new instance.
            if (TryLoadPropertyValue<Thickness>(store, converter, nameof(Margin), () => converter.ChangeType<Thickness>("0"), out Thickness margin))
            {
                Margin = margin;
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

        /// <summary>
        /// Uses the same store, declared-default, fallback order as the matching helper in
        /// ParagraphProperties. It returns false only for a null default on a value type, and the
        /// caller then leaves the property unchanged.
        /// </summary>
        private bool TryLoadPropertyValue<T>(ManuscriptPropertiesBase store, IConverter converter, string propertyName, Func<T> fallback, out T value)
        {
            object storedValue = store.GetPropertyObject(propertyName);
            if (storedValue != null)
            {
                value = storedValue is T typedValue ? typedValue : converter.ChangeType<T>(storedValue);
                return true;
            }

            IPropertyDefault defaults = this as IPropertyDefault;
            if (defaults != null && defaults.HasDefaultValue(propertyName))
            {
                object defaultValue = defaults.GetDefaultValue(propertyName);
                if (defaultValue is T typedDefault)
                {
                    value = typedDefault;
                    return true;
                }
                if (defaultValue != null)
                {
                    value = converter.ChangeType<T>(defaultValue);
                    return true;
                }
                value = default(T);
                return !typeof(T).IsValueType;
            }

            value = fallback();
            return true;
        }
    }
}
