/*
 * Holds a chart element's font and text-color settings as change-notifying properties and moves
 * them between a property store, document variables and other instances. The static constructor
 * registers ApplyVariablesGenerated for this type with ManuscriptUtilities. That method rewrites
 * the font and color entries in the store from the variables named by FontSource and
 * TextColorSource. LoadRecordFromStoreGenerated reads the same store keys into the properties,
 * falling back to declared defaults. ApplyTo copies the nine settings onto another instance,
 * optionally filtered per property name.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses
{
	[ManuscriptGenerator]
	[CLSCompliant(false)]
	public abstract class StyleFontPropertiesBase : PropertyChangedBase, IGeneratedApplyProperties<StyleFontPropertiesBase>, IGeneratedApplyProperties, IGeneratedLoadRecord
	{
		/// <summary>
		/// Starts at the normal style so an instance is usable before any store is loaded. Loading
		/// with no stored value and no default replaces it with whatever the converter creates.
		/// </summary>
		private FontStyle m_fontStyle = FontStyles.Normal;
		[ManuscriptPropertyAttribute("Title font style", IsStyle = true, VariableSource = "FontSource")]
		[ManuscriptVariableAttribute(Field = "Style")]
		public FontStyle FontStyle { get { return m_fontStyle; } set { UpdateProperty(ref m_fontStyle, value, "FontStyle"); } }

		private FontStretch m_fontStretch = FontStretches.Medium;
		[ManuscriptPropertyAttribute("Title font strech", IsStyle = true, VariableSource = "FontSource")]
		[ManuscriptVariableAttribute(Field = "Stretch")]
		public FontStretch FontStretch { get { return m_fontStretch; } set { UpdateProperty(ref m_fontStretch, value, "FontStretch"); } }

		private FontWeight m_fontWeight = FontWeights.Normal;
		[ManuscriptPropertyAttribute("Title font weight", IsStyle = true, VariableSource = "FontSource")]
		[ManuscriptVariableAttribute(Field = "Weight")]
		public FontWeight FontWeight { get { return m_fontWeight; } set { UpdateProperty(ref m_fontWeight, value, "FontWeight"); } }

		/// <summary>
		/// Starts as null. Loading with no stored value and no usable default sets it back to null
		/// rather than creating a value.
		/// </summary>
		private FontFamily m_fontFamily;
		[ManuscriptPropertyAttribute("Value axis font family", IsStyle=true, VariableSource = "FontSource")]
		[ManuscriptVariableAttribute(Field = "Family")]
		public FontFamily FontFamily { get { return m_fontFamily; } set { UpdateProperty(ref m_fontFamily, value, "FontFamily"); } }

		/// <summary>
		/// The 12 here matches the attribute's Default and the "12" text the loader converts when
		/// neither the store nor IPropertyDefault supplies a size.
		/// </summary>
		private double m_fontSize = 12;
		[ManuscriptPropertyAttribute("Axis label font size", Default = "12", IsStyle = true, VariableSource = "FontSource")]
		[ManuscriptVariableAttribute(Field = "Size")]
		public double FontSize { get { return m_fontSize; } set { UpdateProperty(ref m_fontSize, value, "FontSize"); } }

		/// <summary>
		/// When the store has no unit, the loader falls back to FontUnit.Point, which matches the
		/// attribute's Default.
		/// </summary>
		private FontUnit m_selectedFontUnit;
		[ManuscriptPropertyAttribute("Font unit", Default = FontUnit.Point, IsStyle = true, VariableSource = "FontSource")]
		[ManuscriptVariableAttribute(Field = "Unit")]
		public FontUnit SelectedFontUnit { get { return m_selectedFontUnit; } set { UpdateProperty(ref m_selectedFontUnit, value, "SelectedFontUnit"); } }

		/// <summary>
		/// Unlike the font properties, its attribute names no VariableSource. A variable reaches it
		/// only through TextColorSource, whose VariableTargets lists it.
		/// </summary>
		private Color m_textColor = Colors.Black;
		[ManuscriptPropertyAttribute("Text color", IsStyle = true, Default = "Black")]
		public Color TextColor { get { return m_textColor; } set { UpdateProperty(ref m_textColor, value, "TextColor"); } }

		/// <summary>
		/// Runs once, on first use of the type, and registers the variable resolver so that
		/// ManuscriptUtilities can find it by this type.
		/// </summary>
		static StyleFontPropertiesBase()
		{
			ManuscriptUtilities.RegisterApplyVariables<StyleFontPropertiesBase>(ApplyVariablesGenerated);
		}

		/// <summary>
		/// Entry point for untyped callers. The cast throws InvalidCastException if target is not a
		/// StyleFontPropertiesBase.
		/// </summary>
		void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
		{
			ApplyTo((StyleFontPropertiesBase)target, recordFactory, filter);
		}

		/// <summary>Apply the properties to the target object.</summary>
		public virtual void ApplyTo(StyleFontPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			// A null target is rejected before any property is touched, so that case leaves
			// nothing half-copied.
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}
			// Each line asks the filter with this instance and the property name, and a null
			// filter copies everything. For example, a filter returning false only for "TextColor"
			// copies all but the color. The two source strings are copied too, so the target stays
			// linked to the same variables.
			if (filter == null || filter(this, "FontStyle")) { target.FontStyle = this.FontStyle; }
			if (filter == null || filter(this, "FontWeight")) { target.FontWeight = this.FontWeight; }
			if (filter == null || filter(this, "FontStretch")) { target.FontStretch = this.FontStretch; }
			if (filter == null || filter(this, "FontFamily")) { target.FontFamily = this.FontFamily; }
			if (filter == null || filter(this, "FontSize")) { target.FontSize = this.FontSize; }
			if (filter == null || filter(this, "SelectedFontUnit")) { target.SelectedFontUnit = this.SelectedFontUnit; }
			if (filter == null || filter(this, "TextColor")) { target.TextColor = this.TextColor; }
			if (filter == null || filter(this, "FontSource")) { target.FontSource = this.FontSource; }
			if (filter == null || filter(this, "TextColorSource")) { target.TextColorSource = this.TextColorSource; }
		}

		/// <summary>
		/// Works only on the store, not on an instance. It rewrites stored font and color entries
		/// from document variables, and those values become property values when
		/// LoadRecordFromStoreGenerated reads the same keys.
		/// </summary>
		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
		{
			DocumentVariable __variable;
			var __tempFontSource = __store.GetProperty<string>("FontSource", null);
			// Only sources beginning with the Variable\ prefix are resolved, and null or any other
			// source is left alone. The whole source string, prefix included, is the dictionary
			// key.
			if (__tempFontSource != null && __tempFontSource.StartsWith("Variable\\", StringComparison.Ordinal))
			{
				if (!__variables.TryGetValue(__tempFontSource, out __variable))
				{
					// A source naming a variable that is not in the dictionary is cleared, while
					// the font entries already in the store stay as they are.
					__store.StoreProperty("FontSource", null);
				}
				else
				{
					object __tempValue;
					// For each field read from the variable, null means the stored value is kept,
					// and a value of another type is converted first. For example, a Size field
					// yielding the integer 14 is not a double, so it goes through ChangeType
					// before being stored as FontSize.
					__tempValue = __variable.ValueFromField(typeof(FontStyle), "Style");
					if (__tempValue != null)
					{
						if (!(__tempValue is FontStyle))
						{
							__tempValue = __converter.ChangeType(typeof(FontStyle), __tempValue);
						}
						__store.StoreProperty("FontStyle", __tempValue);
					}
					__tempValue = __variable.ValueFromField(typeof(FontWeight), "Weight");
					if (__tempValue != null)
					{
						if (!(__tempValue is FontWeight))
						{
							__tempValue = __converter.ChangeType(typeof(FontWeight), __tempValue);
						}
						__store.StoreProperty("FontWeight", __tempValue);
					}
					__tempValue = __variable.ValueFromField(typeof(FontStretch), "Stretch");
					if (__tempValue != null)
					{
						if (!(__tempValue is FontStretch))
						{
							__tempValue = __converter.ChangeType(typeof(FontStretch), __tempValue);
						}
						__store.StoreProperty("FontStretch", __tempValue);
					}
					__tempValue = __variable.ValueFromField(typeof(FontFamily), "Family");
					if (__tempValue != null)
					{
						if (!(__tempValue is FontFamily))
						{
							__tempValue = __converter.ChangeType(typeof(FontFamily), __tempValue);
						}
						__store.StoreProperty("FontFamily", __tempValue);
					}
					__tempValue = __variable.ValueFromField(typeof(double), "Size");
					if (__tempValue != null)
					{
						if (!(__tempValue is double))
						{
							__tempValue = __converter.ChangeType(typeof(double), __tempValue);
						}
						__store.StoreProperty("FontSize", __tempValue);
					}
					__tempValue = __variable.ValueFromField(typeof(FontUnit), "Unit");
					if (__tempValue != null)
					{
						if (!(__tempValue is FontUnit))
						{
							__tempValue = __converter.ChangeType(typeof(FontUnit), __tempValue);
						}
						__store.StoreProperty("SelectedFontUnit", __tempValue);
					}
				}
			}
			// The text color source is resolved the same way but independently of the font source,
			// so one can name a variable while the other does not.
			var __tempTextColorSource = __store.GetProperty<string>("TextColorSource", null);
			if (__tempTextColorSource != null && __tempTextColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
			{
				if (!__variables.TryGetValue(__tempTextColorSource, out __variable))
				{
					// The return ends the method here, since the color is the last entry to
					// resolve.
					__store.StoreProperty("TextColorSource", null);
					return;
				}
				object __tempValue;
				// It is read with a null field name, unlike the six font fields, which each name
				// one.
				__tempValue = __variable.ValueFromField(typeof(Color), null);
				if (__tempValue != null)
				{
					if (!(__tempValue is Color))
					{
						__tempValue = __converter.ChangeType(typeof(Color), __tempValue);
					}
					__store.StoreProperty("TextColor", __tempValue);
				}
			}
		}

		/// <summary>
		/// Forwards to the virtual loader, so subclasses extend loading by overriding
		/// LoadRecordFromStoreGenerated.
		/// </summary>
		void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		/// <summary>
		/// Each property is resolved in the same order. A stored value wins, converted if it is not
		/// already the property type. Otherwise a default from IPropertyDefault is used, if this
		/// instance implements it and has one. Otherwise a fixed fallback applies. For the
		/// value-type properties, a default that exists but is null leaves the current value
		/// unchanged.
		/// </summary>
		protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			object __propertyValue;
			var __tempFontStyle = __store.GetPropertyObject("FontStyle");
			if (__tempFontStyle != null)
			{
				if(__tempFontStyle is FontStyle)
				{
					var __tempFontStyleAsProperty = (FontStyle)__tempFontStyle;
					this.FontStyle = __tempFontStyleAsProperty;
				}
				else
				{
					this.FontStyle = __converter.ChangeType<FontStyle>(__tempFontStyle);
				}
			}
			else
			{
				var __tempProperty = this as IPropertyDefault;
				if (__tempProperty != null && __tempProperty.HasDefaultValue("FontStyle"))
				{
					__propertyValue = __tempProperty.GetDefaultValue("FontStyle");
					if (__propertyValue is FontStyle)
					{
						var __tempValue = (FontStyle)__propertyValue;
						this.FontStyle = __tempValue;
					}
					else if (__propertyValue != null)
					{
						this.FontStyle = __converter.ChangeType<FontStyle>(__propertyValue);
					}
				}
				else
				{
					// With no store value and no default, the converter creates the value,
					// replacing whatever the field held.
					this.FontStyle = (FontStyle)__converter.CreateType(typeof(FontStyle));
				}
			}
			var __tempFontWeight = __store.GetPropertyObject("FontWeight");
			if (__tempFontWeight != null)
			{
				if(__tempFontWeight is FontWeight)
				{
					var __tempFontWeightAsProperty = (FontWeight)__tempFontWeight;
					this.FontWeight = __tempFontWeightAsProperty;
				}
				else
				{
					this.FontWeight = __converter.ChangeType<FontWeight>(__tempFontWeight);
				}
			}
			else
			{
				var __tempProperty = this as IPropertyDefault;
				if (__tempProperty != null && __tempProperty.HasDefaultValue("FontWeight"))
				{
					__propertyValue = __tempProperty.GetDefaultValue("FontWeight");
					if (__propertyValue is FontWeight)
					{
						var __tempValue = (FontWeight)__propertyValue;
						this.FontWeight = __tempValue;
					}
					else if (__propertyValue != null)
					{
						this.FontWeight = __converter.ChangeType<FontWeight>(__propertyValue);
					}
				}
				else
				{
					this.FontWeight = (FontWeight)__converter.CreateType(typeof(FontWeight));
				}
			}
			var __tempFontStretch = __store.GetPropertyObject("FontStretch");
			if (__tempFontStretch != null)
			{
				if(__tempFontStretch is FontStretch)
				{
					var __tempFontStretchAsProperty = (FontStretch)__tempFontStretch;
					this.FontStretch = __tempFontStretchAsProperty;
				}
				else
				{
					this.FontStretch = __converter.ChangeType<FontStretch>(__tempFontStretch);
				}
			}
			else
			{
				var __tempProperty = this as IPropertyDefault;
				if (__tempProperty != null && __tempProperty.HasDefaultValue("FontStretch"))
				{
					__propertyValue = __tempProperty.GetDefaultValue("FontStretch");
					if (__propertyValue is FontStretch)
					{
						var __tempValue = (FontStretch)__propertyValue;
						this.FontStretch = __tempValue;
					}
					else if (__propertyValue != null)
					{
						this.FontStretch = __converter.ChangeType<FontStretch>(__propertyValue);
					}
				}
				else
				{
					this.FontStretch = (FontStretch)__converter.CreateType(typeof(FontStretch));
				}
			}
			var __tempFontFamily = __store.GetPropertyObject("FontFamily");
			if (__tempFontFamily != null)
			{
				// FontFamily is a reference type, so it is tested with as rather than is. Null
				// becomes its fallback instead of a created value.
				var __tempFontFamilyAsProperty = __tempFontFamily as FontFamily;
				if(__tempFontFamilyAsProperty != null)
				{
					this.FontFamily = __tempFontFamilyAsProperty;
				}
				else
				{
					this.FontFamily = __converter.ChangeType<FontFamily>(__tempFontFamily);
				}
			}
			else
			{
				var __tempProperty = this as IPropertyDefault;
				if (__tempProperty != null && __tempProperty.HasDefaultValue("FontFamily"))
				{
					__propertyValue = __tempProperty.GetDefaultValue("FontFamily");
					var __tempValue = __propertyValue as FontFamily;
					if (__tempValue != null)
					{
						this.FontFamily = __tempValue;
					}
					else if (__propertyValue != null)
					{
						this.FontFamily = __converter.ChangeType<FontFamily>(__propertyValue);
					}
					else
					{
						this.FontFamily = null;
					}
				}
				else
				{
					this.FontFamily = null;
				}
			}
			var __tempFontSize = __store.GetPropertyObject("FontSize");
			if (__tempFontSize != null)
			{
				if(__tempFontSize is double)
				{
					var __tempFontSizeAsProperty = (double)__tempFontSize;
					this.FontSize = __tempFontSizeAsProperty;
				}
				else
				{
					this.FontSize = __converter.ChangeType<double>(__tempFontSize);
				}
			}
			else
			{
				var __tempProperty = this as IPropertyDefault;
				if (__tempProperty != null && __tempProperty.HasDefaultValue("FontSize"))
				{
					__propertyValue = __tempProperty.GetDefaultValue("FontSize");
					if (__propertyValue is double)
					{
						var __tempValue = (double)__propertyValue;
						this.FontSize = __tempValue;
					}
					else if (__propertyValue != null)
					{
						this.FontSize = __converter.ChangeType<double>(__propertyValue);
					}
				}
				else
				{
					// The fallback is the attribute's Default text "12" run through the converter.
					this.FontSize = __converter.ChangeType<double>("12");
				}
			}
			var __tempSelectedFontUnit = __store.GetPropertyObject("SelectedFontUnit");
			if (__tempSelectedFontUnit != null)
			{
				if(__tempSelectedFontUnit is FontUnit)
				{
					var __tempSelectedFontUnitAsProperty = (FontUnit)__tempSelectedFontUnit;
					this.SelectedFontUnit = __tempSelectedFontUnitAsProperty;
				}
				else
				{
					this.SelectedFontUnit = __converter.ChangeType<FontUnit>(__tempSelectedFontUnit);
				}
			}
			else
			{
				var __tempProperty = this as IPropertyDefault;
				if (__tempProperty != null && __tempProperty.HasDefaultValue("SelectedFontUnit"))
				{
					__propertyValue = __tempProperty.GetDefaultValue("SelectedFontUnit");
					if (__propertyValue is FontUnit)
					{
						var __tempValue = (FontUnit)__propertyValue;
						this.SelectedFontUnit = __tempValue;
					}
					else if (__propertyValue != null)
					{
						this.SelectedFontUnit = __converter.ChangeType<FontUnit>(__propertyValue);
					}
				}
				else
				{
					// Unlike the other fallbacks, this one is a literal enum value rather than
					// converted text or a created instance.
					this.SelectedFontUnit = FontUnit.Point;
				}
			}
			var __tempTextColor = __store.GetPropertyObject("TextColor");
			if (__tempTextColor != null)
			{
				if(__tempTextColor is Color)
				{
					var __tempTextColorAsProperty = (Color)__tempTextColor;
					this.TextColor = __tempTextColorAsProperty;
				}
				else
				{
					this.TextColor = __converter.ChangeType<Color>(__tempTextColor);
				}
			}
			else
			{
				var __tempProperty = this as IPropertyDefault;
				if (__tempProperty != null && __tempProperty.HasDefaultValue("TextColor"))
				{
					__propertyValue = __tempProperty.GetDefaultValue("TextColor");
					if (__propertyValue is Color)
					{
						var __tempValue = (Color)__propertyValue;
						this.TextColor = __tempValue;
					}
					else if (__propertyValue != null)
					{
						this.TextColor = __converter.ChangeType<Color>(__propertyValue);
					}
				}
				else
				{
					// Converts the text "Black", which is the attribute's Default, rather than
					// assigning Colors.Black directly.
					this.TextColor = __converter.ChangeType<Color>("Black");
				}
			}
			// The source strings have no defaults, so a missing entry sets them to null. With a
			// null source, ApplyVariablesGenerated skips resolving that source's targets.
			var __tempFontSource = __store.GetPropertyObject("FontSource");
			if (__tempFontSource != null)
			{
				var __tempFontSourceAsProperty = __tempFontSource as string;
				if(__tempFontSourceAsProperty != null)
				{
					this.FontSource = __tempFontSourceAsProperty;
				}
				else
				{
					this.FontSource = __converter.ChangeType<string>(__tempFontSource);
				}
			}
			else
			{
				this.FontSource = null;
			}
			// TextColorSource is the last property loaded. After it, an instance implementing
			// IManuscriptPropertiesState is told that setting from the store is done, so anything
			// reacting to that sees the whole set.
			var __tempTextColorSource = __store.GetPropertyObject("TextColorSource");
			if (__tempTextColorSource != null)
			{
				var __tempTextColorSourceAsProperty = __tempTextColorSource as string;
				if(__tempTextColorSourceAsProperty != null)
				{
					this.TextColorSource = __tempTextColorSourceAsProperty;
				}
				else
				{
					this.TextColorSource = __converter.ChangeType<string>(__tempTextColorSource);
				}
			}
			else
			{
				this.TextColorSource = null;
			}
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}

		/// <summary>
		/// Names the variable that supplies the six font properties listed in VariableTargets. Only
		/// values beginning with the Variable\ prefix are resolved.
		/// </summary>
		private string m_fontSource;
		[ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string [] { "FontStyle","FontWeight","FontStretch","FontFamily","FontSize","SelectedFontUnit" })]
		public string FontSource { get { return m_fontSource; } set { SetProperty(ref m_fontSource, value, "FontSource"); } }

		/// <summary>
		/// Plays the same role as FontSource, for TextColor alone.
		/// </summary>
		private string m_textColorSource;
		[ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string [] { "TextColor" })]
		public string TextColorSource { get { return m_textColorSource; } set { SetProperty(ref m_textColorSource, value, "TextColorSource"); } }
	}
}
