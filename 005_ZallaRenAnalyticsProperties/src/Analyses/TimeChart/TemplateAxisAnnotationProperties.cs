/*
 * Holds an axis annotation's line color, width and dash style, each paired with a source string
 * that can bind it to a document variable. The static constructor registers
 * ApplyVariablesGenerated, which resolves source strings beginning with "Variable\\" against a
 * variable dictionary and writes the converted value into the matching value property of a store.
 * LoadRecordFromStoreGenerated then reads all six properties from such a store, falling back to
 * IPropertyDefault or built-in defaults. ApplyTo copies the properties onto another instance,
 * optionally filtered by property name.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using System;
using System.Windows.Media;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	[ManuscriptGenerator]
	[System.CLSCompliant(false)]
	public class TemplateAxisAnnotationProperties : PropertyChangedBase, IAxisAnnotationTemplate, IGeneratedApplyProperties<TemplateAxisAnnotationProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
	{
        /// <summary>
        /// A static constructor runs once, before the type is first used, so the variable routine
        /// is registered for this type before any instance or static member is touched.
        /// </summary>
        static TemplateAxisAnnotationProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<TemplateAxisAnnotationProperties>(ApplyVariablesGenerated);
        }

		/// <summary>
		/// Lets callers that hold only an object reach ApplyTo; the cast throws
		/// InvalidCastException when target is some other type.
		/// </summary>
		void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
		{
			ApplyTo((TemplateAxisAnnotationProperties) target, recordFactory, filter);
		}

		/// <summary>
		/// Copies each property when filter is null or filter(this, name) returns true. For
		/// example, a filter that returns true only for "Color" changes target.Color and leaves its
		/// ColorSource untouched. recordFactory is not read here. A null target throws before
		/// anything is copied.
		/// </summary>
		public virtual void ApplyTo(TemplateAxisAnnotationProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter=null)
		{
			if (target == null) { throw new ArgumentNullException("target"); }
			if (filter == null || filter(this, "Color")) { target.Color = Color; }
			if (filter == null || filter(this, "LineWidth")) { target.LineWidth = LineWidth; }
			if (filter == null || filter(this, "LineDashStyle")) { target.LineDashStyle = this.LineDashStyle; }
			if (filter == null || filter(this, "ColorSource")) { target.ColorSource = ColorSource; }
			if (filter == null || filter(this, "LineWidthSource")) { target.LineWidthSource = LineWidthSource; }
			if (filter == null || filter(this, "LineDashStyleSource")) { target.LineDashStyleSource = LineDashStyleSource; }
		}

        /// <summary>
        /// Works on the store, not on an instance, handling three value/source pairs in the same
        /// way. Suppose ColorSource is "Variable\\X" and the dictionary holds that key with a
        /// non-Color value: the converter changes it to Color and stores it under "Color". A source
        /// without the prefix, or a null source, is left alone.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, IConverter __converter)
        {
            {
			    string __value = __store.GetProperty<string>("ColorSource");
			    if (__value != null
				        && __value.StartsWith("Variable\\", StringComparison.Ordinal))
			    {
				    DocumentVariable __tempVariable;
				    // The whole source string, prefix included, is the dictionary key, and the
				    // prefix test is ordinal and case-sensitive.
				    if (!__variables.TryGetValue(__value, out __tempVariable))
				    {
					    // An unknown variable unbinds the property by nulling its source, while
					    // the stored Color keeps whatever value it already had.
					    __store.StoreProperty("ColorSource", null);
				    }
				    else
				    {
					    object toStore = __tempVariable.ValueFromField(typeof (Color));
					    // A variable that yields null for the field leaves the stored Color
					    // unchanged and keeps the binding.
					    if (toStore != null)
					    {
						    if (!(toStore is Color))
						    {
							    toStore = __converter.ChangeType(typeof (Color), toStore);
						    }
						    __store.StoreProperty("Color", toStore);
					    }
				    }
			    }
		    }

		    {
			    // Same rule as for color, except the variable value is converted to double and
			    // written to "LineWidth".
			    string __value = __store.GetProperty<string>("LineWidthSource");
			    if (__value != null
				        && __value.StartsWith("Variable\\", StringComparison.Ordinal))
			    {
				    DocumentVariable __tempVariable;
				    if (!__variables.TryGetValue(__value, out __tempVariable))
				    {
					    __store.StoreProperty("LineWidthSource", null);
				    }
				    else
				    {
					    object toStore = __tempVariable.ValueFromField(typeof (double));
					    if (toStore != null)
					    {
						    if (!(toStore is double))
						    {
							    toStore = __converter.ChangeType(typeof (double), toStore);
						    }
						    __store.StoreProperty("LineWidth", toStore);
					    }
				    }
			    }
		    }

		    {
			    // Same rule again, with the value converted to LineDashStyle and written to
			    // "LineDashStyle".
			    string __value = __store.GetProperty<string>("LineDashStyleSource");
			    if (__value != null
				        && __value.StartsWith("Variable\\", StringComparison.Ordinal))
			    {
				    DocumentVariable __tempVariable;
				    if (!__variables.TryGetValue(__value, out __tempVariable))
				    {
					    __store.StoreProperty("LineDashStyleSource", null);
				    }
				    else
				    {
					    object toStore = __tempVariable.ValueFromField(typeof (LineDashStyle));
					    if (toStore != null)
					    {
						    if (!(toStore is LineDashStyle))
						    {
							    toStore = __converter.ChangeType(typeof (LineDashStyle), toStore);
						    }
						    __store.StoreProperty("LineDashStyle", toStore);
					    }
				    }
			    }
		    }
        }

        /// <summary>
        /// Forwards to a protected virtual method, so subclasses can override loading while the
        /// interface entry point stays fixed.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
	    {
		    LoadRecordFromStoreGenerated(__store, __converter, __factory);
	    }

		/// <summary>
		/// Each value property is resolved in three steps: a stored object, cast directly or
		/// converted; otherwise an IPropertyDefault default, when this instance implements it;
		/// otherwise a hard-coded fallback of LightBlue, 1 or Solid, matching the attribute
		/// defaults. Source strings skip the default lookup and become null when absent. The final
		/// hook runs only after all six properties are set.
		/// </summary>
		protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			{
				object toConvert = __store.GetPropertyObject("Color");
				if (toConvert != null)
				{
					if (toConvert is Color)
					{
						var convertedValue = (Color) toConvert;
						Color = convertedValue;
					}
					else
					{
						Color = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<Color>(__converter, toConvert);
					}
				}
				else
				{
					var defaultValue = this as IPropertyDefault;
					// If a default is declared but GetDefaultValue returns null, neither branch
					// assigns, and Color keeps its current value rather than taking LightBlue.
					if (defaultValue != null && defaultValue.HasDefaultValue("Color"))
					{
						var defaultObject = defaultValue.GetDefaultValue("Color");
						if (defaultObject is Color)
						{
							var convertedValue = (Color) defaultObject;
							Color = convertedValue;
						}
						else if (defaultObject != null)
						{
							Color = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<Color>(__converter, defaultObject);
						}
					}
					else
					{
						// The fallback is the colour name "LightBlue" run through the converter,
						// so the result depends on that converter accepting colour names.
						Color = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<Color>(__converter, "LightBlue");
					}
				}
			}
			{
				object toConvert = __store.GetPropertyObject("LineWidth");
				if (toConvert != null)
				{
					if (toConvert is double)
					{
						var convertedValue = (double) toConvert;
						LineWidth = convertedValue;
					}
					else
					{
						LineWidth = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<double>(__converter, toConvert);
					}
				}
				else
				{
					var defaultValue = this as IPropertyDefault;
					if (defaultValue != null && defaultValue.HasDefaultValue("LineWidth"))
					{
						var defaultObject = defaultValue.GetDefaultValue("LineWidth");
						if (defaultObject is double)
						{
							var convertedValue = (double) defaultObject;
							LineWidth = convertedValue;
						}
						else if (defaultObject != null)
						{
							LineWidth = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<double>(__converter, defaultObject);
						}
					}
					else
					{
						LineWidth = (double) 1;
					}
				}
			}
			{
				object toConvert = __store.GetPropertyObject("LineDashStyle");
				if (toConvert != null)
				{
					if (toConvert is ZallaRen.AnalyticsProperties.Analyses.LineDashStyle)
					{
						var convertedValue = (ZallaRen.AnalyticsProperties.Analyses.LineDashStyle) toConvert;
						this.LineDashStyle = convertedValue;
					}
					else
					{
						this.LineDashStyle = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>(__converter, toConvert);
					}
				}
				else
				{
					var defaultValue = this as IPropertyDefault;
					if (defaultValue != null && defaultValue.HasDefaultValue("LineDashStyle"))
					{
						var defaultObject = defaultValue.GetDefaultValue("LineDashStyle");
						if (defaultObject is ZallaRen.AnalyticsProperties.Analyses.LineDashStyle)
						{
							var convertedValue = (ZallaRen.AnalyticsProperties.Analyses.LineDashStyle) defaultObject;
							this.LineDashStyle = convertedValue;
						}
						else if (defaultObject != null)
						{
							this.LineDashStyle = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>(__converter, defaultObject);
						}
					}
					else
					{
						this.LineDashStyle = ZallaRen.AnalyticsProperties.Analyses.LineDashStyle.Solid;
					}
				}
			}
			{
				// A missing source means the property is unbound, so null is assigned instead of
				// looking for a default.
				object toConvert = __store.GetPropertyObject("ColorSource");
				if (toConvert != null)
				{
					var convertedValue = toConvert as string;
					if (convertedValue != null)
					{
						ColorSource = convertedValue;
					}
					else
					{
						ColorSource = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<string>(__converter, toConvert);
					}
				}
				else
				{
					ColorSource = null;
				}
			}
			{
				object toConvert = __store.GetPropertyObject("LineWidthSource");
				if (toConvert != null)
				{
					var convertedValue = toConvert as string;
					if (convertedValue != null)
					{
						LineWidthSource = convertedValue;
					}
					else
					{
						LineWidthSource = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<string>(__converter, toConvert);
					}
				}
				else
				{
					LineWidthSource = null;
				}
			}
			{
				object toConvert = __store.GetPropertyObject("LineDashStyleSource");
				if (toConvert != null)
				{
					var convertedValue = toConvert as string;
					if (convertedValue != null)
					{
						LineDashStyleSource = convertedValue;
					}
					else
					{
						LineDashStyleSource = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<string>(__converter, toConvert);
					}
				}
				else
				{
					LineDashStyleSource = null;
				}
			}

			(this as ZallaRen.AnalyticsProperties.IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}


        /// <summary>
        /// The initial value equals the load fallback, so a new instance and one loaded from an
        /// empty store agree when no IPropertyDefault is present.
        /// </summary>
        private System.Windows.Media.Color m_color = System.Windows.Media.Colors.LightBlue;
        [ManuscriptProperty("Ornament color", Default = "LightBlue")]
        public Color Color
        {
            get
            {
                return m_color;
            }
            set
            {
                base.UpdateProperty(ref m_color, value, "Color");
            }
        }
        private double m_lineWidth = 1.0;
        [ManuscriptProperty("Line width", Default = 1.0)]
        public double LineWidth
        {
            get
            {
                return m_lineWidth;
            }
            set
            {
                base.UpdateProperty(ref m_lineWidth, value, "LineWidth");
            }
        }
        /// <summary>
        /// No initializer, so the field starts at the enum's zero value, whereas loading from an
        /// empty store assigns Solid explicitly.
        /// </summary>
        private LineDashStyle m_lineDashStyle;
        [ManuscriptProperty("Line dash style", Default = (LineDashStyle) LineDashStyle.Solid)]
        public LineDashStyle LineDashStyle
        {
            get
            {
                return this.m_lineDashStyle;
            }
            set
            {
                base.UpdateProperty(ref this.m_lineDashStyle, value, "LineDashStyle");
            }
        }
        private string m_colorSource;
        /// <summary>
        /// VariableTargets names "Color", the property that ApplyVariablesGenerated fills from the
        /// variable this string points to.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Color" } )]
        public string ColorSource
        {
            get { return m_colorSource; }
            // Source strings go through SetProperty, while the value properties go through
            // UpdateProperty on the same base class.
            set { SetProperty(ref m_colorSource, value, "ColorSource"); }
        }

        private string m_lineWidthSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "LineWidth" } )]
        public string LineWidthSource
        {
            get { return m_lineWidthSource; }
            set { SetProperty(ref m_lineWidthSource, value, "LineWidthSource"); }
        }

        private string m_lineDashStyleSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "LineDashStyle" } )]
        public string LineDashStyleSource
        {
            get { return m_lineDashStyleSource; }
            set { SetProperty(ref m_lineDashStyleSource, value, "LineDashStyleSource"); }
        }
	}
}
