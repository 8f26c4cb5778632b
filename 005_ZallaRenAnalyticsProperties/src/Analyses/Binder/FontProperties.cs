/*
 * Extends the font template with switches for custom weight, style, size, stretch, text color and
 * background color, plus a background color and a text decoration. ApplyTo copies template values
 * first, then these eight to a FontProperties target, each only when the filter allows.
 * LoadRecordFromStoreGenerated loads template values first, then reads each property from the
 * store, converting if needed, and falls back to a declared default and then a fixed value. The
 * static constructor registers the variable step, which forwards to the shared helper with the
 * template type.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using System.Windows;
using System.Windows.Media;


namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    /// <summary>
    /// Each Use flag is stored apart from the value it governs; this class only stores, copies and
    /// loads the flags and never reads them itself.
    /// </summary>
    public class FontProperties : ZallaRen.AnalyticsProperties.Analyses.Common.FontTemplateProperties
    {
        private bool m_useCustomFontWeight;
        private bool m_useCustomFontStyle;
        private bool m_useCustomFontSize;
        private bool m_useCustomFontStretch;
        private bool m_useCustomTextColor;
        /// <summary>
        /// Starts as Transparent to match the attribute default; the load fallback reaches the same
        /// name through the converter instead.
        /// </summary>
        private Color m_backgroundColor = Colors.Transparent;
        private bool m_useCustomBackgroundColor;
        /// <summary>
        /// Holds the enum's default value until set or loaded; the load fallback assigns
        /// TextDecoration.None explicitly.
        /// </summary>
        private TextDecoration m_textDecoration;

        /// <summary>
        /// The Default named in each attribute matches the fixed value the load method falls back
        /// to when nothing is stored or declared.
        /// </summary>
        [ManuscriptProperty("Use custom font weight", Default = false)]
        public bool UseCustomFontWeight
        {
            get
            {
                return m_useCustomFontWeight;
            }

            set
            {
                UpdateProperty(ref m_useCustomFontWeight, value);
            }
        }

        [ManuscriptProperty("Use custom font style", Default = false)]
        public bool UseCustomFontStyle
        {
            get
            {
                return m_useCustomFontStyle;
            }

            set
            {
                UpdateProperty(ref m_useCustomFontStyle, value);
            }
        }

        [ManuscriptProperty("Use custom font size", Default = false)]
        public bool UseCustomFontSize
        {
            get
            {
                return m_useCustomFontSize;
            }

            set
            {
                UpdateProperty(ref m_useCustomFontSize, value);
            }
        }

        [ManuscriptProperty("Use custom font stretch", Default = false)]
        public bool UseCustomFontStretch
        {
            get
            {
                return m_useCustomFontStretch;
            }

            set
            {
                UpdateProperty(ref m_useCustomFontStretch, value);
            }
        }

        [ManuscriptProperty("Use custom text color", Default = false)]
        public bool UseCustomTextColor
        {
            get
            {
                return m_useCustomTextColor;
            }

            set
            {
                UpdateProperty(ref m_useCustomTextColor, value);
            }
        }

        /// <summary>
        /// The default is written as a string, since attribute arguments must be constants; the
        /// load fallback converts that same string.
        /// </summary>
        [ManuscriptProperty("Background color", Default = "Transparent")]
        public Color BackgroundColor
        {
            get
            {
                return m_backgroundColor;
            }

            set
            {
                UpdateProperty(ref m_backgroundColor, value);
            }
        }

        [ManuscriptProperty("Use custom background color", Default = false)]
        public bool UseCustomBackgroundColor
        {
            get
            {
                return m_useCustomBackgroundColor;
            }

            set
            {
                UpdateProperty(ref m_useCustomBackgroundColor, value);
            }
        }

        /// <summary>
        /// The property shares its name with its type; inside the class, TextDecoration.None still
        /// resolves to the type's member under C#'s rule for a member named like its type.
        /// </summary>
        [ManuscriptProperty("Text decorations", Default = TextDecoration.None)]
        public TextDecoration TextDecoration
        {
            get
            {
                return m_textDecoration;
            }

            set
            {
                UpdateProperty(ref m_textDecoration, value);
            }
        }

        /// <summary>
        /// Runs once, before FontProperties is first used.
        /// </summary>
        static FontProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<FontProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Takes the base type so it overrides the template's ApplyTo; a target that is only a
        /// FontPropertiesBase receives template values and nothing more.
        /// </summary>
        public override void ApplyTo(FontPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }
            base.ApplyTo(target, recordFactory, filter);

            if (!(target is FontProperties __typed))
            {
                return;
            }

            // Each copy is gated on its own. A filter that allows only BackgroundColor copies the
            // color but leaves the target's UseCustomBackgroundColor as it was, so a value and its
            // switch can be copied apart.
            if (filter == null || filter(this, nameof(UseCustomFontWeight)))
            {
                __typed.UseCustomFontWeight = UseCustomFontWeight;
            }

            if (filter == null || filter(this, nameof(UseCustomFontStyle)))
            {
                __typed.UseCustomFontStyle = UseCustomFontStyle;
            }

            if (filter == null || filter(this, nameof(UseCustomFontSize)))
            {
                __typed.UseCustomFontSize = UseCustomFontSize;
            }

            if (filter == null || filter(this, nameof(UseCustomFontStretch)))
            {
                __typed.UseCustomFontStretch = UseCustomFontStretch;
            }

            if (filter == null || filter(this, nameof(UseCustomTextColor)))
            {
                __typed.UseCustomTextColor = UseCustomTextColor;
            }

            if (filter == null || filter(this, nameof(BackgroundColor)))
            {
                __typed.BackgroundColor = BackgroundColor;
            }

            if (filter == null || filter(this, nameof(UseCustomBackgroundColor)))
            {
                __typed.UseCustomBackgroundColor = UseCustomBackgroundColor;
            }

            if (filter == null || filter(this, nameof(TextDecoration)))
            {
                // Copied last, in declaration order, as in the load method.
                __typed.TextDecoration = TextDecoration;
            }
        }

        private static void ApplyVariablesGenerated(
            ManuscriptPropertiesBase store,
            IReadOnlyDictionary<string, DocumentVariable> variables,
            IConverter converter)
        {
            // Passes the template type rather than FontProperties to the shared variable step.
            ManuscriptUtilities.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.Common.FontTemplateProperties), store, variables, converter);
        }

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase store, IConverter converter, IRecordFactory factory)
        {
            // Template values load first; if a conversion below throws, they stay set and later
            // properties stay unloaded.
            base.LoadRecordFromStoreGenerated(store, converter, factory);

            // Looked up once and reused for all eight properties; null when the instance doesn't
            // implement IPropertyDefault.
            IPropertyDefault defaults = this as IPropertyDefault;

            // Order for each property: the stored object, then a declared default, then a fixed
            // value. A stored bool true is assigned as is; a stored non-bool goes through
            // converter.ChangeType<bool>.
            object useCustomFontWeight = store.GetPropertyObject(nameof(UseCustomFontWeight));
            if (useCustomFontWeight != null)
            {
                if (useCustomFontWeight is bool typed)
                {
                    UseCustomFontWeight = typed;
                }
                else
                {
                    UseCustomFontWeight = converter.ChangeType<bool>(useCustomFontWeight);
                }
            }
            else if (defaults != null && defaults.HasDefaultValue(nameof(UseCustomFontWeight)))
            {
                // A declared default that is null matches neither branch below, so the property
                // keeps its current value.
                object defaultValue = defaults.GetDefaultValue(nameof(UseCustomFontWeight));
                if (defaultValue is bool typed)
                {
                    UseCustomFontWeight = typed;
                }
                else if (defaultValue != null)
                {
                    UseCustomFontWeight = converter.ChangeType<bool>(defaultValue);
                }
            }
            else
            {
                // A property absent from the store and without a declared default is reset here,
                // even if it was set earlier.
                UseCustomFontWeight = false;
            }

            // No try or catch surrounds these steps, so an exception from converter.ChangeType
            // leaves the load here.
            object useCustomFontStyle = store.GetPropertyObject(nameof(UseCustomFontStyle));
            if (useCustomFontStyle != null)
            {
                if (useCustomFontStyle is bool typed)
                {
                    UseCustomFontStyle = typed;
                }
                else
                {
                    UseCustomFontStyle = converter.ChangeType<bool>(useCustomFontStyle);
                }
            }
            else if (defaults != null && defaults.HasDefaultValue(nameof(UseCustomFontStyle)))
            {
                object defaultValue = defaults.GetDefaultValue(nameof(UseCustomFontStyle));
                if (defaultValue is bool typed)
                {
                    UseCustomFontStyle = typed;
                }
                else if (defaultValue != null)
                {
                    UseCustomFontStyle = converter.ChangeType<bool>(defaultValue);
                }
            }
            else
            {
                UseCustomFontStyle = false;
            }

            // Properties are assigned one after another through their public setters, in the order
            // they are declared.
            object useCustomFontSize = store.GetPropertyObject(nameof(UseCustomFontSize));
            if (useCustomFontSize != null)
            {
                if (useCustomFontSize is bool typed)
                {
                    UseCustomFontSize = typed;
                }
                else
                {
                    UseCustomFontSize = converter.ChangeType<bool>(useCustomFontSize);
                }
            }
            else if (defaults != null && defaults.HasDefaultValue(nameof(UseCustomFontSize)))
            {
                object defaultValue = defaults.GetDefaultValue(nameof(UseCustomFontSize));
                if (defaultValue is bool typed)
                {
                    UseCustomFontSize = typed;
                }
                else if (defaultValue != null)
                {
                    UseCustomFontSize = converter.ChangeType<bool>(defaultValue);
                }
            }
            else
            {
                UseCustomFontSize = false;
            }

            object useCustomFontStretch = store.GetPropertyObject(nameof(UseCustomFontStretch));
            if (useCustomFontStretch != null)
            {
                if (useCustomFontStretch is bool typed)
                {
                    UseCustomFontStretch = typed;
                }
                else
                {
                    UseCustomFontStretch = converter.ChangeType<bool>(useCustomFontStretch);
                }
            }
            else if (defaults != null && defaults.HasDefaultValue(nameof(UseCustomFontStretch)))
            {
                object defaultValue = defaults.GetDefaultValue(nameof(UseCustomFontStretch));
                if (defaultValue is bool typed)
                {
                    UseCustomFontStretch = typed;
                }
                else if (defaultValue != null)
                {
                    UseCustomFontStretch = converter.ChangeType<bool>(defaultValue);
                }
            }
            else
            {
                UseCustomFontStretch = false;
            }

            object useCustomTextColor = store.GetPropertyObject(nameof(UseCustomTextColor));
            if (useCustomTextColor != null)
            {
                if (useCustomTextColor is bool typed)
                {
                    UseCustomTextColor = typed;
                }
                else
                {
                    UseCustomTextColor = converter.ChangeType<bool>(useCustomTextColor);
                }
            }
            else if (defaults != null && defaults.HasDefaultValue(nameof(UseCustomTextColor)))
            {
                object defaultValue = defaults.GetDefaultValue(nameof(UseCustomTextColor));
                if (defaultValue is bool typed)
                {
                    UseCustomTextColor = typed;
                }
                else if (defaultValue != null)
                {
                    UseCustomTextColor = converter.ChangeType<bool>(defaultValue);
                }
            }
            else
            {
                UseCustomTextColor = false;
            }

            // A stored color may be a Color or another object for the converter; the fallback
            // below shows the converter is also fed strings.
            object backgroundColor = store.GetPropertyObject(nameof(BackgroundColor));
            if (backgroundColor != null)
            {
                if (backgroundColor is Color typed)
                {
                    BackgroundColor = typed;
                }
                else
                {
                    BackgroundColor = converter.ChangeType<Color>(backgroundColor);
                }
            }
            else if (defaults != null && defaults.HasDefaultValue(nameof(BackgroundColor)))
            {
                // A declared default may be a Color or any other non-null object, which is then
                // converted.
                object defaultValue = defaults.GetDefaultValue(nameof(BackgroundColor));
                if (defaultValue is Color typed)
                {
                    BackgroundColor = typed;
                }
                else if (defaultValue != null)
                {
                    BackgroundColor = converter.ChangeType<Color>(defaultValue);
                }
            }
            else
            {
                // Converts the name rather than using Colors.Transparent, so the result rests on
                // how the converter handles that string.
                BackgroundColor = converter.ChangeType<Color>("Transparent");
            }

            // Loaded after BackgroundColor, so the color is already in place when its switch is
            // set.
            object useCustomBackgroundColor = store.GetPropertyObject(nameof(UseCustomBackgroundColor));
            if (useCustomBackgroundColor != null)
            {
                if (useCustomBackgroundColor is bool typed)
                {
                    UseCustomBackgroundColor = typed;
                }
                else
                {
                    UseCustomBackgroundColor = converter.ChangeType<bool>(useCustomBackgroundColor);
                }
            }
            else if (defaults != null && defaults.HasDefaultValue(nameof(UseCustomBackgroundColor)))
            {
                object defaultValue = defaults.GetDefaultValue(nameof(UseCustomBackgroundColor));
                if (defaultValue is bool typed)
                {
                    UseCustomBackgroundColor = typed;
                }
                else if (defaultValue != null)
                {
                    UseCustomBackgroundColor = converter.ChangeType<bool>(defaultValue);
                }
            }
            else
            {
                UseCustomBackgroundColor = false;
            }

            // A stored value of another type is turned into a TextDecoration by the converter.
            object textDecoration = store.GetPropertyObject(nameof(TextDecoration));
            if (textDecoration != null)
            {
                if (textDecoration is TextDecoration typed)
                {
                    TextDecoration = typed;
                }
                else
                {
                    TextDecoration = converter.ChangeType<TextDecoration>(textDecoration);
                }
            }
            else if (defaults != null && defaults.HasDefaultValue(nameof(TextDecoration)))
            {
                object defaultValue = defaults.GetDefaultValue(nameof(TextDecoration));
                if (defaultValue is TextDecoration typed)
                {
                    TextDecoration = typed;
                }
                else if (defaultValue != null)
                {
                    TextDecoration = converter.ChangeType<TextDecoration>(defaultValue);
                }
            }
            else
            {
                // Fixed fallback matching the attribute default.
                TextDecoration = TextDecoration.None;
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
