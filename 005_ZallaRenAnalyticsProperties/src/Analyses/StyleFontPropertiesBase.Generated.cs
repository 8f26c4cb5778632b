/*
 * Holds the font and text style of an item (style, weight, stretch, family, size, unit, text
 * color, drop shadow) plus three source strings that can bind groups of those values to document
 * variables. ApplyTo copies the values and bindings onto another instance, with an optional filter
 * that decides per property name. A static constructor registers ApplyVariablesGenerated with
 * ManuscriptUtilities. That method resolves each binding inside a property store and writes the
 * variable's values into the store under the property names. LoadRecordFromStoreGenerated then
 * reads every property from a store, falling back to defaults. Variable values reach an instance
 * only if the resolver has written them into the store before the loader reads it.
 */
using System;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses
{
	[global::ZallaRen.AnalyticsProperties.ManuscriptGeneratorAttribute]
	[global::System.CLSCompliant(false)]
	public abstract class StyleFontPropertiesBase : global::ZallaRen.AnalyticsProperties.PropertyChangedBase, global::ZallaRen.AnalyticsProperties.IGeneratedApplyProperties<StyleFontPropertiesBase>, ZallaRen.AnalyticsProperties.IGeneratedApplyProperties, global::ZallaRen.AnalyticsProperties.IGeneratedLoadRecord
	{
		/// <summary>
		/// Initial value for a freshly constructed instance only; a load that finds neither a
		/// stored value nor an IPropertyDefault default assigns what the converter's CreateType
		/// returns for FontStyle, not this initializer.
		/// </summary>
		private global::System.Windows.FontStyle m_fontStyle = global::System.Windows.FontStyles.Normal;
		/// <summary>
		/// VariableSource groups this property under FontSource, and the ManuscriptVariable Field
		/// name "Style" is the field ApplyVariablesGenerated asks the bound variable for when
		/// filling FontStyle.
		/// </summary>
		[global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Title font style", IsStyle=true, VariableSource="FontSource")]
		[global::ZallaRen.AnalyticsProperties.ManuscriptVariableAttribute(Field="Style")]
		public global::System.Windows.FontStyle FontStyle {
			get { return m_fontStyle; }
			// Every assignment in this class, including those in ApplyTo and the loader, goes
			// through this setter and UpdateProperty rather than writing the field directly.
			set { this.UpdateProperty<global::System.Windows.FontStyle>(ref this.m_fontStyle, value, "FontStyle"); }
		}
	
		/// <summary>
		/// Like FontStyle, the load fallback for FontWeight comes from the converter's CreateType
		/// rather than this initializer.
		/// </summary>
		private global::System.Windows.FontWeight m_fontWeight = global::System.Windows.FontWeights.Normal;
		[global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Title font weight", IsStyle=true, VariableSource="FontSource")]
		[global::ZallaRen.AnalyticsProperties.ManuscriptVariableAttribute(Field="Weight")]
		public global::System.Windows.FontWeight FontWeight {
			get { return m_fontWeight; }
			set { this.UpdateProperty<global::System.Windows.FontWeight>(ref this.m_fontWeight, value, "FontWeight"); }
		}
	
		private global::System.Windows.FontStretch m_fontStretch = global::System.Windows.FontStretches.Medium;
		[global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Title font strech", IsStyle=true, VariableSource="FontSource")]
		[global::ZallaRen.AnalyticsProperties.ManuscriptVariableAttribute(Field="Stretch")]
		public global::System.Windows.FontStretch FontStretch {
			get { return m_fontStretch; }
			set { this.UpdateProperty<global::System.Windows.FontStretch>(ref this.m_fontStretch, value, "FontStretch"); }
		}
	
		/// <summary>
		/// No initializer, so FontFamily starts as null; the loader also sets it to null when
		/// neither the store nor a default supplies a family.
		/// </summary>
		private global::System.Windows.Media.FontFamily m_fontFamily;
		[global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Value axis font family", IsStyle=true, VariableSource="FontSource")]
		[global::ZallaRen.AnalyticsProperties.ManuscriptVariableAttribute(Field="Family")]
		public global::System.Windows.Media.FontFamily FontFamily {
			get { return m_fontFamily; }
			set { this.UpdateProperty<global::System.Windows.Media.FontFamily>(ref this.m_fontFamily, value, "FontFamily"); }
		}
	
		/// <summary>
		/// The initializer, the attribute Default and the loader's last-resort conversion of the
		/// string "12" all aim at the same size, so a new instance and one loaded from an empty
		/// store agree.
		/// </summary>
		private double m_fontSize = 12d;
		[global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Axis label font size", Default="12", IsStyle=true, VariableSource="FontSource")]
		[global::ZallaRen.AnalyticsProperties.ManuscriptVariableAttribute(Field="Size")]
		public double FontSize {
			get { return m_fontSize; }
			set { this.UpdateProperty<double>(ref this.m_fontSize, value, "FontSize"); }
		}
	
		/// <summary>
		/// Until assigned, this enum field holds its zero value; the attribute Default and the
		/// loader fallback both name FontUnit.Point.
		/// </summary>
		private global::ZallaRen.AnalyticsProperties.Analyses.FontUnit m_selectedFontUnit;
		[global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Font unit", Default=global::ZallaRen.AnalyticsProperties.Analyses.FontUnit.Point, IsStyle=true, VariableSource="FontSource")]
		[global::ZallaRen.AnalyticsProperties.ManuscriptVariableAttribute(Field="Unit")]
		public global::ZallaRen.AnalyticsProperties.Analyses.FontUnit SelectedFontUnit {
			get { return m_selectedFontUnit; }
			set { this.UpdateProperty<global::ZallaRen.AnalyticsProperties.Analyses.FontUnit>(ref this.m_selectedFontUnit, value, "SelectedFontUnit"); }
		}
	
		/// <summary>
		/// Bound through TextColorSource instead of FontSource, and there is no ManuscriptVariable
		/// field name, so its binding requests the variable's whole value as a Color.
		/// </summary>
		private global::System.Windows.Media.Color m_textColor = global::System.Windows.Media.Colors.Black;
		[global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Text color", IsStyle=true, Default="Black")]
		public global::System.Windows.Media.Color TextColor {
			get { return m_textColor; }
			set { this.UpdateProperty<global::System.Windows.Media.Color>(ref this.m_textColor, value, "TextColor"); }
		}
	
		/// <summary>
		/// Bound through DropShadowSource; the field default, the attribute Default and the loader
		/// fallback are all false.
		/// </summary>
		private bool m_dropShadow;
		[global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Drop shadow", IsStyle=true, Default=false)]
		public bool DropShadow {
			get { return m_dropShadow; }
			set { this.UpdateProperty<bool>(ref this.m_dropShadow, value, "DropShadow"); }
		}
	
	/// <summary>
	/// Runs once before the type is first used and registers ApplyVariablesGenerated with
	/// ManuscriptUtilities under this type; AnnotationProperties registers its own delegate, which
	/// forwards to this type's resolver.
	/// </summary>
	static StyleFontPropertiesBase()
	{
		global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase>(ApplyVariablesGenerated);
	}
	
	/// <summary>
	/// Non-generic entry point: the cast throws InvalidCastException when target is of another
	/// type, while a null target passes the cast and is rejected by ApplyTo.
	/// </summary>
	void global::ZallaRen.AnalyticsProperties.IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, global::ZallaRen.AnalyticsProperties.IRecordFactory recordFactory, Func<object, string, bool> filter)
	{
		this.ApplyTo((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)target, recordFactory, filter);
	}
	
	/// <summary>
	/// Copies the eight value properties and then the three source strings onto target, one by one
	/// through target's setters. filter receives this instance and the property name and can veto
	/// any single copy; a null filter copies all eleven. Example: a filter that returns true only
	/// for "FontSize" and "FontSource" copies just the size and the font binding string, and every
	/// other property of target keeps its value.
	/// </summary>
	public virtual void ApplyTo(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase target, global::ZallaRen.AnalyticsProperties.IRecordFactory recordFactory, Func<object, string, bool> filter = null)
	{
		if (target == null)
		{
			throw new global::System.ArgumentNullException("target");
		}
	
		// The filter is invoked only when one is given, and the name it receives is the same
		// string used as the store key and as the UpdateProperty name.
		if (filter == null || filter(this, "FontStyle"))
		{
			target.FontStyle = this.FontStyle;
		}
		if (filter == null || filter(this, "FontWeight"))
		{
			target.FontWeight = this.FontWeight;
		}
		if (filter == null || filter(this, "FontStretch"))
		{
			target.FontStretch = this.FontStretch;
		}
		if (filter == null || filter(this, "FontFamily"))
		{
			target.FontFamily = this.FontFamily;
		}
		if (filter == null || filter(this, "FontSize"))
		{
			target.FontSize = this.FontSize;
		}
		if (filter == null || filter(this, "SelectedFontUnit"))
		{
			target.SelectedFontUnit = this.SelectedFontUnit;
		}
		if (filter == null || filter(this, "TextColor"))
		{
			target.TextColor = this.TextColor;
		}
		if (filter == null || filter(this, "DropShadow"))
		{
			target.DropShadow = this.DropShadow;
		}
		// Source strings are copied as well, so target ends up with the same variable bindings,
		// not only the values they produced.
		if (filter == null || filter(this, "FontSource"))
		{
			target.FontSource = this.FontSource;
		}
		if (filter == null || filter(this, "TextColorSource"))
		{
			target.TextColorSource = this.TextColorSource;
		}
		if (filter == null || filter(this, "DropShadowSource"))
		{
			target.DropShadowSource = this.DropShadowSource;
		}
	}
	
	/// <summary>
	/// Resolves variable bindings inside the store, not on an instance. For each of the three
	/// source properties it reads the stored string, treats it as a binding only if it starts with
	/// the ordinal prefix "Variable\", and uses the whole string, prefix included, as the key into
	/// variables. Example: a FontSource of "Variable\Title" that is present in variables yields up
	/// to six values (fields Style, Weight, Stretch, Family, Size, Unit), stored as FontStyle
	/// through SelectedFontUnit.
	/// </summary>
	private static void ApplyVariablesGenerated(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, global::ZallaRen.Common.IConverter __converter)
	{
		string __source = __store.GetProperty<string>("FontSource");
		// A null or unprefixed source leaves the store's values untouched; the Ordinal comparison
		// makes the prefix test case-sensitive.
		if (__source != null && __source.StartsWith("Variable\\", StringComparison.Ordinal))
		{
			global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __binding;
			// A binding to a variable that is absent from the dictionary is dropped by storing
			// null for FontSource; the six font values already in the store stay as they were.
			if (!__variables.TryGetValue(__source, out __binding))
			{
				__store.StoreProperty("FontSource", null);
			}
			else
			{
				object __variableValue;
				// ValueFromField gets the wanted type and the field name; a null result skips this
				// property, so a variable lacking a field never overwrites the stored value.
				__variableValue = __binding.ValueFromField(typeof(global::System.Windows.FontStyle), "Style");
				if (__variableValue != null)
				{
					// A value already of the target type is stored as is; anything else goes
					// through the converter, and its result is stored without a further check.
					if (!(__variableValue is global::System.Windows.FontStyle))
					{
						__variableValue = __converter.ChangeType(typeof(global::System.Windows.FontStyle), __variableValue);
					}
					__store.StoreProperty("FontStyle", __variableValue);
				}
				// Each of the six fields is handled independently, so a variable may supply only
				// some of them, for instance a weight without a size.
				__variableValue = __binding.ValueFromField(typeof(global::System.Windows.FontWeight), "Weight");
				if (__variableValue != null)
				{
					if (!(__variableValue is global::System.Windows.FontWeight))
					{
						__variableValue = __converter.ChangeType(typeof(global::System.Windows.FontWeight), __variableValue);
					}
					__store.StoreProperty("FontWeight", __variableValue);
				}
				__variableValue = __binding.ValueFromField(typeof(global::System.Windows.FontStretch), "Stretch");
				if (__variableValue != null)
				{
					if (!(__variableValue is global::System.Windows.FontStretch))
					{
						__variableValue = __converter.ChangeType(typeof(global::System.Windows.FontStretch), __variableValue);
					}
					__store.StoreProperty("FontStretch", __variableValue);
				}
				__variableValue = __binding.ValueFromField(typeof(global::System.Windows.Media.FontFamily), "Family");
				if (__variableValue != null)
				{
					if (!(__variableValue is global::System.Windows.Media.FontFamily))
					{
						__variableValue = __converter.ChangeType(typeof(global::System.Windows.Media.FontFamily), __variableValue);
					}
					__store.StoreProperty("FontFamily", __variableValue);
				}
				// Example: if the Size field yields a boxed integer 14, it is not a double, so the
				// converter turns it into a double before it is stored as FontSize.
				__variableValue = __binding.ValueFromField(typeof(double), "Size");
				if (__variableValue != null)
				{
					if (!(__variableValue is double))
					{
						__variableValue = __converter.ChangeType(typeof(double), __variableValue);
					}
					__store.StoreProperty("FontSize", __variableValue);
				}
				__variableValue = __binding.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontUnit), "Unit");
				if (__variableValue != null)
				{
					if (!(__variableValue is global::ZallaRen.AnalyticsProperties.Analyses.FontUnit))
					{
						__variableValue = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontUnit), __variableValue);
					}
					__store.StoreProperty("SelectedFontUnit", __variableValue);
				}
			}
		}
		// The text color binding follows the same pattern with a single target and no field name:
		// the binding's whole value is requested as a Color.
		__source = __store.GetProperty<string>("TextColorSource");
		if (__source != null && __source.StartsWith("Variable\\", StringComparison.Ordinal))
		{
			global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __binding;
			if (!__variables.TryGetValue(__source, out __binding))
			{
				__store.StoreProperty("TextColorSource", null);
			}
			else
			{
				object __variableValue;
				__variableValue = __binding.ValueFromField(typeof(global::System.Windows.Media.Color), null);
				if (__variableValue != null)
				{
					if (!(__variableValue is global::System.Windows.Media.Color))
					{
						__variableValue = __converter.ChangeType(typeof(global::System.Windows.Media.Color), __variableValue);
					}
					__store.StoreProperty("TextColor", __variableValue);
				}
			}
		}
		// The drop shadow binding is handled like TextColorSource and requests the whole value as
		// bool.
		__source = __store.GetProperty<string>("DropShadowSource");
		if (__source != null && __source.StartsWith("Variable\\", StringComparison.Ordinal))
		{
			global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __binding;
			if (!__variables.TryGetValue(__source, out __binding))
			{
				__store.StoreProperty("DropShadowSource", null);
			}
			else
			{
				object __variableValue;
				__variableValue = __binding.ValueFromField(typeof(bool), null);
				if (__variableValue != null)
				{
					if (!(__variableValue is bool))
					{
						__variableValue = __converter.ChangeType(typeof(bool), __variableValue);
					}
					__store.StoreProperty("DropShadow", __variableValue);
				}
			}
		}
	}
	
	/// <summary>
	/// Explicit interface entry point that forwards to the virtual loader, so an override in a
	/// derived type also takes effect when the load is called through the interface.
	/// </summary>
	void global::ZallaRen.AnalyticsProperties.IGeneratedLoadRecord.LoadRecordFromStore(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::ZallaRen.Common.IConverter __converter, global::ZallaRen.AnalyticsProperties.IRecordFactory __factory)
	{
		this.LoadRecordFromStoreGenerated(__store, __converter, __factory);
	}
	
	/// <summary>
	/// Rebuilds every property from the store. Each value property takes three steps: a non-null
	/// stored value is used directly when it already has the property type and is converted
	/// otherwise; else, if this instance implements IPropertyDefault and reports a default for the
	/// name, that default is used; else a fixed fallback applies. Source strings skip the default
	/// step and become null when absent. After the last property, DoneSettingPropertiesFromSet is
	/// called if this instance implements IManuscriptPropertiesState, so that call comes only after
	/// all eleven properties are set.
	/// </summary>
	protected virtual void LoadRecordFromStoreGenerated(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::ZallaRen.Common.IConverter __converter, global::ZallaRen.AnalyticsProperties.IRecordFactory __factory)
	{
			// A null here sends FontStyle down the default path.
			object __v = __store.GetPropertyObject("FontStyle");
			if (__v != null)
			{
				if (__v is global::System.Windows.FontStyle)
				{
					var __val = (global::System.Windows.FontStyle)__v;
					FontStyle = __val;
				}
				else
				{
					FontStyle = __converter.ChangeType<global::System.Windows.FontStyle>(__v);
				}
			}
			else if (this is global::ZallaRen.AnalyticsProperties.IPropertyDefault && ((global::ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("FontStyle"))
			{
				// A default of the right type is assigned directly and any other non-null default
				// is converted; a null default assigns nothing, so FontStyle keeps its current
				// value.
				var __default = ((global::ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("FontStyle");
				if (__default is global::System.Windows.FontStyle)
				{
					var __val = (global::System.Windows.FontStyle)__default;
					FontStyle = __val;
				}
				else if (__default != null)
				{
					FontStyle = __converter.ChangeType<global::System.Windows.FontStyle>(__default);
				}
			}
			else
			{
				// Last resort is the converter's CreateType for the type, not the
				// FontStyles.Normal field initializer.
				FontStyle = (global::System.Windows.FontStyle)__converter.CreateType(typeof(global::System.Windows.FontStyle));
			}
		// FontWeight and FontStretch repeat the FontStyle steps exactly, including the CreateType
		// fallback.
		__v = __store.GetPropertyObject("FontWeight");
			if (__v != null)
			{
				if (__v is global::System.Windows.FontWeight)
				{
					var __val = (global::System.Windows.FontWeight)__v;
					FontWeight = __val;
				}
				else
				{
					FontWeight = __converter.ChangeType<global::System.Windows.FontWeight>(__v);
				}
			}
			else if (this is global::ZallaRen.AnalyticsProperties.IPropertyDefault && ((global::ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("FontWeight"))
			{
				var __default = ((global::ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("FontWeight");
				if (__default is global::System.Windows.FontWeight)
				{
					var __val = (global::System.Windows.FontWeight)__default;
					FontWeight = __val;
				}
				else if (__default != null)
				{
					FontWeight = __converter.ChangeType<global::System.Windows.FontWeight>(__default);
				}
			}
			else
			{
				FontWeight = (global::System.Windows.FontWeight)__converter.CreateType(typeof(global::System.Windows.FontWeight));
			}
		__v = __store.GetPropertyObject("FontStretch");
			if (__v != null)
			{
				if (__v is global::System.Windows.FontStretch)
				{
					var __val = (global::System.Windows.FontStretch)__v;
					FontStretch = __val;
				}
				else
				{
					FontStretch = __converter.ChangeType<global::System.Windows.FontStretch>(__v);
				}
			}
			else if (this is global::ZallaRen.AnalyticsProperties.IPropertyDefault && ((global::ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("FontStretch"))
			{
				var __default = ((global::ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("FontStretch");
				if (__default is global::System.Windows.FontStretch)
				{
					var __val = (global::System.Windows.FontStretch)__default;
					FontStretch = __val;
				}
				else if (__default != null)
				{
					FontStretch = __converter.ChangeType<global::System.Windows.FontStretch>(__default);
				}
			}
			else
			{
				FontStretch = (global::System.Windows.FontStretch)__converter.CreateType(typeof(global::System.Windows.FontStretch));
			}
		__v = __store.GetPropertyObject("FontFamily");
			if (__v != null)
			{
				// FontFamily is a reference type, so the type test uses as plus a null check
				// instead of is plus a cast.
				var __val = __v as global::System.Windows.Media.FontFamily;
				if (__val != null)
				{
					FontFamily = __val;
				}
				else
				{
					FontFamily = __converter.ChangeType<global::System.Windows.Media.FontFamily>(__v);
				}
			}
			else if (this is global::ZallaRen.AnalyticsProperties.IPropertyDefault && ((global::ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("FontFamily"))
			{
				var __default = ((global::ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("FontFamily");
				var __val = __default as global::System.Windows.Media.FontFamily;
				if (__val != null)
				{
					FontFamily = __val;
				}
				else if (__default != null)
				{
					FontFamily = __converter.ChangeType<global::System.Windows.Media.FontFamily>(__default);
				}
				else
				{
					// Unlike the value-type properties, a null default is written through and
					// clears FontFamily.
					FontFamily = null;
				}
			}
			else
			{
				FontFamily = null;
			}
		__v = __store.GetPropertyObject("FontSize");
			if (__v != null)
			{
				if (__v is double)
				{
					var __val = (double)__v;
					FontSize = __val;
				}
				else
				{
					// Example: a stored string or integer is not a double and goes through
					// ChangeType<double>, while a stored boxed 14.0 is assigned directly.
					FontSize = __converter.ChangeType<double>(__v);
				}
			}
			else if (this is global::ZallaRen.AnalyticsProperties.IPropertyDefault && ((global::ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("FontSize"))
			{
				var __default = ((global::ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("FontSize");
				if (__default is double)
				{
					var __val = (double)__default;
					FontSize = __val;
				}
				else if (__default != null)
				{
					FontSize = __converter.ChangeType<double>(__default);
				}
			}
			else
			{
				// The fallback converts the attribute's Default string "12" through the converter.
				FontSize = __converter.ChangeType<double>("12");
			}
		__v = __store.GetPropertyObject("SelectedFontUnit");
			if (__v != null)
			{
				if (__v is global::ZallaRen.AnalyticsProperties.Analyses.FontUnit)
				{
					var __val = (global::ZallaRen.AnalyticsProperties.Analyses.FontUnit)__v;
					SelectedFontUnit = __val;
				}
				else
				{
					SelectedFontUnit = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.FontUnit>(__v);
				}
			}
			else if (this is global::ZallaRen.AnalyticsProperties.IPropertyDefault && ((global::ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("SelectedFontUnit"))
			{
				var __default = ((global::ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("SelectedFontUnit");
				if (__default is global::ZallaRen.AnalyticsProperties.Analyses.FontUnit)
				{
					var __val = (global::ZallaRen.AnalyticsProperties.Analyses.FontUnit)__default;
					SelectedFontUnit = __val;
				}
				else if (__default != null)
				{
					SelectedFontUnit = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.FontUnit>(__default);
				}
			}
			else
			{
				// The enum fallback is a constant assignment rather than a conversion from text.
				SelectedFontUnit = global::ZallaRen.AnalyticsProperties.Analyses.FontUnit.Point;
			}
		__v = __store.GetPropertyObject("TextColor");
			if (__v != null)
			{
				if (__v is global::System.Windows.Media.Color)
				{
					var __val = (global::System.Windows.Media.Color)__v;
					TextColor = __val;
				}
				else
				{
					TextColor = __converter.ChangeType<global::System.Windows.Media.Color>(__v);
				}
			}
			else if (this is global::ZallaRen.AnalyticsProperties.IPropertyDefault && ((global::ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("TextColor"))
			{
				var __default = ((global::ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("TextColor");
				if (__default is global::System.Windows.Media.Color)
				{
					var __val = (global::System.Windows.Media.Color)__default;
					TextColor = __val;
				}
				else if (__default != null)
				{
					TextColor = __converter.ChangeType<global::System.Windows.Media.Color>(__default);
				}
			}
			else
			{
				// The Color fallback converts the attribute's Default string "Black" through the
				// converter.
				TextColor = __converter.ChangeType<global::System.Windows.Media.Color>("Black");
			}
		__v = __store.GetPropertyObject("DropShadow");
			if (__v != null)
			{
				if (__v is bool)
				{
					var __val = (bool)__v;
					DropShadow = __val;
				}
				else
				{
					DropShadow = __converter.ChangeType<bool>(__v);
				}
			}
			else if (this is global::ZallaRen.AnalyticsProperties.IPropertyDefault && ((global::ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("DropShadow"))
			{
				var __default = ((global::ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("DropShadow");
				if (__default is bool)
				{
					var __val = (bool)__default;
					DropShadow = __val;
				}
				else if (__default != null)
				{
					DropShadow = __converter.ChangeType<bool>(__default);
				}
			}
			else
			{
				DropShadow = false;
			}
		// Source strings are loaded after all values: a stored non-string is converted to string,
		// and a missing entry clears the binding.
		__v = __store.GetPropertyObject("FontSource");
			if (__v != null)
			{
				var __val = __v as string;
				if (__val != null)
				{
					FontSource = __val;
				}
				else
				{
					FontSource = __converter.ChangeType<string>(__v);
				}
			}
			else
			{
				FontSource = null;
			}
		__v = __store.GetPropertyObject("TextColorSource");
			if (__v != null)
			{
				var __val = __v as string;
				if (__val != null)
				{
					TextColorSource = __val;
				}
				else
				{
					TextColorSource = __converter.ChangeType<string>(__v);
				}
			}
			else
			{
				TextColorSource = null;
			}
		__v = __store.GetPropertyObject("DropShadowSource");
			if (__v != null)
			{
				var __val = __v as string;
				if (__val != null)
				{
					DropShadowSource = __val;
				}
				else
				{
					DropShadowSource = __converter.ChangeType<string>(__v);
				}
			}
			else
			{
				DropShadowSource = null;
			}
		(this as global::ZallaRen.AnalyticsProperties.IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
	}
	
	/// <summary>
	/// VariableTargets names the six properties that ApplyVariablesGenerated fills from a
	/// FontSource binding; this list, the ManuscriptVariable Field attributes and the resolver must
	/// describe the same set.
	/// </summary>
	[global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource=true, VariableTargets=new[]{"FontStyle", "FontWeight", "FontStretch", "FontFamily", "FontSize", "SelectedFontUnit"})]
		public string FontSource {
			get { return m_fontSource; }
			set { this.SetProperty<string>(ref this.m_fontSource, value, "FontSource"); }
		}
		/// <summary>
		/// Null means no binding; the resolver skips a null source.
		/// </summary>
		private string m_fontSource;
	
		/// <summary>
		/// TextColorSource drives only TextColor, matching the single target written by the
		/// resolver.
		/// </summary>
		[global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource=true, VariableTargets=new[]{"TextColor"})]
		public string TextColorSource {
			get { return m_textColorSource; }
			set { this.SetProperty<string>(ref this.m_textColorSource, value, "TextColorSource"); }
		}
		private string m_textColorSource;
	
		/// <summary>
		/// DropShadowSource drives only DropShadow.
		/// </summary>
		[global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource=true, VariableTargets=new[]{"DropShadow"})]
		public string DropShadowSource {
			get { return m_dropShadowSource; }
			set { this.SetProperty<string>(ref this.m_dropShadowSource, value, "DropShadowSource"); }
		}
		private string m_dropShadowSource;
	}
}
