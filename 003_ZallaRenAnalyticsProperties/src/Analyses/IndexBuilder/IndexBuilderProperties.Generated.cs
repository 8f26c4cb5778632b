/*
 * Copies, loads and applies document variables to the index builder settings. ApplyTo copies each
 * scalar property from this instance onto another one, passing every property name through an
 * optional filter, and then hands the nested CustomWeightProperties to
 * ManuscriptUtilities.ApplyProperties2. The static constructor registers ApplyVariablesGenerated
 * so that variable substitution also reaches the nested store. LoadRecordFromStoreGenerated fills
 * every property from a ManuscriptPropertiesBase store. For each one it tries the stored value
 * first, then an IPropertyDefault default, then a fixed fallback. After that it loads the nested
 * record and signals that loading is done.
 */
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.Generic;
using System;

namespace ZallaRen.AnalyticsProperties.Analyses.IndexBuilder
{
	public partial class IndexBuilderProperties
	{
		/// <summary>
		/// A static constructor runs once per type before the type is first used, so the
		/// registration is in place before any instance is created or any static member is touched.
		/// </summary>
		static IndexBuilderProperties()
		{
			ManuscriptUtilities.RegisterApplyVariables<IndexBuilderProperties>(ApplyVariablesGenerated);
		}

		/// <summary>
		/// The cast throws InvalidCastException for an object of another type. A null target passes
		/// the cast and is rejected by the null check in ApplyTo.
		/// </summary>
		void global::ZallaRen.AnalyticsProperties.IGeneratedApplyProperties.ApplyPropertiesToTarget(
			object target,
			IRecordFactory recordFactory,
			Func<object, string, bool> filter)
		{
			ApplyTo((IndexBuilderProperties)target, recordFactory, filter);
		}

		/// <summary>
		/// When filter is null, every property is copied. Otherwise filter is called with this
		/// instance and each property name, and a false result leaves that target property
		/// untouched. For example, a filter that accepts only "Cap" changes target.Cap and nothing
		/// else. Assignments go through the target's setters, so each copied value raises that
		/// target's change notifications.
		/// </summary>
		public virtual void ApplyTo(IndexBuilderProperties target,
			IRecordFactory recordFactory,
			System.Func<object, string, bool> filter = null)
		{
			if (target is null)
				throw new System.ArgumentNullException("target");

			// Copy order matters because of the Method setter. When the target's Method changes to
			// something other than None while its IndexChannelId is null, the setter creates a
			// channel id. IndexChannelId is copied later, so that new id is overwritten by this
			// instance's id, even a null one. It survives only when the filter rejects
			// "IndexChannelId".
			if (filter == null || filter(this, "CalculationRangeStart"))
			{
				target.CalculationRangeStart = this.CalculationRangeStart;
			}

			if (filter == null || filter(this, "StartAtShortest"))
			{
				target.StartAtShortest = this.StartAtShortest;
			}

			if (filter == null || filter(this, "CalculationRangeEnd"))
			{
				target.CalculationRangeEnd = this.CalculationRangeEnd;
			}

			if (filter == null || filter(this, "EndAtShortest"))
			{
				target.EndAtShortest = this.EndAtShortest;
			}

			if (filter == null || filter(this, "Method"))
			{
				target.Method = this.Method;
			}

			if (filter == null || filter(this, "SelectedMissingInputMode"))
			{
				target.SelectedMissingInputMode = this.SelectedMissingInputMode;
			}

			if (filter == null || filter(this, "StartValue"))
			{
				target.StartValue = this.StartValue;
			}

			if (filter == null || filter(this, "Cap"))
			{
				target.Cap = this.Cap;
			}

			if (filter == null || filter(this, "IncludeInputSeriesAsOutput"))
			{
				target.IncludeInputSeriesAsOutput = this.IncludeInputSeriesAsOutput;
			}

			if (filter == null || filter(this, "RebalancingFrequency"))
			{
				target.RebalancingFrequency = this.RebalancingFrequency;
			}

			if (filter == null || filter(this, "IndexChannelId"))
			{
				target.IndexChannelId = this.IndexChannelId;
			}

			if (filter == null || filter(this, "IncludeWeightsAsOutput"))
			{
				target.IncludeWeightsAsOutput = this.IncludeWeightsAsOutput;
			}

			if (filter == null || filter(this, "IncludeMarketCapAsOutput"))
			{
				target.IncludeMarketCapAsOutput = this.IncludeMarketCapAsOutput;
			}

			if (filter == null || filter(this, "IncludeValuesAsOutput"))
			{
				target.IncludeValuesAsOutput = this.IncludeValuesAsOutput;
			}

			if (filter == null || filter(this, "IndexSeriesDescription"))
			{
				target.IndexSeriesDescription = this.IndexSeriesDescription;
			}

			if (filter == null || filter(this, "IncludeUnitsAsOutput"))
			{
				target.IncludeUnitsAsOutput = this.IncludeUnitsAsOutput;
			}

			// The nested object has no setter, so its contents are copied into the target's
			// existing instance rather than replacing it. A null nested object on either side
			// throws ArgumentException, but only when the filter admits this name. The same record
			// factory and filter are passed down to the nested copy.
			if (filter == null || filter(this, "CustomWeightProperties"))
			{
				var __source = this.CustomWeightProperties;
				if (__source is null)
					throw new System.ArgumentException("Nested property 'CustomWeightProperties' in source must not be null.");
				var __target = target.CustomWeightProperties;
				if (__target is null)
					throw new System.ArgumentException("Nested target property 'CustomWeightProperties' must not be null because it does not have a setter.");
				ManuscriptUtilities.ApplyProperties2<CustomWeightsProperties>(__source, __target, recordFactory, filter);
			}
		}

