/*
 * Holds a range paint color and an optional variable-source string that can drive it. The static
 * constructor registers ApplyVariablesGenerated, which resolves a ColorSource beginning with
 * "Variable\" against the document variables and writes the converted value into the store under
 * "Color". LoadRecordFromStoreGenerated then reads Color and ColorSource back from that store,
 * with fallbacks. ApplyTo copies both properties onto another instance, filtered per property
 * name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart {
    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public class TemplateRangePaintProperties : PropertyChangedBase, IRangePaintTemplate, IGeneratedApplyProperties<TemplateRangePaintProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord {
        /// <summary>
        /// Backing field for ColorSource; null means no variable drives the color.
        /// </summary>
        private string m_colorSource;
        [ManuscriptProperty("Range paint color", Default = "#40000000")]
        public Color Color { 
            get { 
                return m_color; 
            }
            set { 
                UpdateProperty(ref m_color, value, "Color"); 
            }
        }

        /// <summary>
        /// Runs once per type before first use, so the variable hook is registered before any
        /// instance exists.
        /// </summary>
        static TemplateRangePaintProperties() {
            ManuscriptUtilities.RegisterApplyVariables<TemplateRangePaintProperties>(ApplyVariablesGenerated);
        }
        #region Generated Code
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter) {
            ApplyTo((TemplateRangePaintProperties) target, recordFactory, filter); 
        }
        /// <summary>
        /// The filter receives this instance and a property name and decides whether that property
        /// is copied; a null filter copies both. A null target throws before anything is copied.
        /// </summary>
        public virtual void ApplyTo(TemplateRangePaintProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null) {
            if (target == null) { throw new ArgumentNullException("target"); }
            if (filter == null || filter(this, "Color")) {
                target.Color = Color; 
            }
            if (filter == null || filter(this, "ColorSource")) {
                target.ColorSource = ColorSource; 
            }
        }
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter) {
            var varColorSource = __store.GetProperty<string>("ColorSource", null);
            // An ordinal prefix match, so values without the exact "Variable\" prefix are left
            // untouched and Color keeps its stored value.
            if (varColorSource != null && varColorSource.StartsWith(@"Variable\", StringComparison.Ordinal)) {
                DocumentVariable variableColorSource;
                if (!__variables.TryGetValue(varColorSource, out variableColorSource)) {
                    // The stale source is cleared, but the stored Color is left as it was.
                    __store.StoreProperty("ColorSource", null); // no longer refers to an existing variable
                } else {
                    // If the variable yields null, nothing is stored and the previous Color
                    // stands.
                    var fieldColorSource = variableColorSource.ValueFromField(typeof(Color), null);
                    if (fieldColorSource != null) {
                        // Conversion runs only when the value is not already a Color.
                        if (!(fieldColorSource is Color)) {
                            fieldColorSource = __converter.ChangeType(typeof(Color), fieldColorSource);
                        }
                        __store.StoreProperty("Color", fieldColorSource);
                    }
                }
            }
        }
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory) {
            LoadRecordFromStoreGenerated(__store, __converter, __factory); 
        }
        /// <summary>
        /// Color is chosen in this order: the stored value, then a default from IPropertyDefault,
        /// then the literal "#40000000". If a default exists but is null, Color keeps whatever
        /// value it already had.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory) {
            {
                var __propertyValue = __store.GetPropertyObject("Color");
                if (__propertyValue != null) {
                    if (__propertyValue is Color __propertyValueColor) {
                        Color = __propertyValueColor;
                    } else {
                        Color = __converter.ChangeType<Color>(__propertyValue);
                    }
                } else if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("Color")) {
                    var propertyValueObj = propertyDefault.GetDefaultValue("Color");
                    if (propertyValueObj is Color msoPropertyValue) {
                        Color = msoPropertyValue;
                    } else if (propertyValueObj != null) {
                        Color = __converter.ChangeType<Color>(propertyValueObj);
                    }
                } else {
                    Color = __converter.ChangeType<Color>(@"#40000000");
                }
            }
            {
                var __propertyValue = __store.GetPropertyObject("ColorSource");
                if (__propertyValue != null) {
                    if (__propertyValue is string __propertyValueString) {
                        ColorSource = __propertyValueString;
                    } else {
                        ColorSource = __converter.ChangeType<string>(__propertyValue);
                    }
                } else {
                    // Unlike Color, a missing ColorSource has no default and is reset to null.
                    ColorSource = null;
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet(); 
        }
        #endregion
        /// <summary>
        /// VariableTargets ties this source to the Color property that ApplyVariablesGenerated
        /// fills.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "Color" })]
        public string ColorSource { 
            get { 
                return m_colorSource; 
            }
            set {
                SetProperty(ref m_colorSource, value, "ColorSource"); 
            }
        }

        /// <summary>
        /// Initial color before any load: alpha 0x40 with zero red, green and blue.
        /// </summary>
        private Color m_color = Color.FromArgb(0x40, 0, 0, 0);
    }
}
