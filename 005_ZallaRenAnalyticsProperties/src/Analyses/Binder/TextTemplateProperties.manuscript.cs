/*
 * Holds one numeric setting, a fixed height, together with an optional variable source that can
 * supply it. The height starts as NaN, and zero or negative values are raised to 1. The static
 * constructor registers ApplyVariablesGenerated, which resolves HeightSource against the document
 * variables and writes the resulting double into the store. LoadRecordFromStoreGenerated then
 * reads Height and HeightSource from the store into this object, and ApplyTo copies both onto
 * another instance.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    [ManuscriptGenerator]
    [global::System.CLSCompliant(false)]
    public class TextTemplateProperties : PropertyChangedBase, IGeneratedApplyProperties<TextTemplateProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        static TextTemplateProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<TextTemplateProperties>(new Action<ManuscriptPropertiesBase, IReadOnlyDictionary<string, DocumentVariable>, IConverter>(ApplyVariablesGenerated));
        }

        [ManuscriptProperty("Fixed height", Default = double.NaN)]
        public double Height
        {
            get { return m_height; }
            // Any value at or below zero is stored as 1, so setting -5 leaves 1. NaN fails the
            // comparison and is stored unchanged, which matches the field's initial value. Both
            // Height and ActualHeight raise change notifications because ActualHeight only mirrors
            // Height.
            set
            {
                if (DoubleExtension.IsEqualValue(m_height, value))
                    return;

                if (value <= 0d)
                    m_height = 1d;
                else
                    m_height = value;

                OnPropertyChanged(nameof(Height));
                OnPropertyChanged(nameof(ActualHeight));
            }
        }

        public double ActualHeight
        {
            get { return Height; }
            // Unlike Height, this setter throws for a value at or below zero instead of clamping
            // it, though NaN passes the check. Setting Height already raises ActualHeight, so a
            // changed value raises it twice.
            set
            {
                if (value <= 0d)
                    throw new ArgumentOutOfRangeException(nameof(value), value, "Must be greater than zero.");

                Height = value;
                OnPropertyChanged(nameof(ActualHeight));
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "Height" })]
        public string HeightSource
        {
            get { return m_heightSource; }
            set { SetProperty(ref m_heightSource, value, nameof(HeightSource)); }
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((TextTemplateProperties)target, recordFactory, filter);
        }

        public virtual void ApplyTo(TextTemplateProperties target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            // Copying through the target's setter applies the clamp and the notifications there
            // too.
            if (filter == null || filter(this, nameof(Height)))
                target.Height = Height;
            if (filter == null || filter(this, nameof(HeightSource)))
                target.HeightSource = HeightSource;
        }

        /// <summary>
        /// A HeightSource that starts with the variable prefix is looked up as a whole key. A
        /// missing variable clears the source in the store. A found non-null value is converted to
        /// double if needed and stored under Height, where the next load reads it.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            string heightSource = __store.GetProperty<string>(nameof(HeightSource), (IConverter)null);
            if (heightSource != null && heightSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable variable;
                if (!__variables.TryGetValue(heightSource, out variable))
                {
                    __store.StoreProperty(nameof(HeightSource), null);
                    return;
                }

                object value = variable.ValueFromField(typeof(double), (string)null);
                if (value != null)
                {
                    if (!(value is double))
                        value = __converter.ChangeType(typeof(double), value);
                    __store.StoreProperty(nameof(Height), value);
                }
            }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            object height = __store.GetPropertyObject(nameof(Height));
            if (height != null)
            {
                // Stored values pass through the Height setter, so a stored 0 loads as 1.
                if (height is double heightValue)
                    Height = heightValue;
                else
                    Height = ConverterExtensions.ChangeType<double>(__converter, height);
            }
            else
            {
                // This class does not declare IPropertyDefault, so the NaN fallback is taken
                // unless a subclass supplies defaults.
                IPropertyDefault defaults = this as IPropertyDefault;
                if (defaults != null && defaults.HasDefaultValue(nameof(Height)))
                {
                    object defaultHeight = defaults.GetDefaultValue(nameof(Height));
                    if (defaultHeight is double defaultHeightValue)
                        Height = defaultHeightValue;
                    else if (defaultHeight != null)
                        Height = ConverterExtensions.ChangeType<double>(__converter, defaultHeight);
                }
                else
                {
                    Height = double.NaN;
                }
            }

            object heightSource = __store.GetPropertyObject(nameof(HeightSource));
            if (heightSource != null)
            {
                string heightSourceText = heightSource as string;
                if (heightSourceText != null)
                    HeightSource = heightSourceText;
                else
                    HeightSource = ConverterExtensions.ChangeType<string>(__converter, heightSource);
            }
            else
            {
                // An absent source resets HeightSource to null instead of keeping an earlier
                // value.
                HeightSource = null;
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

        private string m_heightSource;
        /// <summary>
        /// Starts at NaN to match the Default declared on Height.
        /// </summary>
        private double m_height = double.NaN;
    }
}