		/// <summary>
		/// This method handles only the nested property. If the store holds a nested entry,
		/// variables are applied to it as a CustomWeightsProperties, and the resulting store is
		/// written back under the same name so the parent store keeps the updated nested values.
		/// When there is no such entry, nothing happens.
		/// </summary>
		static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
		{
			if (__store.TryGetNestedProperty("CustomWeightProperties", out var __nestedStore0))
			{
				__nestedStore0.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.IndexBuilder.CustomWeightsProperties), __variables, __converter);
				__store.StoreProperty("CustomWeightProperties", __nestedStore0.ManuscriptPropertyStore);
			}
		}

		void global::ZallaRen.AnalyticsProperties.IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		/// <summary>
		/// Each property is loaded with the same three tiers. First, a stored value is used as is
		/// when it already has the property's type; otherwise it goes through the converter. For
		/// example, a stored string for StartValue goes to ChangeType&lt;double&gt;. Second, with
		/// no stored value, a default from IPropertyDefault is used, if this instance implements
		/// that interface and has a default for the name. Third comes a fixed fallback.
		/// </summary>
		protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			var __value0 = __store.GetPropertyObject("CalculationRangeStart");
			if (__value0 != null)
			{
				if (__value0 is global::ZallaRen.Common.Entities.PointInTime __parsedValue0)
				{
					this.CalculationRangeStart = __parsedValue0;
				}
				else
				{
					this.CalculationRangeStart = ConverterExtensions.ChangeType<global::ZallaRen.Common.Entities.PointInTime>(__converter, __value0);
				}
			}
			else if (this is IPropertyDefault __default0 && __default0.HasDefaultValue("CalculationRangeStart"))
			{
				// A null default resets PointInTime and string properties to default. For bool,
				// enum and double properties, the matching branch has no else, so a null default
				// leaves the current value unchanged.
				var __default0Value = __default0.GetDefaultValue("CalculationRangeStart");
				if (__default0Value is global::ZallaRen.Common.Entities.PointInTime __parsedValue1)
				{
					this.CalculationRangeStart = __parsedValue1;
				}
				else if(__default0Value != null)
				{
					this.CalculationRangeStart = ConverterExtensions.ChangeType<global::ZallaRen.Common.Entities.PointInTime>(__converter, __default0Value);
				}
				else
				{
					this.CalculationRangeStart = default(global::ZallaRen.Common.Entities.PointInTime);
				}
			}
			else
			{
				// With no stored value and no default, an empty string is passed to the converter
				// instead of assigning a value directly. The result is whatever the converter
				// makes of an empty string.
				this.CalculationRangeStart = ConverterExtensions.ChangeType<global::ZallaRen.Common.Entities.PointInTime>(__converter, (object)"");
			}
			var __value2 = __store.GetPropertyObject("StartAtShortest");
			if (__value2 != null)
			{
				if (__value2 is bool __parsedValue2)
				{
					this.StartAtShortest = __parsedValue2;
				}
				else
				{
					this.StartAtShortest = ConverterExtensions.ChangeType<bool>(__converter, __value2);
				}
			}
			else if (this is IPropertyDefault __default2 && __default2.HasDefaultValue("StartAtShortest"))
			{
				// If the default exists but is null, none of these branches assigns, so
				// StartAtShortest keeps the value it had before loading.
				var __default2Value = __default2.GetDefaultValue("StartAtShortest");
				if (__default2Value is bool __parsedValue3)
				{
					this.StartAtShortest = __parsedValue3;
				}
				else if(__default2Value != null)
				{
					this.StartAtShortest = ConverterExtensions.ChangeType<bool>(__converter, __default2Value);
				}
			}
			else
			{
				// The bool fallbacks are false, which matches the attribute default of false on
				// each of these properties.
				this.StartAtShortest = false;
			}
			var __value3 = __store.GetPropertyObject("CalculationRangeEnd");
			if (__value3 != null)
			{
				if (__value3 is global::ZallaRen.Common.Entities.PointInTime __parsedValue4)
				{
					this.CalculationRangeEnd = __parsedValue4;
				}
				else
				{
					this.CalculationRangeEnd = ConverterExtensions.ChangeType<global::ZallaRen.Common.Entities.PointInTime>(__converter, __value3);
				}
			}
			else if (this is IPropertyDefault __default3 && __default3.HasDefaultValue("CalculationRangeEnd"))
			{
				var __default3Value = __default3.GetDefaultValue("CalculationRangeEnd");
				if (__default3Value is global::ZallaRen.Common.Entities.PointInTime __parsedValue5)
				{
					this.CalculationRangeEnd = __parsedValue5;
				}
				else if(__default3Value != null)
				{
					this.CalculationRangeEnd = ConverterExtensions.ChangeType<global::ZallaRen.Common.Entities.PointInTime>(__converter, __default3Value);
				}
				else
				{
					this.CalculationRangeEnd = default(global::ZallaRen.Common.Entities.PointInTime);
				}
			}
			else
			{
				this.CalculationRangeEnd = ConverterExtensions.ChangeType<global::ZallaRen.Common.Entities.PointInTime>(__converter, (object)"");
			}
			var __value5 = __store.GetPropertyObject("EndAtShortest");
			if (__value5 != null)
			{
				if (__value5 is bool __parsedValue6)
				{
					this.EndAtShortest = __parsedValue6;
				}
				else
				{
					this.EndAtShortest = ConverterExtensions.ChangeType<bool>(__converter, __value5);
				}
			}
			else if (this is IPropertyDefault __default5 && __default5.HasDefaultValue("EndAtShortest"))
			{
				var __default5Value = __default5.GetDefaultValue("EndAtShortest");
				if (__default5Value is bool __parsedValue7)
				{
					this.EndAtShortest = __parsedValue7;
				}
				else if(__default5Value != null)
				{
					this.EndAtShortest = ConverterExtensions.ChangeType<bool>(__converter, __default5Value);
				}
			}
			else
			{
				this.EndAtShortest = false;
			}
			// Method is loaded through its setter. The setter does nothing when the value is
			// unchanged; otherwise it may create an IndexChannelId. IndexChannelId is loaded
			// afterwards, and every branch of that step assigns it. So a non-None Method with no
			// stored id and no default ends with a null IndexChannelId.
			var __value6 = __store.GetPropertyObject("Method");
			if (__value6 != null)
			{
				if (__value6 is global::ZallaRen.AnalyticsProperties.Analyses.IndexBuilder.IndexBuilderMethod __parsedValue8)
				{
					this.Method = __parsedValue8;
				}
				else
				{
					this.Method = ConverterExtensions.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.IndexBuilder.IndexBuilderMethod>(__converter, __value6);
				}
			}
			else if (this is IPropertyDefault __default6 && __default6.HasDefaultValue("Method"))
			{
				var __default6Value = __default6.GetDefaultValue("Method");
				if (__default6Value is global::ZallaRen.AnalyticsProperties.Analyses.IndexBuilder.IndexBuilderMethod __parsedValue9)
				{
					this.Method = __parsedValue9;
				}
				else if(__default6Value != null)
				{
					this.Method = ConverterExtensions.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.IndexBuilder.IndexBuilderMethod>(__converter, __default6Value);
				}
			}
			else
			{
				// The fallbacks for Method, SelectedMissingInputMode (Error), StartValue and Cap
				// (100.0) and RebalancingFrequency (Annual) repeat the attribute defaults declared
				// on the properties.
				this.Method = global::ZallaRen.AnalyticsProperties.Analyses.IndexBuilder.IndexBuilderMethod.None;
			}
			var __value8 = __store.GetPropertyObject("SelectedMissingInputMode");
			if (__value8 != null)
			{
				if (__value8 is global::ZallaRen.AnalyticsProperties.Analyses.MissingInputMode __parsedValue10)
				{
					this.SelectedMissingInputMode = __parsedValue10;
				}
				else
				{
					this.SelectedMissingInputMode = ConverterExtensions.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.MissingInputMode>(__converter, __value8);
				}
			}
			else if (this is IPropertyDefault __default8 && __default8.HasDefaultValue("SelectedMissingInputMode"))
			{
				var __default8Value = __default8.GetDefaultValue("SelectedMissingInputMode");
				if (__default8Value is global::ZallaRen.AnalyticsProperties.Analyses.MissingInputMode __parsedValue11)
				{
					this.SelectedMissingInputMode = __parsedValue11;
				}
				else if(__default8Value != null)
				{
					this.SelectedMissingInputMode = ConverterExtensions.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.MissingInputMode>(__converter, __default8Value);
				}
			}
			else
			{
				this.SelectedMissingInputMode = global::ZallaRen.AnalyticsProperties.Analyses.MissingInputMode.Error;
			}
			var __value9 = __store.GetPropertyObject("StartValue");
			if (__value9 != null)
			{
				if (__value9 is double __parsedValue12)
				{
					this.StartValue = __parsedValue12;
				}
				else
				{
					this.StartValue = ConverterExtensions.ChangeType<double>(__converter, __value9);
				}
			}
			else if (this is IPropertyDefault __default9 && __default9.HasDefaultValue("StartValue"))
			{
				var __default9Value = __default9.GetDefaultValue("StartValue");
				if (__default9Value is double __parsedValue13)
				{
					this.StartValue = __parsedValue13;
				}
				else if(__default9Value != null)
				{
					this.StartValue = ConverterExtensions.ChangeType<double>(__converter, __default9Value);
				}
			}
			else
			{
				this.StartValue = 100.0;
			}
			var __value10 = __store.GetPropertyObject("Cap");
			if (__value10 != null)
			{
				if (__value10 is double __parsedValue14)
				{
					this.Cap = __parsedValue14;
				}
				else
				{
					this.Cap = ConverterExtensions.ChangeType<double>(__converter, __value10);
				}
			}
			else if (this is IPropertyDefault __default10 && __default10.HasDefaultValue("Cap"))
			{
				var __default10Value = __default10.GetDefaultValue("Cap");
				if (__default10Value is double __parsedValue15)
				{
					this.Cap = __parsedValue15;
				}
				else if(__default10Value != null)
				{
					this.Cap = ConverterExtensions.ChangeType<double>(__converter, __default10Value);
				}
			}
			else
			{
				this.Cap = 100.0;
			}
			var __value11 = __store.GetPropertyObject("IncludeInputSeriesAsOutput");
			if (__value11 != null)
			{
				if (__value11 is bool __parsedValue16)
				{
					this.IncludeInputSeriesAsOutput = __parsedValue16;
				}
				else
				{
					this.IncludeInputSeriesAsOutput = ConverterExtensions.ChangeType<bool>(__converter, __value11);
				}
			}
			else if (this is IPropertyDefault __default11 && __default11.HasDefaultValue("IncludeInputSeriesAsOutput"))
			{
				var __default11Value = __default11.GetDefaultValue("IncludeInputSeriesAsOutput");
				if (__default11Value is bool __parsedValue17)
				{
					this.IncludeInputSeriesAsOutput = __parsedValue17;
				}
				else if(__default11Value != null)
				{
					this.IncludeInputSeriesAsOutput = ConverterExtensions.ChangeType<bool>(__converter, __default11Value);
				}
			}
			else
			{
				this.IncludeInputSeriesAsOutput = false;
			}
			var __value12 = __store.GetPropertyObject("RebalancingFrequency");
			if (__value12 != null)
			{
				if (__value12 is SeriesCalendarFrequency __parsedValue18)
				{
					this.RebalancingFrequency = __parsedValue18;
				}
				else
				{
					this.RebalancingFrequency = ConverterExtensions.ChangeType<SeriesCalendarFrequency>(__converter, __value12);
				}
			}
			else if (this is IPropertyDefault __default12 && __default12.HasDefaultValue("RebalancingFrequency"))
			{
				var __default12Value = __default12.GetDefaultValue("RebalancingFrequency");
				if (__default12Value is SeriesCalendarFrequency __parsedValue19)
				{
					this.RebalancingFrequency = __parsedValue19;
				}
				else if(__default12Value != null)
				{
					this.RebalancingFrequency = ConverterExtensions.ChangeType<SeriesCalendarFrequency>(__converter, __default12Value);
				}
			}
			else
			{
				this.RebalancingFrequency = global::ZallaRen.Common.Entities.SeriesCalendarFrequency.Annual;
			}
			// IndexChannelId is an auto-property, so these assignments raise no change
			// notification.
			var __value13 = __store.GetPropertyObject("IndexChannelId");
			if (__value13 != null)
			{
				if (__value13 is string __parsedValue20)
				{
					this.IndexChannelId = __parsedValue20;
				}
				else
				{
					this.IndexChannelId = ConverterExtensions.ChangeType<string>(__converter, __value13);
				}
			}
			else if (this is IPropertyDefault __default13 && __default13.HasDefaultValue("IndexChannelId"))
			{
				var __default13Value = __default13.GetDefaultValue("IndexChannelId");
				if (__default13Value is string __parsedValue21)
				{
					this.IndexChannelId = __parsedValue21;
				}
				else if(__default13Value != null)
				{
					this.IndexChannelId = ConverterExtensions.ChangeType<string>(__converter, __default13Value);
				}
				else
				{
					this.IndexChannelId = null;
				}
			}
			else
			{
				this.IndexChannelId = default(string);
			}
			var __value14 = __store.GetPropertyObject("IncludeWeightsAsOutput");
			if (__value14 != null)
			{
				if (__value14 is bool __parsedValue22)
				{
					this.IncludeWeightsAsOutput = __parsedValue22;
				}
				else
				{
					this.IncludeWeightsAsOutput = ConverterExtensions.ChangeType<bool>(__converter, __value14);
				}
			}
			else if (this is IPropertyDefault __default14 && __default14.HasDefaultValue("IncludeWeightsAsOutput"))
			{
				var __default14Value = __default14.GetDefaultValue("IncludeWeightsAsOutput");
				if (__default14Value is bool __parsedValue23)
				{
					this.IncludeWeightsAsOutput = __parsedValue23;
				}
				else if(__default14Value != null)
				{
					this.IncludeWeightsAsOutput = ConverterExtensions.ChangeType<bool>(__converter, __default14Value);
				}
			}
			else
			{
				this.IncludeWeightsAsOutput = false;
			}
			var __value15 = __store.GetPropertyObject("IncludeMarketCapAsOutput");
			if (__value15 != null)
			{
				if (__value15 is bool __parsedValue24)
				{
					this.IncludeMarketCapAsOutput = __parsedValue24;
				}
				else
				{
					this.IncludeMarketCapAsOutput = ConverterExtensions.ChangeType<bool>(__converter, __value15);
				}
			}
			else if (this is IPropertyDefault __default15 && __default15.HasDefaultValue("IncludeMarketCapAsOutput"))
			{
				var __default15Value = __default15.GetDefaultValue("IncludeMarketCapAsOutput");
				if (__default15Value is bool __parsedValue25)
				{
					this.IncludeMarketCapAsOutput = __parsedValue25;
				}
				else if(__default15Value != null)
				{
					this.IncludeMarketCapAsOutput = ConverterExtensions.ChangeType<bool>(__converter, __default15Value);
				}
			}
			else
			{
				this.IncludeMarketCapAsOutput = false;
			}
			var __value16 = __store.GetPropertyObject("IncludeValuesAsOutput");
			if (__value16 != null)
			{
				if (__value16 is bool __parsedValue26)
				{
					this.IncludeValuesAsOutput = __parsedValue26;
				}
				else
				{
					this.IncludeValuesAsOutput = ConverterExtensions.ChangeType<bool>(__converter, __value16);
				}
			}
			else if (this is IPropertyDefault __default16 && __default16.HasDefaultValue("IncludeValuesAsOutput"))
			{
				var __default16Value = __default16.GetDefaultValue("IncludeValuesAsOutput");
				if (__default16Value is bool __parsedValue27)
				{
					this.IncludeValuesAsOutput = __parsedValue27;
				}
				else if(__default16Value != null)
				{
					this.IncludeValuesAsOutput = ConverterExtensions.ChangeType<bool>(__converter, __default16Value);
				}
			}
			else
			{
				this.IncludeValuesAsOutput = false;
			}
			// When IndexSeriesDescription ends up null, ActualIndexSeriesDescription falls back to
			// the Method-derived default text.
			var __value17 = __store.GetPropertyObject("IndexSeriesDescription");
			if (__value17 != null)
			{
				if (__value17 is string __parsedValue28)
				{
					this.IndexSeriesDescription = __parsedValue28;
				}
				else
				{
					this.IndexSeriesDescription = ConverterExtensions.ChangeType<string>(__converter, __value17);
				}
			}
			else if (this is IPropertyDefault __default17 && __default17.HasDefaultValue("IndexSeriesDescription"))
			{
				var __default17Value = __default17.GetDefaultValue("IndexSeriesDescription");
				if (__default17Value is string __parsedValue29)
				{
					this.IndexSeriesDescription = __parsedValue29;
				}
				else if(__default17Value != null)
				{
					this.IndexSeriesDescription = ConverterExtensions.ChangeType<string>(__converter, __default17Value);
				}
				else
				{
					this.IndexSeriesDescription = null;
				}
			}
			else
			{
				this.IndexSeriesDescription = default(string);
			}
			var __value18 = __store.GetPropertyObject("IncludeUnitsAsOutput");
			if (__value18 != null)
			{
				if (__value18 is bool __parsedValue30)
				{
					this.IncludeUnitsAsOutput = __parsedValue30;
				}
				else
				{
					this.IncludeUnitsAsOutput = ConverterExtensions.ChangeType<bool>(__converter, __value18);
				}
			}
			else if (this is IPropertyDefault __default18 && __default18.HasDefaultValue("IncludeUnitsAsOutput"))
			{
				var __default18Value = __default18.GetDefaultValue("IncludeUnitsAsOutput");
				if (__default18Value is bool __parsedValue31)
				{
					this.IncludeUnitsAsOutput = __parsedValue31;
				}
				else if(__default18Value != null)
				{
					this.IncludeUnitsAsOutput = ConverterExtensions.ChangeType<bool>(__converter, __default18Value);
				}
			}
			else
			{
				this.IncludeUnitsAsOutput = false;
			}
			// The `as` cast yields null when the entry is missing or is not an
			// ImmutableSearchTree. Null is replaced by the empty tree, so the nested record is
			// still loaded and gets its own defaults. The step is skipped only when
			// CustomWeightProperties is null.
			var __nestedProperties0 = __store.GetPropertyObject("CustomWeightProperties") as ImmutableSearchTree<string, object>;
			var __nestedTarget0 = this.CustomWeightProperties;
			if (__nestedTarget0 != null)
			{
				var __nestedWriter0 = new AnalysisChannelProperties("CustomWeightProperties", __nestedProperties0 ?? ImmutableSearchTree<string, object>.Empty);
				// The load runs through AnalysisChannelProperties, which wraps the nested tree.
				// After it, the final call notifies this instance that loading has finished, but
				// only if it implements IManuscriptPropertiesState. That call comes last so it
				// follows every assignment above.
				__nestedWriter0.LoadRecord(__nestedTarget0, __converter, __factory);
			}
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
	}
}
