/*
 * Moves FontPropertiesBase values between live objects and a ManuscriptPropertiesBase store.
 * ApplyTo copies properties from object to object under an optional filter.
 * ApplyVariablesGenerated, registered by the static constructor, rewrites store entries from the
 * document variables that FontSource or TextColorSource name. LoadRecordFromStoreGenerated reads
 * each property from the store, falling back to IPropertyDefault answers and then to fixed values.
 * Store keys equal the property names, so a value written by the variable step is what the loader
 * picks up for that property.
 */
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    /// <summary>
    /// Provides a base type for storing font properties.
    /// </summary>
	[ManuscriptGenerator]
	[CLSCompliant(false)]
    public abstract partial class FontPropertiesBase :
        IGeneratedApplyProperties<FontPropertiesBase>,
        IGeneratedLoadRecord
    {
        /// <summary>
        /// A static constructor runs once, before the first use of the type, so the variable
        /// callback is registered a single time for FontPropertiesBase, not once per instance.
        /// </summary>
        static FontPropertiesBase()
        {
			ManuscriptUtilities.RegisterApplyVariables<FontPropertiesBase>(ApplyVariablesGenerated);
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            // The explicit interface entry casts its target. Any object that is not a
            // FontPropertiesBase throws InvalidCastException instead of being skipped.
            ApplyTo((FontPropertiesBase)target, recordFactory, filter);
        }

        /// <summary>
        /// Applies the properties to an existing document element.
        /// </summary>
        public virtual void ApplyTo(FontPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
			// Each line asks the filter with this instance and the property name; a null filter
			// copies all nine properties. Assignments go through the target's setters, so the
			// target handles each change as if a user had set it.
			if (target is null) throw new ArgumentNullException(nameof(target));

            if (filter is null || filter(this, nameof(FontStyle))) target.FontStyle = FontStyle;
            if (filter is null || filter(this, nameof(FontWeight))) target.FontWeight = FontWeight;
            if (filter is null || filter(this, nameof(FontStretch))) target.FontStretch = FontStretch;
            if (filter is null || filter(this, nameof(FontFamily))) target.FontFamily = FontFamily;
            if (filter is null || filter(this, nameof(FontSize))) target.FontSize = FontSize;
            if (filter is null || filter(this, nameof(SelectedFontUnit))) target.SelectedFontUnit = SelectedFontUnit;
            if (filter is null || filter(this, nameof(TextColor))) target.TextColor = TextColor;
            // The source strings are copied too, so the target keeps the same variable links as
            // this instance, not only the values they produced.
            if (filter is null || filter(this, nameof(FontSource))) target.FontSource = FontSource;
            if (filter is null || filter(this, nameof(TextColorSource))) target.TextColorSource = TextColorSource;
        }

        // generated code: merge variables to properties
		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
			// Works on the store, not on an instance. A source counts as a variable only when it
			// starts with the ordinal, case-sensitive prefix Variable\, and the whole string,
			// prefix included, is the dictionary key. For example, a FontSource of
			// Variable\Heading looks up the key Variable\Heading.
			string __manuscriptPropertyVariableSource_FontSource = __store.GetProperty<string>("FontSource", null);
            if (__manuscriptPropertyVariableSource_FontSource != null && __manuscriptPropertyVariableSource_FontSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (__variables.TryGetValue(__manuscriptPropertyVariableSource_FontSource, out var __variable))
                {
                    // generated variable-to-property
                    var __valueStyle = __variable.ValueFromField(typeof(System.Windows.FontStyle), "Style");
                    // A null field value leaves the stored property as it was. A value of another
                    // type goes through the converter before it is stored, so the loader later
                    // finds the expected type or converts again.
                    if (__valueStyle != null)
                    {
                        if (!(__valueStyle is System.Windows.FontStyle)) __valueStyle = __converter.ChangeType(typeof(System.Windows.FontStyle), __valueStyle);
                        __store.StoreProperty("FontStyle", __valueStyle);
                    }
                    // generated variable-to-property
                    var __valueWeight = __variable.ValueFromField(typeof(System.Windows.FontWeight), "Weight");
                    if (__valueWeight != null)
                    {
                        if (!(__valueWeight is System.Windows.FontWeight)) __valueWeight = __converter.ChangeType(typeof(System.Windows.FontWeight), __valueWeight);
                        __store.StoreProperty("FontWeight", __valueWeight);
                    }
                    // generated variable-to-property
                    var __valueStretch = __variable.ValueFromField(typeof(System.Windows.FontStretch), "Stretch");
                    if (__valueStretch != null)
                    {
                        if (!(__valueStretch is System.Windows.FontStretch)) __valueStretch = __converter.ChangeType(typeof(System.Windows.FontStretch), __valueStretch);
                        __store.StoreProperty("FontStretch", __valueStretch);
                    }
                    // generated variable-to-property
                    var __valueFamily = __variable.ValueFromField(typeof(System.Windows.Media.FontFamily), "Family");
                    if (__valueFamily != null)
                    {
                        if (!(__valueFamily is System.Windows.Media.FontFamily)) __valueFamily = __converter.ChangeType(typeof(System.Windows.Media.FontFamily), __valueFamily);
                        __store.StoreProperty("FontFamily", __valueFamily);
                    }
                    // generated variable-to-property
                    var __valueSize = __variable.ValueFromField(typeof(double), "Size");
                    if (__valueSize != null)
                    {
                        if (!(__valueSize is double)) __valueSize = __converter.ChangeType(typeof(double), __valueSize);
                        __store.StoreProperty("FontSize", __valueSize);
                    }
                    // generated variable-to-property
                    var __valueUnit = __variable.ValueFromField(typeof(FontUnit), "Unit");
                    if (__valueUnit != null)
                    {
                        if (!(__valueUnit is FontUnit)) __valueUnit = __converter.ChangeType(typeof(FontUnit), __valueUnit);
                        __store.StoreProperty("SelectedFontUnit", __valueUnit);
                    }
                }
                else
                {
                    // A source that names a variable no longer in the dictionary is cleared. The
                    // font values already in the store are kept, and later calls stop looking up
                    // the missing variable.
                    __store.StoreProperty("FontSource", null);
                }
            }

			string __manuscriptPropertyVariableSource_TextColorSource = __store.GetProperty<string>("TextColorSource", null);
            if (__manuscriptPropertyVariableSource_TextColorSource != null && __manuscriptPropertyVariableSource_TextColorSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (__variables.TryGetValue(__manuscriptPropertyVariableSource_TextColorSource, out var __variable))
                {
                    // Unlike the font block, this passes no field name, and the one result feeds
                    // TextColor alone.
                    var __value = __variable.ValueFromField(typeof(System.Windows.Media.Color), null);
                    if (__value != null)
                    {
                        if (!(__value is System.Windows.Media.Color)) __value = __converter.ChangeType(typeof(System.Windows.Media.Color), __value);
                        __store.StoreProperty("TextColor", __value);
                    }
                }
                else
                {
                    // Same rule as the font source: a dangling text color reference is dropped,
                    // and the last stored color stays.
                    __store.StoreProperty("TextColorSource", null);
                }
            }
        }

        /// <summary>
        /// The explicit interface call forwards to the virtual method, so subclasses can extend
        /// loading by overriding LoadRecordFromStoreGenerated.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        // generated code: properties with defaults
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
			// Each property takes the first available of three sources: the stored value, used
			// as-is or converted; the IPropertyDefault answer when HasDefaultValue approves; or a
			// fixed fallback. The as-cast always succeeds here because the class implements
			// IPropertyDefault, so HasDefaultValue decides. Example: with FontSize missing from
			// the store and 14.0 passed to the constructor, HasDefaultValue("FontSize") is true
			// and GetDefaultValue returns a boxed 14.0, which matches double, so FontSize becomes
			// 14.
			var __fontStyleStore = __store.GetPropertyObject("FontStyle");
			if (__fontStyleStore is not null)
			{
				if (__fontStyleStore is System.Windows.FontStyle __fontStyleStoreValue)
					FontStyle = __fontStyleStoreValue;
				else
					FontStyle = __converter.ChangeType<System.Windows.FontStyle>(__fontStyleStore);
			}
			else if ((this as IPropertyDefault) is { } __lproperty0source && __lproperty0source.HasDefaultValue("FontStyle"))
			{
				// If the default is null, FontStyle keeps its current value because this branch
				// has no else. FontFamily below is different: it sets null explicitly.
				var __lproperty0def = __lproperty0source.GetDefaultValue("FontStyle");
				if (__lproperty0def is System.Windows.FontStyle __fontStyleDefaultValue)
					FontStyle = __fontStyleDefaultValue;
				else if (__lproperty0def is not null)
					FontStyle = __converter.ChangeType<System.Windows.FontStyle>(__lproperty0def);
			}
			else FontStyle = (System.Windows.FontStyle)__converter.CreateType(typeof(System.Windows.FontStyle));
			// In the base class FontWeight always has a default, so its CreateType fallback is
			// reached only when an override of HasDefaultValue says no.
			var __fontWeightStore = __store.GetPropertyObject("FontWeight");
			if (__fontWeightStore is not null)
			{
				if (__fontWeightStore is System.Windows.FontWeight __fontWeightStoreValue)
					FontWeight = __fontWeightStoreValue;
				else
					FontWeight = __converter.ChangeType<System.Windows.FontWeight>(__fontWeightStore);
			}
			else if ((this as IPropertyDefault) is { } __lproperty1source && __lproperty1source.HasDefaultValue("FontWeight"))
			{
				var __lproperty1def = __lproperty1source.GetDefaultValue("FontWeight");
				if (__lproperty1def is System.Windows.FontWeight __fontWeightDefaultValue)
					FontWeight = __fontWeightDefaultValue;
				else if (__lproperty1def is not null)
					FontWeight = __converter.ChangeType<System.Windows.FontWeight>(__lproperty1def);
			}
			else FontWeight = (System.Windows.FontWeight)__converter.CreateType(typeof(System.Windows.FontWeight));
			// FontStretch gets no default from the base class, so when nothing is stored the
			// converter creates a fresh FontStretch value.
			var __fontStretchStore = __store.GetPropertyObject("FontStretch");
			if (__fontStretchStore is not null)
			{
				if (__fontStretchStore is System.Windows.FontStretch __fontStretchStoreValue)
					FontStretch = __fontStretchStoreValue;
				else
					FontStretch = __converter.ChangeType<System.Windows.FontStretch>(__fontStretchStore);
			}
			else if ((this as IPropertyDefault) is { } __lproperty2source && __lproperty2source.HasDefaultValue("FontStretch"))
			{
				var __lproperty2def = __lproperty2source.GetDefaultValue("FontStretch");
				if (__lproperty2def is System.Windows.FontStretch __fontStretchDefaultValue)
					FontStretch = __fontStretchDefaultValue;
				else if (__lproperty2def is not null)
					FontStretch = __converter.ChangeType<System.Windows.FontStretch>(__lproperty2def);
			}
			else FontStretch = (System.Windows.FontStretch)__converter.CreateType(typeof(System.Windows.FontStretch));
			// A family is optional: a null default, or no default at all, leaves FontFamily null,
			// not a converter-made value.
			var __fontFamilyStore = __store.GetPropertyObject("FontFamily");
			if (__fontFamilyStore is not null)
			{
				if (__fontFamilyStore is System.Windows.Media.FontFamily __fontFamilyStoreValue)
					FontFamily = __fontFamilyStoreValue;
				else
					FontFamily = __converter.ChangeType<System.Windows.Media.FontFamily>(__fontFamilyStore);
			}
			else if ((this as IPropertyDefault) is { } __lproperty3source && __lproperty3source.HasDefaultValue("FontFamily"))
			{
				var __lproperty3def = __lproperty3source.GetDefaultValue("FontFamily");
				if (__lproperty3def is System.Windows.Media.FontFamily __fontFamilyDefaultValue)
					FontFamily = __fontFamilyDefaultValue;
				else if (__lproperty3def is not null)
					FontFamily = __converter.ChangeType<System.Windows.Media.FontFamily>(__lproperty3def);
				else
					FontFamily = null;
			}
			else FontFamily = null;
			// The fixed 12 here applies only when an override refuses a default, because the base
			// HasDefaultValue always approves FontSize.
			var __fontSizeStore = __store.GetPropertyObject("FontSize");
			if (__fontSizeStore is not null)
			{
				if (__fontSizeStore is double __fontSizeStoreValue)
					FontSize = __fontSizeStoreValue;
				else
					FontSize = __converter.ChangeType<double>(__fontSizeStore);
			}
			else if ((this as IPropertyDefault) is { } __lproperty4source && __lproperty4source.HasDefaultValue("FontSize"))
			{
				var __lproperty4def = __lproperty4source.GetDefaultValue("FontSize");
				if (__lproperty4def is double __fontSizeDefaultValue)
					FontSize = __fontSizeDefaultValue;
				else if (__lproperty4def is not null)
					FontSize = __converter.ChangeType<double>(__lproperty4def);
			}
			else FontSize = 12D;
			// SelectedFontUnit has no base default, so with nothing stored it becomes Point,
			// replacing the zero value the field started with.
			var __selectedFontUnitStore = __store.GetPropertyObject("SelectedFontUnit");
			if (__selectedFontUnitStore is not null)
			{
				if (__selectedFontUnitStore is FontUnit __selectedFontUnitStoreValue)
					SelectedFontUnit = __selectedFontUnitStoreValue;
				else
					SelectedFontUnit = __converter.ChangeType<FontUnit>(__selectedFontUnitStore);
			}
			else if ((this as IPropertyDefault) is { } __lproperty5source && __lproperty5source.HasDefaultValue("SelectedFontUnit"))
			{
				var __lproperty5def = __lproperty5source.GetDefaultValue("SelectedFontUnit");
				if (__lproperty5def is FontUnit __selectedFontUnitDefaultValue)
					SelectedFontUnit = __selectedFontUnitDefaultValue;
				else if (__lproperty5def is not null)
					SelectedFontUnit = __converter.ChangeType<FontUnit>(__lproperty5def);
			}
			else SelectedFontUnit = FontUnit.Point;
			// TextColor has no base default, so with nothing stored the converter must turn the
			// name Black into a Color.
			var __textColorStore = __store.GetPropertyObject("TextColor");
			if (__textColorStore is not null)
			{
				if (__textColorStore is System.Windows.Media.Color __textColorStoreValue)
					TextColor = __textColorStoreValue;
				else
					TextColor = __converter.ChangeType<System.Windows.Media.Color>(__textColorStore);
			}
			else if ((this as IPropertyDefault) is { } __lproperty6source && __lproperty6source.HasDefaultValue("TextColor"))
			{
				var __lproperty6def = __lproperty6source.GetDefaultValue("TextColor");
				if (__lproperty6def is System.Windows.Media.Color __textColorDefaultValue)
					TextColor = __textColorDefaultValue;
				else if (__lproperty6def is not null)
					TextColor = __converter.ChangeType<System.Windows.Media.Color>(__lproperty6def);
			}
			else TextColor = __converter.ChangeType<System.Windows.Media.Color>("Black");
			// Sources have no default at all: a missing entry means the property holds a direct
			// value, not a variable link.
			var __fontSourceStore = __store.GetPropertyObject("FontSource");
			if (__fontSourceStore is not null)
			{
				if (__fontSourceStore is string __fontSourceStoreValue)
					FontSource = __fontSourceStoreValue;
				else
					FontSource = __converter.ChangeType<string>(__fontSourceStore);
			}
			else FontSource = null;
			// After the last property is set, an instance that also implements
			// IManuscriptPropertiesState is told that loading has finished; others skip the call.
			// Properties are set one at a time, so any handler that runs before that call can see
			// a partly loaded object.
			var __textColorSourceStore = __store.GetPropertyObject("TextColorSource");
			if (__textColorSourceStore is not null)
			{
				if (__textColorSourceStore is string __textColorSourceStoreValue)
					TextColorSource = __textColorSourceStoreValue;
				else
					TextColorSource = __converter.ChangeType<string>(__textColorSourceStore);
			}
			else TextColorSource = null;
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }

    // hand-coded part
    partial class FontPropertiesBase
    {
        /// <summary>
        /// This is the link ApplyVariablesGenerated follows. Its six targets are the properties
        /// whose attributes name FontSource as their VariableSource.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(FontStyle), nameof(FontWeight), nameof(FontStretch), nameof(FontFamily), nameof(FontSize), nameof(SelectedFontUnit) })]
        public string FontSource { get => m_fontSource; set => SetProperty(ref m_fontSource, value); }

        /// <summary>
        /// One target only; the variable step fills TextColor from the whole variable value, not
        /// from a named field.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(TextColor) })]
        public string TextColorSource { get => m_textColorSource; set => SetProperty(ref m_textColorSource, value); }
    }
}
