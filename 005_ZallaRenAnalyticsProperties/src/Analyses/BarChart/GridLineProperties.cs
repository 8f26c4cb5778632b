/*
 * Extends the grid line template settings with two flags, UseCustomStyle and UseCustomColor, and
 * carries them through the same copy, variable and load paths as its base class. ApplyTo copies
 * the base settings first and then copies the two flags, but only when the target is also a
 * GridLineProperties. Loading runs the base load before reading the flags, so colour, width, dash
 * style and their sources are already set when the flags are resolved.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
    using System;
    using System.Collections.Generic;
    using Common;
    using ZallaRen.Common;
    using ZallaRen.Common.Extensions;

    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public class GridLineProperties : GridLineTemplateProperties
    {
        private bool m_useCustomStyle;
        private bool m_useCustomColor;

        /// <summary>
        /// Registers this type's own variable step so that the step is also found for
        /// GridLineProperties and not only for its base.
        /// </summary>
        static GridLineProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<GridLineProperties>(ApplyVariablesGenerated);
        }

        [ManuscriptProperty("Use custom style", Default = false, IsPinning = true)]
        public bool UseCustomStyle
        {
            get { return m_useCustomStyle; }
            set { UpdateProperty(ref m_useCustomStyle, value); }
        }

        [ManuscriptProperty("Use custom color", Default = false, IsPinning = true)]
        public bool UseCustomColor
        {
            get { return m_useCustomColor; }
            set { UpdateProperty(ref m_useCustomColor, value); }
        }

        public override void ApplyTo(GridLineTemplateProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));
            base.ApplyTo(target, recordFactory, filter);

            // A plain GridLineTemplateProperties target has no flags to receive, so the method
            // ends after the base copy.
            var targetProps = target as GridLineProperties;
            if (targetProps == null) return;

            // A filter that returns false for a name leaves that flag on the target unchanged, and
            // a null filter copies both flags.
            if (filter == null || filter(this, nameof(UseCustomStyle)))
            {
                targetProps.UseCustomStyle = UseCustomStyle;
            }
            if (filter == null || filter(this, nameof(UseCustomColor)))
            {
                targetProps.UseCustomColor = UseCustomColor;
            }
        }

        /// <summary>
        /// Only the base type's variable-bound properties are handed on, because this class
        /// declares no source properties for its two flags.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase store, IReadOnlyDictionary<string, DocumentVariable> variables, IConverter converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(GridLineTemplateProperties), store, variables, converter);
        }

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase store, IConverter converter, IRecordFactory factory)
        {
            // The base load finishes with its own DoneSettingPropertiesFromSet call before the
            // flags below are read.
            base.LoadRecordFromStoreGenerated(store, converter, factory);
            var defaults = this as IPropertyDefault;

            // Each flag is resolved in this order: a stored value, used directly if it is a bool
            // and otherwise passed through converter.ChangeType<bool> (for example, a stored
            // string "true"), then a default from IPropertyDefault if this object provides one,
            // and finally false.
            object useCustomStyle = store.GetPropertyObject(nameof(UseCustomStyle));
            if (useCustomStyle != null)
            {
                UseCustomStyle = useCustomStyle is bool ? (bool)useCustomStyle : converter.ChangeType<bool>(useCustomStyle);
            }
            else if (defaults != null && defaults.HasDefaultValue(nameof(UseCustomStyle)))
            {
                object defaultValue = defaults.GetDefaultValue(nameof(UseCustomStyle));
                // A default that is null leaves the flag at its current value.
                if (defaultValue is bool) UseCustomStyle = (bool)defaultValue;
                else if (defaultValue != null) UseCustomStyle = converter.ChangeType<bool>(defaultValue);
            }
            else
            {
                UseCustomStyle = false;
            }

            object useCustomColor = store.GetPropertyObject(nameof(UseCustomColor));
            if (useCustomColor != null)
            {
                UseCustomColor = useCustomColor is bool ? (bool)useCustomColor : converter.ChangeType<bool>(useCustomColor);
            }
            else if (defaults != null && defaults.HasDefaultValue(nameof(UseCustomColor)))
            {
                object defaultValue = defaults.GetDefaultValue(nameof(UseCustomColor));
                if (defaultValue is bool) UseCustomColor = (bool)defaultValue;
                else if (defaultValue != null) UseCustomColor = converter.ChangeType<bool>(defaultValue);
            }
            else
            {
                UseCustomColor = false;
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
