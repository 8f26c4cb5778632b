/*
 * Holds the color settings for one of two alternating rows, numbered 0 or 1 by Index, and moves
 * them between a ManuscriptPropertiesBase store and this object. The static constructor registers
 * ApplyVariablesGenerated for the type. That method resolves BackgroundColorSource and
 * SeparatorColorSource into document variable values and writes those values back into the store.
 * LoadRecordFromStoreGenerated copies each stored value into the properties, converting types
 * where needed and falling back on IPropertyDefault for the two colors; the background default
 * depends on Index. ApplyTo copies the six editable properties onto another instance and can skip
 * some of them by name.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Windows.Media;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
    [ManuscriptGenerator]
    [global::System.CLSCompliant(false)]
    public class AlternatingRowProperties : PropertyChangedBase, IPropertyDefault, IGeneratedApplyProperties<AlternatingRowProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// True if set to a custom background color.
        /// </summary>
        [ManuscriptProperty("Use custom background color.", IsPinning = true)]
        public bool UseCustomBackgroundColor
        {
            get { return m_useCustomBackgroundColor; }
            set { UpdateProperty(ref m_useCustomBackgroundColor, value); }
        }

        /// <summary>
        /// True if set to a custom separator color.
        /// </summary>
        [ManuscriptProperty("Use custom separator color.", IsPinning = true)]
        public bool UseCustomSeparatorColor
        {
            get { return m_useCustomSeparatorColor; }
            set { UpdateProperty(ref m_useCustomSeparatorColor, value); }
        }

        /// <summary>
        /// Two-entry table of default background colors, picked by Index in GetDefaultValue; the
        /// constructor's 0..1 check keeps that lookup in bounds.
        /// </summary>
        private static readonly Color[] DefaultBackgroundColors =
        {
            Color.FromRgb(0xEB, 0xEB, 0xEB),
            Color.FromRgb(0xF1, 0xF1, 0xF1),
        };

        static AlternatingRowProperties()
        {
            // A static constructor runs once per type before first use, so variable resolution for
            // this type is registered before any instance exists; the delegate is static and works
            // only on the store it is handed.
            ManuscriptUtilities.RegisterApplyVariables<AlternatingRowProperties>(new Action<ManuscriptPropertiesBase, IReadOnlyDictionary<string, DocumentVariable>, IConverter>(ApplyVariablesGenerated));
        }
        
        /// <summary>
        /// Only the two colors have defaults. For any other name, including the two flags,
        /// LoadRecordFromStoreGenerated skips GetDefaultValue and uses the converter's CreateType
        /// instead.
        /// </summary>
        public bool HasDefaultValue(string propertyName)
        {
            return propertyName == nameof(BackgroundColor) || propertyName == nameof(SeparatorColor);
        }

        public object GetDefaultValue(string propertyName)
        {
            // The background default follows Index: a row with Index 1 gets the second table
            // entry, and Index 0 gets the first (the parameterless constructor leaves Index at 0).
            // Any name that HasDefaultValue rejects throws here, so callers must check it first.
            switch (propertyName)
            {
                case nameof(BackgroundColor):
                    return DefaultBackgroundColors[Index];
                case nameof(SeparatorColor):
                    return Colors.Black;
                default:
                    throw new ArgumentOutOfRangeException(nameof(propertyName), propertyName, "No default.");
            }
        }

        /// <summary>
        /// Creates new chart style properties.
        /// </summary>
        /// <param name="index">The row index. Only 0 and 1 are valid.</param>
        [JsonConstructor]
        public AlternatingRowProperties(int index)
        {
            // Anything outside 0..1 is rejected because Index is used directly as an array index
            // into DefaultBackgroundColors. System.Text.Json binds the "index" property to this
            // parameter, so deserialized values pass the same check.
            if (index < 0 || index > 1)
                throw new ArgumentOutOfRangeException(nameof(index), index, "Only 0 and 1 are valid. ");

            Index = index;
        }

        /// <summary>
        /// Leaves Index at 0, so this instance takes the first default background color.
        /// </summary>
        public AlternatingRowProperties()
        {
        }
        
        [ManuscriptProperty("Background color.")]
        public Color BackgroundColor
        {
            get { return m_backgroundColor; }
            set { UpdateProperty(ref m_backgroundColor, value); }
        }

        [ManuscriptProperty("Separator color.")]
        public Color SeparatorColor
        {
            get { return m_separatorColor; }
            set { UpdateProperty(ref m_separatorColor, value); }
        }

        /// <summary>
        /// Contains the index of completed alternating row properties.
        /// </summary>
        [JsonPropertyName("index")]
        public int Index { get; }

        /// <summary>
        /// Holds a variable key. When it begins with the word Variable followed by a backslash,
        /// ApplyVariablesGenerated looks it up and overwrites BackgroundColor in the store with the
        /// variable's value.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "BackgroundColor" })]
        public string BackgroundColorSource
        {
            get { return m_backgroundColorSource; }
            set { SetProperty(ref m_backgroundColorSource, value, nameof(BackgroundColorSource)); }
        }

        /// <summary>
        /// Same mechanism as BackgroundColorSource, with SeparatorColor as the target.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "SeparatorColor" })]
        public string SeparatorColorSource
        {
            get { return m_separatorColorSource; }
            set { SetProperty(ref m_separatorColorSource, value, nameof(SeparatorColorSource)); }
        }

        private Color m_backgroundColor;
        private Color m_separatorColor;
        
        private bool m_useCustomBackgroundColor;
        private bool m_useCustomSeparatorColor;

        private string m_backgroundColorSource;
        private string m_separatorColorSource;

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            // The cast throws InvalidCastException for a target of another type; a null target
            // passes the cast and is then rejected by ApplyTo.
            ApplyTo((AlternatingRowProperties)target, recordFactory, filter);
        }

        /// <summary>
        /// Copies the six settable properties through the target's setters, so the target raises
        /// its own change notifications. Index is get-only and is not copied, so the target keeps
        /// its own row number and background default. The filter receives this source object and
        /// the property name, and a property is copied only when it returns true; with no filter,
        /// all six are copied.
        /// </summary>
        public virtual void ApplyTo(AlternatingRowProperties target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            if (filter == null || filter(this, nameof(BackgroundColor)))
                target.BackgroundColor = BackgroundColor;
            if (filter == null || filter(this, nameof(SeparatorColor)))
                target.SeparatorColor = SeparatorColor;
            if (filter == null || filter(this, nameof(UseCustomBackgroundColor)))
                target.UseCustomBackgroundColor = UseCustomBackgroundColor;
            if (filter == null || filter(this, nameof(UseCustomSeparatorColor)))
                target.UseCustomSeparatorColor = UseCustomSeparatorColor;
            if (filter == null || filter(this, nameof(BackgroundColorSource)))
                target.BackgroundColorSource = BackgroundColorSource;
            if (filter == null || filter(this, nameof(SeparatorColorSource)))
                target.SeparatorColorSource = SeparatorColorSource;
        }

        /// <summary>
        /// Works on the store, not on an instance. For each color, a source string with the
        /// variable prefix is used whole as the key into the variables dictionary. A missing key
        /// clears that source in the store. For a key that is found, a non-null value is converted
        /// to Color if needed and stored under the color's name, where LoadRecordFromStoreGenerated
        /// later reads it. Sources without the prefix and null variable values leave the store
        /// unchanged.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            string backgroundColorSource = __store.GetProperty<string>(nameof(BackgroundColorSource), (IConverter)null);
            if (backgroundColorSource != null && backgroundColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable backgroundVariable;
                if (!__variables.TryGetValue(backgroundColorSource, out backgroundVariable))
                {
                    // An unresolvable background source is cleared, and because this branch does
                    // not return, the separator source is still processed.
                    __store.StoreProperty(nameof(BackgroundColorSource), null);
                }
                else
                {
                    object backgroundValue = backgroundVariable.ValueFromField(typeof(Color), (string)null);
                    if (backgroundValue != null)
                    {
                        // ValueFromField may yield an object that is not a Color, so the converter
                        // turns it into one before it is stored.
                        if (!(backgroundValue is Color))
                            backgroundValue = __converter.ChangeType(typeof(Color), backgroundValue);
                        __store.StoreProperty(nameof(BackgroundColor), backgroundValue);
                    }
                }
            }

            string separatorColorSource = __store.GetProperty<string>(nameof(SeparatorColorSource), (IConverter)null);
            if (separatorColorSource != null && separatorColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable separatorVariable;
                if (!__variables.TryGetValue(separatorColorSource, out separatorVariable))
                {
                    __store.StoreProperty(nameof(SeparatorColorSource), null);
                    // Nothing follows the separator block, so returning here only skips the value
                    // lookup.
                    return;
                }

                object separatorValue = separatorVariable.ValueFromField(typeof(Color), (string)null);
                if (separatorValue != null)
                {
                    if (!(separatorValue is Color))
                        separatorValue = __converter.ChangeType(typeof(Color), separatorValue);
                    __store.StoreProperty(nameof(SeparatorColor), separatorValue);
                }
            }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// Reads each property from the store in a fixed order. A stored value is used as is when
        /// it already has the property's type and is converted otherwise. An absent value takes the
        /// IPropertyDefault default when one exists, or else the converter's CreateType result, and
        /// absent source strings become null. Example: with Index 1 and null for every key,
        /// BackgroundColor gets the second table entry, SeparatorColor gets black, and both flags
        /// get the CreateType value for bool. The closing DoneSettingPropertiesFromSet call runs
        /// only if the instance implements IManuscriptPropertiesState, which this class does not
        /// declare itself.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            IPropertyDefault defaults = this;

            object backgroundColor = __store.GetPropertyObject(nameof(BackgroundColor));
            if (backgroundColor != null)
            {
                if (backgroundColor is Color backgroundColorValue)
                    BackgroundColor = backgroundColorValue;
                else
                    BackgroundColor = ConverterExtensions.ChangeType<Color>(__converter, backgroundColor);
            }
            else if (defaults.HasDefaultValue(nameof(BackgroundColor)))
            {
                object defaultBackgroundColor = defaults.GetDefaultValue(nameof(BackgroundColor));
                // GetDefaultValue returns a Color for this name, so this first branch is the one
                // taken; a null default would leave BackgroundColor unchanged.
                if (defaultBackgroundColor is Color defaultBackgroundColorValue)
                    BackgroundColor = defaultBackgroundColorValue;
                else if (defaultBackgroundColor != null)
                    BackgroundColor = ConverterExtensions.ChangeType<Color>(__converter, defaultBackgroundColor);
            }
            else
            {
                BackgroundColor = (Color)__converter.CreateType(typeof(Color));
            }

            object separatorColor = __store.GetPropertyObject(nameof(SeparatorColor));
            if (separatorColor != null)
            {
                if (separatorColor is Color separatorColorValue)
                    SeparatorColor = separatorColorValue;
                else
                    SeparatorColor = ConverterExtensions.ChangeType<Color>(__converter, separatorColor);
            }
            else if (defaults.HasDefaultValue(nameof(SeparatorColor)))
            {
                object defaultSeparatorColor = defaults.GetDefaultValue(nameof(SeparatorColor));
                if (defaultSeparatorColor is Color defaultSeparatorColorValue)
                    SeparatorColor = defaultSeparatorColorValue;
                else if (defaultSeparatorColor != null)
                    SeparatorColor = ConverterExtensions.ChangeType<Color>(__converter, defaultSeparatorColor);
            }
            else
            {
                SeparatorColor = (Color)__converter.CreateType(typeof(Color));
            }

            object useCustomBackgroundColor = __store.GetPropertyObject(nameof(UseCustomBackgroundColor));
            if (useCustomBackgroundColor != null)
            {
                if (useCustomBackgroundColor is bool useCustomBackgroundColorValue)
                    UseCustomBackgroundColor = useCustomBackgroundColorValue;
                else
                    UseCustomBackgroundColor = ConverterExtensions.ChangeType<bool>(__converter, useCustomBackgroundColor);
            }
            else if (defaults.HasDefaultValue(nameof(UseCustomBackgroundColor)))
            {
                object defaultUseCustomBackgroundColor = defaults.GetDefaultValue(nameof(UseCustomBackgroundColor));
                if (defaultUseCustomBackgroundColor is bool defaultUseCustomBackgroundColorValue)
                    UseCustomBackgroundColor = defaultUseCustomBackgroundColorValue;
                else if (defaultUseCustomBackgroundColor != null)
                    UseCustomBackgroundColor = ConverterExtensions.ChangeType<bool>(__converter, defaultUseCustomBackgroundColor);
            }
            else
            {
                // Reached whenever the store holds no value for the flag, since HasDefaultValue
                // returns false for it.
                UseCustomBackgroundColor = (bool)__converter.CreateType(typeof(bool));
            }

            object useCustomSeparatorColor = __store.GetPropertyObject(nameof(UseCustomSeparatorColor));
            if (useCustomSeparatorColor != null)
            {
                if (useCustomSeparatorColor is bool useCustomSeparatorColorValue)
                    UseCustomSeparatorColor = useCustomSeparatorColorValue;
                else
                    UseCustomSeparatorColor = ConverterExtensions.ChangeType<bool>(__converter, useCustomSeparatorColor);
            }
            else if (defaults.HasDefaultValue(nameof(UseCustomSeparatorColor)))
            {
                object defaultUseCustomSeparatorColor = defaults.GetDefaultValue(nameof(UseCustomSeparatorColor));
                if (defaultUseCustomSeparatorColor is bool defaultUseCustomSeparatorColorValue)
                    UseCustomSeparatorColor = defaultUseCustomSeparatorColorValue;
                else if (defaultUseCustomSeparatorColor != null)
                    UseCustomSeparatorColor = ConverterExtensions.ChangeType<bool>(__converter, defaultUseCustomSeparatorColor);
            }
            else
            {
                UseCustomSeparatorColor = (bool)__converter.CreateType(typeof(bool));
            }

            object backgroundColorSource = __store.GetPropertyObject(nameof(BackgroundColorSource));
            if (backgroundColorSource != null)
            {
                // A stored string is used directly; any other object is converted to a string.
                string backgroundColorSourceText = backgroundColorSource as string;
                if (backgroundColorSourceText != null)
                    BackgroundColorSource = backgroundColorSourceText;
                else
                    BackgroundColorSource = ConverterExtensions.ChangeType<string>(__converter, backgroundColorSource);
            }
            else
            {
                // An absent source becomes null, so a source set on this object earlier is cleared
                // rather than kept.
                BackgroundColorSource = null;
            }

            object separatorColorSource = __store.GetPropertyObject(nameof(SeparatorColorSource));
            if (separatorColorSource != null)
            {
                string separatorColorSourceText = separatorColorSource as string;
                if (separatorColorSourceText != null)
                    SeparatorColorSource = separatorColorSourceText;
                else
                    SeparatorColorSource = ConverterExtensions.ChangeType<string>(__converter, separatorColorSource);
            }
            else
            {
                SeparatorColorSource = null;
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
