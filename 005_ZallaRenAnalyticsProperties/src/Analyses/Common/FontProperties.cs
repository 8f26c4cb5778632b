/*
 * Extends the font template settings with three on/off flags (custom text style, color and margin)
 * that are stored, copied and reloaded together with the inherited properties. Each flag's setter
 * goes through UpdateProperty, and each attribute marks the flag as pinning with a default of
 * false. ApplyTo and LoadRecordFromStoreGenerated both run the base version first and then handle
 * the three flags, so the inherited font and margin values are settled before the flags. A static
 * constructor registers a variable handler that only defers to the base type, since this class
 * declares no variable source properties of its own.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;
using Unity;
using ZallaRen.Common.Extensions;
using ZallaRen.Common;
using System.Runtime.CompilerServices;

namespace ZallaRen.AnalyticsProperties.Analyses.Common
{
    public class FontProperties : FontTemplateProperties
    {
        /// <summary>
        /// Backing fields for the three flags; they start false, the same value as the attribute
        /// defaults and the last-resort values in LoadRecordFromStoreGenerated.
        /// </summary>
        private bool m_useCustomTextStyle;
        private bool m_useCustomTextColor;
        private bool m_useCustomTextMargin;

        /// <summary>
        /// Serves both Unity injection and JSON deserialization, and chains to the FontWeight
        /// overload with FontWeights.Regular, so an instance built this way starts at regular
        /// weight.
        /// </summary>
        [InjectionConstructor()]
        [JsonConstructor()]
        public FontProperties()
            : this(FontWeights.Regular)
        {
        }

        public FontProperties(FontWeight defaultFontWeight)
            : base(defaultFontWeight)
        {
            // nothin'
        }

        /// <summary>
        /// Passing the family selects the base constructor that also takes a family.
        /// </summary>
        public FontProperties(FontWeight defaultFontWeight, FontFamily fontFamily)
            : base(defaultFontWeight, fontFamily)
        {
            // nothin'
        }
        
        [ManuscriptProperty("Use custom text style", Default = false, IsPinning = true)]
        public bool UseCustomTextStyle
        {
            get { return m_useCustomTextStyle; }
            set { UpdateProperty<bool>(ref m_useCustomTextStyle, value); }
        }

        [ManuscriptProperty("Use custom text color", Default = false, IsPinning = true)]
        public bool UseCustomTextColor
        {
            get { return m_useCustomTextColor; }
            set { UpdateProperty<bool>(ref m_useCustomTextColor, value); }
        }
        
        [ManuscriptProperty("Use custom text style", Default = false, IsPinning = true)]
        public bool UseCustomTextMargin
        {
            get { return m_useCustomTextMargin; }
            set { UpdateProperty<bool>(ref m_useCustomTextMargin, value); }
        }
        
        
        /// <summary>
        /// Runs once, before the type is first used, so the handler is in place before variables
        /// are applied to any FontProperties instance.
        /// </summary>
        static FontProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<FontProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Throws ArgumentNullException for a null target and copies the inherited properties
        /// through the base chain. The three flags are copied only when the target is itself a
        /// FontProperties; any other FontPropertiesBase receives just the inherited part. With a
        /// filter, each flag is copied only when filter(this, name) returns true for its property
        /// name. Without a filter, all three are copied.
        /// </summary>
        public override void ApplyTo(FontPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            base.ApplyTo(target, recordFactory, filter);
            FontProperties typedTarget = target as FontProperties;

            if (typedTarget == null)
            {
                return;
            }

            if (filter != null)
            {
                if (filter(this, "UseCustomTextStyle"))
                {
                    typedTarget.UseCustomTextStyle = UseCustomTextStyle;
                }
                if (filter(this, "UseCustomTextColor"))
                {
                    typedTarget.UseCustomTextColor = UseCustomTextColor;
                }
                if (filter(this, "UseCustomTextMargin"))
                {
                    typedTarget.UseCustomTextMargin = UseCustomTextMargin;
                }
            }
            else
            {
                typedTarget.UseCustomTextStyle = UseCustomTextStyle;
                typedTarget.UseCustomTextColor = UseCustomTextColor;
                typedTarget.UseCustomTextMargin = UseCustomTextMargin;
            }
        }

        /// <summary>
        /// Passes the base type FontTemplateProperties to ManuscriptUtilities.ApplyVariables, so
        /// only the variable sources declared up the hierarchy are resolved.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(FontTemplateProperties), __store, __variables, __converter);
        }
        
        /// <summary>
        /// Each flag follows the same three steps. A stored value is used directly when it is a
        /// bool, and otherwise goes through the converter. If nothing is stored and the instance
        /// implements IPropertyDefault with a default for that name, the default is used in the
        /// same way. Otherwise the flag falls back to false. A default that exists but is null
        /// leaves the flag as it was. The base call ends by signalling
        /// DoneSettingPropertiesFromSet, so on a FontProperties instance that signal is raised once
        /// after the inherited properties and again after the three flags.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            var UseCustomTextStyle_value = (__store.GetPropertyObject("UseCustomTextStyle"));
            if (UseCustomTextStyle_value != null)
            {
                if (UseCustomTextStyle_value is bool)
                {
                    bool result = (bool)UseCustomTextStyle_value;
                    this.UseCustomTextStyle = result;
                }
                else
                {
                    this.UseCustomTextStyle = __converter.ChangeType<Boolean>(UseCustomTextStyle_value);
                }
            }
            else if (this is IPropertyDefault _this && _this.HasDefaultValue("UseCustomTextStyle"))
            {
                var defaultValue = _this.GetDefaultValue("UseCustomTextStyle");
                if (defaultValue is bool typedDefaultValue)
                {
                    this.UseCustomTextStyle = typedDefaultValue;
                }
                else if (defaultValue != null)
                {
                    this.UseCustomTextStyle = __converter.ChangeType<Boolean>(defaultValue);
                }
            }
            else
            {
                // The last-resort value is the same as Default = false in the attribute.
                this.UseCustomTextStyle = false;
            }
            // Same three-step lookup, for the color flag.
            var UseCustomTextColor_value = (__store.GetPropertyObject("UseCustomTextColor"));
            if (UseCustomTextColor_value != null)
            {
                if (UseCustomTextColor_value is bool)
                {
                    bool result = (bool)UseCustomTextColor_value;
                    this.UseCustomTextColor = result;
                }
                else
                {
                    this.UseCustomTextColor = __converter.ChangeType<Boolean>(UseCustomTextColor_value);
                }
            }
            else if (this is IPropertyDefault _this && _this.HasDefaultValue("UseCustomTextColor"))
            {
                var defaultValue = _this.GetDefaultValue("UseCustomTextColor");
                if (defaultValue is bool typedDefaultValue)
                {
                    this.UseCustomTextColor = typedDefaultValue;
                }
                else if (defaultValue != null)
                {
                    this.UseCustomTextColor = __converter.ChangeType<Boolean>(defaultValue);
                }
            }
            else
            {
                this.UseCustomTextColor = false;
            }
            // Same three-step lookup, for the margin flag.
            var UseCustomTextMargin_value = (__store.GetPropertyObject("UseCustomTextMargin"));
            if (UseCustomTextMargin_value != null)
            {
                if (UseCustomTextMargin_value is bool)
                {
                    bool result = (bool)UseCustomTextMargin_value;
                    this.UseCustomTextMargin = result;
                }
                else
                {
                    this.UseCustomTextMargin = __converter.ChangeType<Boolean>(UseCustomTextMargin_value);
                }
            }
            else if (this is IPropertyDefault _this && _this.HasDefaultValue("UseCustomTextMargin"))
            {
                var defaultValue = _this.GetDefaultValue("UseCustomTextMargin");
                if (defaultValue is bool typedDefaultValue)
                {
                    this.UseCustomTextMargin = typedDefaultValue;
                }
                else if (defaultValue != null)
                {
                    this.UseCustomTextMargin = __converter.ChangeType<Boolean>(defaultValue);
                }
            }
            else
            {
                this.UseCustomTextMargin = false;
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
