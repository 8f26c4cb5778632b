/*
 * Holds the display settings of a chart label: background gradient and color, border, margin,
 * offsets, relative anchors, style source and label visibility. Each setting also has a string
 * "source" that can name a document variable, and Labels holds per-value label settings. ApplyTo
 * copies settings onto another instance, one property name at a time, through an optional filter.
 * ApplyVariablesGenerated is registered in the static constructor and rewrites a property store,
 * replacing values whose source names a known variable. LoadRecordFromStoreGenerated reads a store
 * into the properties, using stored values first, then IPropertyDefault defaults, then literal
 * fallbacks. It also folds BackgroundColor into Background and matches Labels to stored channels
 * by id.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using ZallaRen.AnalyticsProperties.Analyses;
using System.Reflection;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	/// <summary>
	/// Properties of a chart label.
	/// </summary>
	[ManuscriptGeneratorAttribute]
	[CLSCompliant(false)]
	public partial class ChartLabelProperties : FontPropertiesBase, ILabelTemplate, IFontTemplate
	{
		/// <summary>
		/// The static constructor runs once, before the first instance is created or any static
		/// member is used, so the variable hook is registered with ManuscriptUtilities before any
		/// ChartLabelProperties store can be processed.
		/// </summary>
		static ChartLabelProperties()
		{
			ManuscriptUtilities.RegisterApplyVariables<ChartLabelProperties>(ApplyVariablesGenerated);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartLabelProperties" /> class.
		/// </summary>
		public ChartLabelProperties()
			: base(default(FontWeight), 12d, null)
		{
		}

		/// <inheritdoc />
		public override void ApplyTo(
			FontPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			// A null target throws before the base call, so nothing at all is copied in that case.
			if (target == null)
				throw new ArgumentNullException(nameof(target));
			// The base copies the font settings first, and it does so for any FontPropertiesBase
			// target, including targets that are not chart labels.
			base.ApplyTo(target, recordFactory, filter);

			// When the target is some other FontPropertiesBase type, only the font settings copied
			// by the base reach it and the method returns here.
			var channelTarget = target as ChartLabelProperties;
			if (channelTarget == null)
				return;

			// Each property follows the same rule: a null filter copies everything, otherwise the
			// filter is called with this instance and the property name and the value is copied
			// only when it returns true. For example, a filter that accepts only "Margin" leaves
			// every other label setting on the target unchanged.
			if (filter == null || filter(this, nameof(BackgroundColor)))
				channelTarget.BackgroundColor = this.BackgroundColor;
			if (filter == null || filter(this, nameof(BorderColor)))
				channelTarget.BorderColor = this.BorderColor;
			if (filter == null || filter(this, nameof(BorderWidth)))
				channelTarget.BorderWidth = this.BorderWidth;
			if (filter == null || filter(this, nameof(BorderRounding)))
				channelTarget.BorderRounding = this.BorderRounding;
			if (filter == null || filter(this, nameof(Margin)))
				channelTarget.Margin = this.Margin;
			if (filter == null || filter(this, nameof(VerticalOffset)))
				channelTarget.VerticalOffset = this.VerticalOffset;
			if (filter == null || filter(this, nameof(HorizontalOffset)))
				channelTarget.HorizontalOffset = this.HorizontalOffset;
			if (filter == null || filter(this, nameof(HorizontalRelativeAnchor)))
				channelTarget.HorizontalRelativeAnchor = this.HorizontalRelativeAnchor;
			if (filter == null || filter(this, nameof(VerticalRelativeAnchor)))
				channelTarget.VerticalRelativeAnchor = this.VerticalRelativeAnchor;
			if (filter == null || filter(this, nameof(StyleSource)))
				channelTarget.StyleSource = this.StyleSource;
			if (filter == null || filter(this, nameof(ShowLabels)))
				channelTarget.ShowLabels = this.ShowLabels;
			if (filter == null || filter(this, nameof(UseCustomShowLabels)))
				channelTarget.UseCustomShowLabels = this.UseCustomShowLabels;

			// The variable source strings are filtered under their own names, so a filter can copy
			// a value such as BorderWidth without its BorderWidthSource, or the other way round.
			if (filter == null || filter(this, nameof(BackgroundSource)))
				channelTarget.BackgroundSource = this.BackgroundSource;
			if (filter == null || filter(this, nameof(BorderColorSource)))
				channelTarget.BorderColorSource = this.BorderColorSource;
			if (filter == null || filter(this, nameof(BorderWidthSource)))
				channelTarget.BorderWidthSource = this.BorderWidthSource;
			if (filter == null || filter(this, nameof(BorderRoundingSource)))
				channelTarget.BorderRoundingSource = this.BorderRoundingSource;
			if (filter == null || filter(this, nameof(MarginSource)))
				channelTarget.MarginSource = this.MarginSource;
			if (filter == null || filter(this, nameof(VerticalOffsetSource)))
				channelTarget.VerticalOffsetSource = this.VerticalOffsetSource;
			if (filter == null || filter(this, nameof(HorizontalOffsetSource)))
				channelTarget.HorizontalOffsetSource = this.HorizontalOffsetSource;
			if (filter == null || filter(this, nameof(HorizontalRelativeAnchorSource)))
				channelTarget.HorizontalRelativeAnchorSource = this.HorizontalRelativeAnchorSource;
			if (filter == null || filter(this, nameof(VerticalRelativeAnchorSource)))
				channelTarget.VerticalRelativeAnchorSource = this.VerticalRelativeAnchorSource;
			if (filter == null || filter(this, nameof(StyleSourceSource)))
				channelTarget.StyleSourceSource = this.StyleSourceSource;
			if (filter == null || filter(this, nameof(ShowLabelsSource)))
				channelTarget.ShowLabelsSource = this.ShowLabelsSource;
			if (filter == null || filter(this, nameof(UseCustomShowLabelsSource)))
				channelTarget.UseCustomShowLabelsSource = this.UseCustomShowLabelsSource;
			// Background is not assigned by reference. The target receives whatever
			// recordFactory.Create returns for the name "Background", or a new GradientColor when
			// it returns null, and that object is then filled from this instance's gradient.
			if (filter == null || filter(this, nameof(Background)))
			{
				{
					var source = Background;
					// A null Background throws, but every property above has already been written
					// to the target by then, so the target is left partly updated.
					if (source == null)
						throw new ArgumentException("Nested property 'Background' in source must not be null.");
					var target2 = channelTarget.Background;
					var value = (GradientColor)recordFactory.Create(typeof(GradientColor), nameof(Background), source) ?? Activator.CreateInstance<GradientColor>();
					if (value == null)
						throw new InvalidOperationException("Could not create nested value for " + "Background");
					// The same factory and filter are passed down, so the filter also decides
					// which of the gradient's own properties are copied.
					ManuscriptUtilities.ApplyProperties2(source, value, recordFactory, filter);
					channelTarget.Background = value;
				}
			}
			// Labels has no setter, so the target's collection instance is kept, and its contents
			// are handed to ManuscriptUtilities.ForEach together with the factory and filter.
			if (filter == null || filter(this, nameof(Labels)))
			{
				{
					var sourceList = Labels;
					var targetList = channelTarget.Labels;
					// Both lists must exist. Labels is get-only and created by its initializer, so
					// it is non-null on any instance of this class.
					if (sourceList == null)
						throw new ArgumentException("Channel source list 'Labels' must not be null.");
					if (targetList == null)
						throw new ArgumentException("Channel target list 'Labels' must not be null.");
					ManuscriptUtilities.ForEach(sourceList, targetList, recordFactory, filter);
				}
			}
		}

		#region "Apply Variables"
		/// <summary>
		/// This method works only on the property store and variable map, not on an instance. It
		/// applies the base font variables, then the variables of each label channel, then one
		/// block per label setting. Each block acts only when the stored source string begins with
		/// "Variable\". An unknown path clears that source and leaves the stored value as it is. A
		/// known path whose value is non-null overwrites the stored value after conversion.
		/// </summary>
		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
		{
			// The font properties of the base type are resolved against the same variables before
			// the label-specific ones.
			ManuscriptUtilities.ApplyVariables(typeof(FontPropertiesBase), __store, __variables, __converter);

			// Each stored label channel is resolved as a ValueLabelProperties and then written
			// back with StoreChannelProperties, so the later load sees the resolved channel
			// values.
			foreach (var channelProperties in __store.Channels)
			{
				channelProperties.ApplyVariables(typeof(ValueLabelProperties), __variables, __converter);
				__store.StoreChannelProperties(channelProperties);
			}

			{
				// The prefix test is ordinal and case-sensitive, and the full path, prefix
				// included, is the dictionary key. A null or differently prefixed source is left
				// untouched.
				var variablePath = __store.GetProperty<string>("BackgroundSource");
				if (variablePath != null && variablePath.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable documentVariable;
					// Dropping the source of an unknown variable stops it from being looked up
					// again; the stored Background value stays as it was.
					if (!__variables.TryGetValue(variablePath, out documentVariable))
						__store.StoreProperty("BackgroundSource", null);
					else
					{
						// A variable that yields null changes nothing: the source is kept and the
						// stored values stay as they are.
						var value = documentVariable.ValueFromField(typeof(GradientColor), null);
						if (value != null)
						{
							// A value of another type goes through the converter so that the
							// GradientColor cast below can succeed.
							if (!(value is GradientColor))
								value = __converter.ChangeType(typeof(GradientColor), value);
							// The gradient's start color is mirrored into the flat BackgroundColor
							// entry so that both stored forms agree.
							object startColor = ((GradientColor)value).StartColor;
							if (startColor != null)
							{
								// When the start color equals the default, null is stored instead.
								// Loading then finds no BackgroundColor and falls back to the
								// default again, rather than storing a copy of it.
								object def = "#40C0C0C0";
								if (def != null)
								{
									object newValue;
									// The default string is converted to the start color's runtime
									// type first, so that Equals compares two values of the same
									// type. If conversion fails, the string default is kept.
									if (startColor.GetType() != def.GetType() && __converter.TryChangeType(startColor.GetType(), def, out newValue))
										def = newValue;
									if (startColor.Equals(def))
										startColor = null;
								}
							}
							__store.StoreProperty("BackgroundColor", startColor);
							// The whole gradient is written into a nested store, and that store's
							// content is saved under "Background" as an ImmutableSearchTree, which
							// is the form the loader expects for this key.
							var value2 = __store.GetOrCreateNestedProperty("Background");
							value2.StoreRecord(value, __converter, null);
							__store.StoreProperty("Background" , (ImmutableSearchTree<string, object>)value2.ManuscriptPropertyStore);
						}
					}
				}
			}

			{
				// BorderColor follows the same steps as Background but stores a single Color and
				// mirrors nothing.
				var variablePath = __store.GetProperty<string>("BorderColorSource");
				if (variablePath != null && variablePath.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable documentVariable;
					if (!__variables.TryGetValue(variablePath, out documentVariable))
						__store.StoreProperty("BorderColorSource", null);
					else
					{
						var value = documentVariable.ValueFromField(typeof(Color), null);
						if (value != null)
						{
							if (!(value is Color))
								value = __converter.ChangeType(typeof(Color), value);
							// The unboxing cast needs an exact Color, so a converter result of any
							// other type raises InvalidCastException here.
							__store.StoreProperty("BorderColor" , (Color)value);
						}
					}
				}
			}

			{
				// BorderWidth resolves to a double; a variable that holds another type is
				// converted before the cast.
				var variablePath = __store.GetProperty<string>("BorderWidthSource");
				if (variablePath != null && variablePath.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable documentVariable;
					if (!__variables.TryGetValue(variablePath, out documentVariable))
						__store.StoreProperty("BorderWidthSource", null);
					else
					{
						var value = documentVariable.ValueFromField(typeof(double), null);
						if (value != null)
						{
							if (!(value is double))
								value = __converter.ChangeType(typeof(double), value);
							__store.StoreProperty("BorderWidth" , (double)value);
						}
					}
				}
			}

			{
				// BorderRounding resolves to a bool under the same rules.
				var variablePath = __store.GetProperty<string>("BorderRoundingSource");
				if (variablePath != null && variablePath.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable documentVariable;
					if (!__variables.TryGetValue(variablePath, out documentVariable))
						__store.StoreProperty("BorderRoundingSource", null);
					else
					{
						var value = documentVariable.ValueFromField(typeof(bool), null);
						if (value != null)
						{
							if (!(value is bool))
								value = __converter.ChangeType(typeof(bool), value);
							__store.StoreProperty("BorderRounding" , (bool)value);
						}
					}
				}
			}

			{
				// Margin resolves to a double and replaces the stored "Margin" entry.
				var variablePath = __store.GetProperty<string>("MarginSource");
				if (variablePath != null && variablePath.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable documentVariable;
					if (!__variables.TryGetValue(variablePath, out documentVariable))
						__store.StoreProperty("MarginSource", null);
					else
					{
						var value = documentVariable.ValueFromField(typeof(double), null);
						if (value != null)
						{
							if (!(value is double))
								value = __converter.ChangeType(typeof(double), value);
							__store.StoreProperty("Margin" , (double)value);
						}
					}
				}
			}

			{
				// The vertical offset is resolved like the other double settings.
				var variablePath = __store.GetProperty<string>("VerticalOffsetSource");
				if (variablePath != null && variablePath.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable documentVariable;
					if (!__variables.TryGetValue(variablePath, out documentVariable))
						__store.StoreProperty("VerticalOffsetSource", null);
					else
					{
						var value = documentVariable.ValueFromField(typeof(double), null);
						if (value != null)
						{
							if (!(value is double))
								value = __converter.ChangeType(typeof(double), value);
							__store.StoreProperty("VerticalOffset" , (double)value);
						}
					}
				}
			}

			{
				// The horizontal offset is resolved like the other double settings.
				var variablePath = __store.GetProperty<string>("HorizontalOffsetSource");
				if (variablePath != null && variablePath.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable documentVariable;
					if (!__variables.TryGetValue(variablePath, out documentVariable))
						__store.StoreProperty("HorizontalOffsetSource", null);
					else
					{
						var value = documentVariable.ValueFromField(typeof(double), null);
						if (value != null)
						{
							if (!(value is double))
								value = __converter.ChangeType(typeof(double), value);
							__store.StoreProperty("HorizontalOffset" , (double)value);
						}
					}
				}
			}

			{
				// The horizontal anchor is stored exactly as the variable gives it, after
				// conversion to double.
				var variablePath = __store.GetProperty<string>("HorizontalRelativeAnchorSource");
				if (variablePath != null && variablePath.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable documentVariable;
					if (!__variables.TryGetValue(variablePath, out documentVariable))
						__store.StoreProperty("HorizontalRelativeAnchorSource", null);
					else
					{
						var value = documentVariable.ValueFromField(typeof(double), null);
						if (value != null)
						{
							if (!(value is double))
								value = __converter.ChangeType(typeof(double), value);
							__store.StoreProperty("HorizontalRelativeAnchor" , (double)value);
						}
					}
				}
			}

			{
				// The vertical anchor is resolved the same way as the horizontal one.
				var variablePath = __store.GetProperty<string>("VerticalRelativeAnchorSource");
				if (variablePath != null && variablePath.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable documentVariable;
					if (!__variables.TryGetValue(variablePath, out documentVariable))
						__store.StoreProperty("VerticalRelativeAnchorSource", null);
					else
					{
						var value = documentVariable.ValueFromField(typeof(double), null);
						if (value != null)
						{
							if (!(value is double))
								value = __converter.ChangeType(typeof(double), value);
							__store.StoreProperty("VerticalRelativeAnchor" , (double)value);
						}
					}
				}
			}

			{
				// StyleSource is resolved as a GraphStyleSource; a value of any other type goes
				// through the converter before the enum cast.
				var variablePath = __store.GetProperty<string>("StyleSourceSource");
				if (variablePath != null && variablePath.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable documentVariable;
					if (!__variables.TryGetValue(variablePath, out documentVariable))
						__store.StoreProperty("StyleSourceSource", null);
					else
					{
						var value = documentVariable.ValueFromField(typeof(GraphStyleSource), null);
						if (value != null)
						{
							if (!(value is GraphStyleSource))
								value = __converter.ChangeType(typeof(GraphStyleSource), value);
							__store.StoreProperty("StyleSource" , (GraphStyleSource)value);
						}
					}
				}
			}

			{
				// ShowLabels resolves to a bool.
				var variablePath = __store.GetProperty<string>("ShowLabelsSource");
				if (variablePath != null && variablePath.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable documentVariable;
					if (!__variables.TryGetValue(variablePath, out documentVariable))
						__store.StoreProperty("ShowLabelsSource", null);
					else
					{
						var value = documentVariable.ValueFromField(typeof(bool), null);
						if (value != null)
						{
							if (!(value is bool))
								value = __converter.ChangeType(typeof(bool), value);
							__store.StoreProperty("ShowLabels" , (bool)value);
						}
					}
				}
			}

			{
				// UseCustomShowLabels resolves to a bool; it is the last block, and the channels
				// were already handled before the first one.
				var variablePath = __store.GetProperty<string>("UseCustomShowLabelsSource");
				if (variablePath != null && variablePath.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable documentVariable;
					if (!__variables.TryGetValue(variablePath, out documentVariable))
						__store.StoreProperty("UseCustomShowLabelsSource", null);
					else
					{
						var value = documentVariable.ValueFromField(typeof(bool), null);
						if (value != null)
						{
							if (!(value is bool))
								value = __converter.ChangeType(typeof(bool), value);
							__store.StoreProperty("UseCustomShowLabels" , (bool)value);
						}
					}
				}
			}
		}

		#endregion

		#region "Load from manuscript"
		/// <summary>
		/// Loads a record from the property store.
		/// </summary>
		/// <param name="__store">The property store.</param>
		/// <param name="__converter">The converter used to convert manuscript values.</param>
		/// <param name="__factory">The record factory used to create record for nested records and channels.</param>
		protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			// Font settings load first through the base, then each label setting is read in turn.
			base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

			{
				// Each value setting uses a three-step fallback. A stored value is used, converted
				// if it has another type. Otherwise the IPropertyDefault default is used when this
				// instance provides one. Otherwise a literal matching the field initializer and
				// attribute default is used. A default that exists but is null leaves the property
				// at its current value.
				var value = __store.GetPropertyObject("BackgroundColor");
				if (value != null)
				{
					if (value is Color)
						BackgroundColor = (Color)value;
					else
						BackgroundColor = __converter.ChangeType<Color>(value);
				}
				else
				{
					// When this instance does not implement IPropertyDefault, the literal fallback
					// below is always the one applied.
					var atd = this as IPropertyDefault;
					if (atd != null && atd.HasDefaultValue("BackgroundColor"))
					{
						var defaultValue = atd.GetDefaultValue("BackgroundColor");
						if (defaultValue is Color)
							BackgroundColor = (Color)defaultValue;
						else if (defaultValue != null)
							BackgroundColor = __converter.ChangeType<Color>(defaultValue);
					}
					else
						BackgroundColor = __converter.ChangeType<Color>("#40C0C0C0");
				}
			}
			{
				// BorderColor falls back to "Gray", the same as its field initializer.
				var value = __store.GetPropertyObject("BorderColor");
				if (value != null)
				{
					if (value is Color)
						BorderColor = (Color)value;
					else
						BorderColor = __converter.ChangeType<Color>(value);
				}
				else
				{
					var atd = this as IPropertyDefault;
					if (atd != null && atd.HasDefaultValue("BorderColor"))
					{
						var defaultValue = atd.GetDefaultValue("BorderColor");
						if (defaultValue is Color)
							BorderColor = (Color)defaultValue;
						else if (defaultValue != null)
							BorderColor = __converter.ChangeType<Color>(defaultValue);
					}
					else
						BorderColor = __converter.ChangeType<Color>("Gray");
				}
			}
			{
				// BorderWidth falls back to 1.
				var value = __store.GetPropertyObject("BorderWidth");
				if (value != null)
				{
					if (value is double)
						BorderWidth = (double)value;
					else
						BorderWidth = __converter.ChangeType<double>(value);
				}
				else
				{
					var atd = this as IPropertyDefault;
					if (atd != null && atd.HasDefaultValue("BorderWidth"))
					{
						var defaultValue = atd.GetDefaultValue("BorderWidth");
						if (defaultValue is double)
							BorderWidth = (double)defaultValue;
						else if (defaultValue != null)
							BorderWidth = __converter.ChangeType<double>(defaultValue);
					}
					else
						BorderWidth = 1;
				}
			}
			{
				// BorderRounding falls back to false.
				var value = __store.GetPropertyObject("BorderRounding");
				if (value != null)
				{
					if (value is bool)
						BorderRounding = (bool)value;
					else
						BorderRounding = __converter.ChangeType<bool>(value);
				}
				else
				{
					var atd = this as IPropertyDefault;
					if (atd != null && atd.HasDefaultValue("BorderRounding"))
					{
						var defaultValue = atd.GetDefaultValue("BorderRounding");
						if (defaultValue is bool)
							BorderRounding = (bool)defaultValue;
						else if (defaultValue != null)
							BorderRounding = __converter.ChangeType<bool>(defaultValue);
					}
					else
						BorderRounding = false;
				}
			}
			{
				// Margin falls back to 2.
				var value = __store.GetPropertyObject("Margin");
				if (value != null)
				{
					if (value is double)
						Margin = (double)value;
					else
						Margin = __converter.ChangeType<double>(value);
				}
				else
				{
					var atd = this as IPropertyDefault;
					if (atd != null && atd.HasDefaultValue("Margin"))
					{
						var defaultValue = atd.GetDefaultValue("Margin");
						if (defaultValue is double)
							Margin = (double)defaultValue;
						else if (defaultValue != null)
							Margin = __converter.ChangeType<double>(defaultValue);
					}
					else
						Margin = 2;
				}
			}
			{
				// VerticalOffset falls back to -25, the same as its field initializer.
				var value = __store.GetPropertyObject("VerticalOffset");
				if (value != null)
				{
					if (value is double)
						VerticalOffset = (double)value;
					else
						VerticalOffset = __converter.ChangeType<double>(value);
				}
				else
				{
					var atd = this as IPropertyDefault;
					if (atd != null && atd.HasDefaultValue("VerticalOffset"))
					{
						var defaultValue = atd.GetDefaultValue("VerticalOffset");
						if (defaultValue is double)
							VerticalOffset = (double)defaultValue;
						else if (defaultValue != null)
							VerticalOffset = __converter.ChangeType<double>(defaultValue);
					}
					else
						VerticalOffset = -25;
				}
			}
			{
				// HorizontalOffset falls back to 0.
				var value = __store.GetPropertyObject("HorizontalOffset");
				if (value != null)
				{
					if (value is double)
						HorizontalOffset = (double)value;
					else
						HorizontalOffset = __converter.ChangeType<double>(value);
				}
				else
				{
					var atd = this as IPropertyDefault;
					if (atd != null && atd.HasDefaultValue("HorizontalOffset"))
					{
						var defaultValue = atd.GetDefaultValue("HorizontalOffset");
						if (defaultValue is double)
							HorizontalOffset = (double)defaultValue;
						else if (defaultValue != null)
							HorizontalOffset = __converter.ChangeType<double>(defaultValue);
					}
					else
						HorizontalOffset = 0;
				}
			}
			{
				// The horizontal anchor falls back to 0.5, which centres the label on the point
				// horizontally according to the property's remarks.
				var value = __store.GetPropertyObject("HorizontalRelativeAnchor");
				if (value != null)
				{
					if (value is double)
						HorizontalRelativeAnchor = (double)value;
					else
						HorizontalRelativeAnchor = __converter.ChangeType<double>(value);
				}
				else
				{
					var atd = this as IPropertyDefault;
					if (atd != null && atd.HasDefaultValue("HorizontalRelativeAnchor"))
					{
						var defaultValue = atd.GetDefaultValue("HorizontalRelativeAnchor");
						if (defaultValue is double)
							HorizontalRelativeAnchor = (double)defaultValue;
						else if (defaultValue != null)
							HorizontalRelativeAnchor = __converter.ChangeType<double>(defaultValue);
					}
					else
						HorizontalRelativeAnchor = 0.5;
				}
			}
			{
				// The vertical anchor also falls back to 0.5.
				var value = __store.GetPropertyObject("VerticalRelativeAnchor");
				if (value != null)
				{
					if (value is double)
						VerticalRelativeAnchor = (double)value;
					else
						VerticalRelativeAnchor = __converter.ChangeType<double>(value);
				}
				else
				{
					var atd = this as IPropertyDefault;
					if (atd != null && atd.HasDefaultValue("VerticalRelativeAnchor"))
					{
						var defaultValue = atd.GetDefaultValue("VerticalRelativeAnchor");
						if (defaultValue is double)
							VerticalRelativeAnchor = (double)defaultValue;
						else if (defaultValue != null)
							VerticalRelativeAnchor = __converter.ChangeType<double>(defaultValue);
					}
					else
						VerticalRelativeAnchor = 0.5;
				}
			}
			{
				// StyleSource falls back to Automatic, unlike a newly constructed instance, which
				// keeps the enum's zero value.
				var value = __store.GetPropertyObject("StyleSource");
				if (value != null)
				{
					if (value is GraphStyleSource)
						StyleSource = (GraphStyleSource)value;
					else
						StyleSource = __converter.ChangeType<GraphStyleSource>(value);
				}
				else
				{
					var atd = this as IPropertyDefault;
					if (atd != null && atd.HasDefaultValue("StyleSource"))
					{
						var defaultValue = atd.GetDefaultValue("StyleSource");
						if (defaultValue is GraphStyleSource)
							StyleSource = (GraphStyleSource)defaultValue;
						else if (defaultValue != null)
							StyleSource = __converter.ChangeType<GraphStyleSource>(defaultValue);
					}
					else
						StyleSource = GraphStyleSource.Automatic;
				}
			}
			{
				// ShowLabels falls back to true.
				var value = __store.GetPropertyObject("ShowLabels");
				if (value != null)
				{
					if (value is bool)
						ShowLabels = (bool)value;
					else
						ShowLabels = __converter.ChangeType<bool>(value);
				}
				else
				{
					var atd = this as IPropertyDefault;
					if (atd != null && atd.HasDefaultValue("ShowLabels"))
					{
						var defaultValue = atd.GetDefaultValue("ShowLabels");
						if (defaultValue is bool)
							ShowLabels = (bool)defaultValue;
						else if (defaultValue != null)
							ShowLabels = __converter.ChangeType<bool>(defaultValue);
					}
					else
						ShowLabels = true;
				}
			}
			{
				// UseCustomShowLabels falls back to false.
				var value = __store.GetPropertyObject("UseCustomShowLabels");
				if (value != null)
				{
					if (value is bool)
						UseCustomShowLabels = (bool)value;
					else
						UseCustomShowLabels = __converter.ChangeType<bool>(value);
				}
				else
				{
					var atd = this as IPropertyDefault;
					if (atd != null && atd.HasDefaultValue("UseCustomShowLabels"))
					{
						var defaultValue = atd.GetDefaultValue("UseCustomShowLabels");
						if (defaultValue is bool)
							UseCustomShowLabels = (bool)defaultValue;
						else if (defaultValue != null)
							UseCustomShowLabels = __converter.ChangeType<bool>(defaultValue);
					}
					else
						UseCustomShowLabels = false;
				}
			}
			{
				// Background must be stored as a nested tree; any other stored value fails the
				// cast and is treated as missing, so the default gradient is used instead.
				var valueData = __store.GetPropertyObject("Background") as ImmutableSearchTree<string, object>;
				GradientColor value = null;
				if (valueData == null)
				{
					var atd = this as IPropertyDefault;
					if (atd != null && atd.HasDefaultValue("Background"))
					{
						var defaultValue = atd.GetDefaultValue("Background");
						var defaultValueRecord = defaultValue as GradientColor;
						if (defaultValueRecord != null)
							value = defaultValueRecord;
						else if (defaultValue != null)
							value = __converter.ChangeType<GradientColor>(defaultValue);
					}
					else
						value = __converter.ChangeType<GradientColor>("#40C0C0C0");
				}
				else
				{
					// The tree is wrapped as a nested property set named "Background", the factory
					// creates the gradient, and LoadRecord fills it. A null from the factory
					// leaves value null, and Background then keeps its current object.
					var nestedProperties = new AnalysisChannelProperties(nameof(Background), valueData);
					value = (GradientColor)__factory.Create(typeof(GradientColor), nameof(Background), nestedProperties);
					if (value != null)
						nestedProperties.LoadRecord(value, __converter, __factory);
				}
				if (value != null)
				{
					{
						// The flat BackgroundColor, stored or defaulted, is folded into the
						// gradient through GradientColor.ApplyLegacy. For example, a store with no
						// "Background" tree but a BackgroundColor entry gets the default gradient
						// first, and ApplyLegacy then combines it with that stored color.
						var legacyColorData = __store.GetPropertyObject("BackgroundColor");
							if (legacyColorData == null)
							{
								var atd = this as IPropertyDefault;
								if (atd != null && atd.HasDefaultValue("BackgroundColor"))
									legacyColorData = atd.GetDefaultValue("BackgroundColor");
								else
									legacyColorData = "#40C0C0C0";
							}
						// This is null only when IPropertyDefault supplies a null default for
						// BackgroundColor; the gradient is then used as loaded.
						if (legacyColorData != null)
						{
							Color legacyColor;
							if (legacyColorData is Color)
								legacyColor = (Color)legacyColorData;
							else
								legacyColor = __converter.ChangeType<Color>(legacyColorData);
							value = GradientColor.ApplyLegacy(legacyColor, value);
						}
					}
				}
				// Background is replaced only when a gradient was produced; otherwise the current
				// one stays.
				if (value != null)
					Background = value;
			}
			{
				// Labels are kept in step with the stored channels without replacing the
				// collection. Existing labels are indexed by OrnamentId, and those with a null id
				// are left out. With duplicate ids the later label wins, and the earlier one is
				// neither updated nor removed.
				var existingChannels = Labels;
				if (existingChannels != null)
				{
					var deleteChannels = new Dictionary<string, ValueLabelProperties>();
					foreach (var existingChannel in existingChannels)
					{
						var key = existingChannel.OrnamentId;
						if (key != null)
							deleteChannels[key] = existingChannel;
					}
					// A stored channel whose Id matches an existing label updates that label in
					// place and removes it from the pending deletions. A second stored channel
					// with the same Id then finds no match and creates a new label.
					foreach (var channelProperties in __store.Channels)
					{
						var key = channelProperties.Id;
						ValueLabelProperties existingChannel;
						if (deleteChannels.TryGetValue(key, out existingChannel))
						{
							channelProperties.LoadRecord(existingChannel, __converter, __factory);
							deleteChannels.Remove(key);
						}
						else
						{
							// A new label is created by the factory and loaded. It gets the
							// channel Id as its OrnamentId, so the next load matches it, and it is
							// added only if ShouldAdd is null or returns true.
							var channel = (ValueLabelProperties)__factory.Create(typeof(ValueLabelProperties), key, channelProperties);
							if (channel != null)
							{
								channelProperties.LoadRecord(channel, __converter, __factory);
								channel.OrnamentId = key;
								if (__factory.ShouldAdd == null || __factory.ShouldAdd(key, channel))
									existingChannels.Add(channel);
							}
						}
					}
					// Labels with no matching stored channel are removed unless ShouldDelete is
					// set and returns false for them.
					foreach (var channel in deleteChannels.Values)
					{
						if (__factory.ShouldDelete == null || __factory.ShouldDelete(channel))
							existingChannels.Remove(channel);
					}
				}
			}
			{
				{
					// Source strings have no defaults. A stored string is used as-is, another
					// non-null value is converted to a string, and a missing entry sets the source
					// to null. A source cleared by the variable step therefore ends up null here.
					var value = __store.GetPropertyObject("BorderColorSource");
					if (value != null)
					{
						string stringValue = value as string;
						if (stringValue != null)
							BorderColorSource = stringValue;
						else
							BorderColorSource = __converter.ChangeType<string>(value);
					}
					else
						BorderColorSource = null;
				}
				{
					var value = __store.GetPropertyObject("BorderWidthSource");
					if (value != null)
					{
						string stringValue = value as string;
						if (stringValue != null)
							BorderWidthSource = stringValue;
						else
							BorderWidthSource = __converter.ChangeType<string>(value);
					}
					else
						BorderWidthSource = null;
				}
				{
					var value = __store.GetPropertyObject("BorderRoundingSource");
					if (value != null)
					{
						string stringValue = value as string;
						if (stringValue != null)
							BorderRoundingSource = stringValue;
						else
							BorderRoundingSource = __converter.ChangeType<string>(value);
					}
					else
						BorderRoundingSource = null;
				}
				{
					var value = __store.GetPropertyObject("MarginSource");
					if (value != null)
					{
						string stringValue = value as string;
						if (stringValue != null)
							MarginSource = stringValue;
						else
							MarginSource = __converter.ChangeType<string>(value);
					}
					else
						MarginSource = null;
				}
				{
					var value = __store.GetPropertyObject("VerticalOffsetSource");
					if (value != null)
					{
						string stringValue = value as string;
						if (stringValue != null)
							VerticalOffsetSource = stringValue;
						else
							VerticalOffsetSource = __converter.ChangeType<string>(value);
					}
					else
						VerticalOffsetSource = null;
				}
				{
					var value = __store.GetPropertyObject("HorizontalOffsetSource");
					if (value != null)
					{
						string stringValue = value as string;
						if (stringValue != null)
							HorizontalOffsetSource = stringValue;
						else
							HorizontalOffsetSource = __converter.ChangeType<string>(value);
					}
					else
						HorizontalOffsetSource = null;
				}
				{
					var value = __store.GetPropertyObject("HorizontalRelativeAnchorSource");
					if (value != null)
					{
						string stringValue = value as string;
						if (stringValue != null)
							HorizontalRelativeAnchorSource = stringValue;
						else
							HorizontalRelativeAnchorSource = __converter.ChangeType<string>(value);
					}
					else
						HorizontalRelativeAnchorSource = null;
				}
				{
					var value = __store.GetPropertyObject("VerticalRelativeAnchorSource");
					if (value != null)
					{
						string stringValue = value as string;
						if (stringValue != null)
							VerticalRelativeAnchorSource = stringValue;
						else
							VerticalRelativeAnchorSource = __converter.ChangeType<string>(value);
					}
					else
						VerticalRelativeAnchorSource = null;
				}
				{
					var value = __store.GetPropertyObject("StyleSourceSource");
					if (value != null)
					{
						string stringValue = value as string;
						if (stringValue != null)
							StyleSourceSource = stringValue;
						else
							StyleSourceSource = __converter.ChangeType<string>(value);
					}
					else
						StyleSourceSource = null;
				}
				{
					var value = __store.GetPropertyObject("ShowLabelsSource");
					if (value != null)
					{
						string stringValue = value as string;
						if (stringValue != null)
							ShowLabelsSource = stringValue;
						else
							ShowLabelsSource = __converter.ChangeType<string>(value);
					}
					else
						ShowLabelsSource = null;
				}
				{
					var value = __store.GetPropertyObject("UseCustomShowLabelsSource");
					if (value != null)
					{
						string stringValue = value as string;
						if (stringValue != null)
							UseCustomShowLabelsSource = stringValue;
						else
							UseCustomShowLabelsSource = __converter.ChangeType<string>(value);
					}
					else
						UseCustomShowLabelsSource = null;
				}
				{
					// BackgroundSource is read last, after the other sources and just before the
					// state is told that setting properties from the store is done.
					var value = __store.GetPropertyObject("BackgroundSource");
					if (value != null)
					{
						string stringValue = value as string;
						if (stringValue != null)
							BackgroundSource = stringValue;
						else
							BackgroundSource = __converter.ChangeType<string>(value);
					}
					else
						BackgroundSource = null;
				}
				(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
			}
		}

		#endregion

		/// <summary>
		/// This initial color is the same ARGB value as the "#40C0C0C0" default string, so a new
		/// instance and a load that finds nothing stored start from the same background.
		/// </summary>
		private Color m_backgroundColor = Color.FromArgb(0x40, 0xC0, 0xC0, 0xC0);

		/// <summary>
		/// Background gradient color describing background color of chart label.
		/// </summary>
		[ManuscriptNestedProperty(TreatAsValueType=true, Default = "#40C0C0C0")]
		[ManuscriptPropertyMirrorAttribute("StartColor", "BackgroundColor", TransferBack="ApplyLegacy")]
		public GradientColor Background
		{
			get { return m_background; }
			set { UpdateProperty(ref m_background, value); }
		}
		/// <summary>
		/// The initial gradient is built from the same color as m_backgroundColor, so Background
		/// and BackgroundColor agree before any load or variable step runs.
		/// </summary>
		private GradientColor m_background =
			new GradientColor(Color.FromArgb(0x40, 0xC0, 0xC0, 0xC0));

		/// <summary>
		/// JsonIgnore keeps BackgroundColor out of System.Text.Json output. Its value is kept in
		/// line with Background by the variable step and the loader, not by this setter.
		/// </summary>
		[ManuscriptProperty("Chart label background color", Default = "#40C0C0C0", ReadOnly = true)]
		[JsonIgnore]
		public Color BackgroundColor
		{
			get { return m_backgroundColor; }
			set { UpdateProperty(ref m_backgroundColor, value); }
		}

		/// <summary>
		/// The literal fallbacks in the loader, these field initializers and the attribute defaults
		/// are meant to match. If one of them is changed, the other two need the same change, or
		/// new and loaded instances will differ.
		/// </summary>
		private Color m_borderColor = Colors.Gray;

		/// <summary>
		/// The color of the border around chart labels.
		/// </summary>
		[ManuscriptProperty("Chart label border color", Default = "Gray")]
		public Color BorderColor
		{
			get { return m_borderColor; }
			set { UpdateProperty(ref m_borderColor, value); }
		}

		/// <summary>
		/// The initial border width matches the loader's fallback of 1.
		/// </summary>
		private double m_borderWidth = 1.0;

		/// <summary>
		/// The width of the border around chart labels.
		/// </summary>
		[ManuscriptProperty("Chart label border width", Default = 1.0)]
		public double BorderWidth
		{
			get { return m_borderWidth; }
			set { UpdateProperty(ref m_borderWidth, value); }
		}

		/// <summary>
		/// A bool field starts as false, which matches both the attribute default and the loader's
		/// fallback.
		/// </summary>
		private bool m_borderRounding;

		/// <summary>
		/// Whether the chart label border has rounded corners.
		/// </summary>
		[ManuscriptProperty("Rounded corners on chart label border", Default = false)]
		public bool BorderRounding
		{
			get { return m_borderRounding; }
			set { UpdateProperty(ref m_borderRounding, value); }
		}

		/// <summary>
		/// The initial margin matches the loader's fallback of 2.
		/// </summary>
		private double m_margin = 2.0;

		/// <summary>
		/// Gets or sets the margin.
		/// </summary>
		[ManuscriptProperty("Chart label margin", Default = 2.0)]
		public double Margin
		{
			get { return m_margin; }
			set { UpdateProperty(ref m_margin, value); }
		}

		/// <summary>
		/// The initial vertical offset matches the loader's fallback of -25.
		/// </summary>
		private double m_verticalOffset = -25.0;

		/// <summary>
		/// Vertical offset to the center of the label.
		/// </summary>
		[ManuscriptProperty("Chart label vertical offset", Default = -25)]
		public double VerticalOffset
		{
			get { return m_verticalOffset; }
			set { UpdateProperty(ref m_verticalOffset, value); }
		}
		/// <summary>
		/// An uninitialized double starts at 0, which matches the attribute default for the
		/// horizontal offset.
		/// </summary>
		private double m_horizontalOffset;

		/// <summary>
		/// Horizontal offset to the center of the label.
		/// </summary>
		[ManuscriptProperty("Chart label horizontal offset", Default = 0)]
		public double HorizontalOffset
		{
			get { return m_horizontalOffset; }
			set { UpdateProperty(ref m_horizontalOffset, value); }
		}

		/// <summary>
		/// The initial value is true, which matches the loader's fallback for ShowLabels.
		/// </summary>
		private bool m_showLabels = true;

		/// <summary>
		/// Indicates if the labels should be shown regardless of current style.
		/// </summary>
		[ManuscriptProperty("Show labels", Default = true)]
		public bool ShowLabels
		{
			get { return m_showLabels; }
			set { UpdateProperty(ref m_showLabels, value); }
		}

		/// <summary>
		/// Together with m_verticalRelativeAnchor, this starting value places the data point at the
		/// centre of the label.
		/// </summary>
		private double m_horizontalRelativeAnchor = 0.5;

		/// <summary>
		/// The horizontal relative anchor of the label.
		/// The most recently drawn label is drawn at where the specified point has its specified horizontal relative position.
		/// </summary>
		/// <remarks>
		/// This value affects the label alignment for a chart style in which the data point is placed at the right or left of the label.
		/// The following are examples:
		/// <list type="bullet">
		/// <item>
		/// The data point will be at the center of the label, if this and <see cref="VerticalRelativeAnchor" /> are both 0.5.
		/// </item>
		/// <item>
		/// The data point will be at the bottom left of the label, if this and <see cref="VerticalRelativeAnchor" /> are both 0.
		/// </item>
		/// <item>
		/// The data point will be at the top right of the label, if this and <see cref="VerticalRelativeAnchor" /> are both 1.
		/// </item>
		/// </list>
		/// </remarks>
		[ManuscriptProperty("Legend label horizontal anchor", Default = 0.5)]
		public double HorizontalRelativeAnchor
		{
			get { return m_horizontalRelativeAnchor; }
			set { UpdateProperty(ref m_horizontalRelativeAnchor, value); }
		}

		/// <summary>
		/// The starting value of 0.5 matches the loader's fallback and the attribute default for
		/// the vertical anchor.
		/// </summary>
		private double m_verticalRelativeAnchor = 0.5;

		/// <summary>
		/// The vertical relative anchor of the label.
		/// The most recently drawn label is drawn at where the specified point has its specified vertical relative position.
		/// </summary>
		/// <remarks>
		/// This value affects the label alignment for a chart style in which the data point is placed at the upper or lower of the label.
		/// The 4 cornes are determined by two values, this and <see cref="HorizontalRelativeAnchor" />.
		/// The following are examples:
		/// <list type="bullet">
		/// <item>
		/// The data point will be at the center of the label, if this and <see cref="HorizontalRelativeAnchor" /> are both 0.5.
		/// </item>
		/// <item>
		/// The data point will be at the bottom left of the label, if this and <see cref="HorizontalRelativeAnchor" /> are both 0.
		/// </item>
		/// <item>
		/// The data point will be at the top right of the label, if this and <see cref="HorizontalRelativeAnchor" /> are both 1.
		/// </item>
		/// </list>
		/// </remarks>
		[ManuscriptProperty("Legend label vertical anchor", Default = 0.5)]
		public double VerticalRelativeAnchor
		{
			get { return m_verticalRelativeAnchor; }
			set { UpdateProperty(ref m_verticalRelativeAnchor, value); }
		}

		/// <summary>
		/// A new instance starts with the enum's zero value. The attribute default (Automatic) is assigned by
		/// load when nothing is stored.
		/// </summary>
		private GraphStyleSource m_styleSource;

		/// <summary>
		/// Gets or sets the source from which chart style should come.
		/// </summary>
		[ManuscriptProperty("Chart label style source", Default = GraphStyleSource.Automatic)]
		public GraphStyleSource StyleSource
		{
			get { return m_styleSource; }
			set { UpdateProperty(ref m_styleSource, value); }
		}

		/// <summary>
		/// Variable source used on property Background.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Background" })]
		public string BackgroundSource
		{
			// Source properties use SetProperty, while the value properties use UpdateProperty. A
			// source only takes effect during the variable step, and only when it holds a path
			// beginning with "Variable\".
			get { return m_backgroundSource; }
			set { SetProperty(ref m_backgroundSource, value); }
		}
		private string m_backgroundSource;

		/// <summary>
		/// Variable source used on property BorderColor.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "BorderColor" })]
		public string BorderColorSource
		{
			// The BorderColor source path is matched against the variable map by its full text,
			// prefix included.
			get { return m_borderColorSource; }
			set { SetProperty(ref m_borderColorSource, value); }
		}
		private string m_borderColorSource;

		/// <summary>
		/// Variable source used on property BorderWidth.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "BorderWidth" })]
		public string BorderWidthSource
		{
			// The BorderWidth source follows the same rules; an unknown variable path is cleared
			// from the store and becomes null on the next load.
			get { return m_borderWidthSource; }
			set { SetProperty(ref m_borderWidthSource, value); }
		}
		private string m_borderWidthSource;

		/// <summary>
		/// Variable source used on property BorderRounding.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "BorderRounding" })]
		public string BorderRoundingSource
		{
			// A BorderRounding source must resolve to a value convertible to bool.
			get { return m_borderRoundingSource; }
			set { SetProperty(ref m_borderRoundingSource, value); }
		}
		private string m_borderRoundingSource;

		/// <summary>
		/// Variable source used on property Margin.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Margin" })]
		public string MarginSource
		{
			// A Margin source must resolve to a value convertible to double.
			get { return m_marginSource; }
			set { SetProperty(ref m_marginSource, value); }
		}
		private string m_marginSource;

		/// <summary>
		/// Variable source used on property VerticalOffset.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "VerticalOffset" })]
		public string VerticalOffsetSource
		{
			// A VerticalOffset source must resolve to a value convertible to double.
			get { return m_verticalOffsetSource; }
			set { SetProperty(ref m_verticalOffsetSource, value); }
		}
		private string m_verticalOffsetSource;

		/// <summary>
		/// Variable source used on property HorizontalOffset.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "HorizontalOffset" })]
		public string HorizontalOffsetSource
		{
			// A HorizontalOffset source must resolve to a value convertible to double.
			get { return m_horizontalOffsetSource; }
			set { SetProperty(ref m_horizontalOffsetSource, value); }
		}
		private string m_horizontalOffsetSource;

		/// <summary>
		/// Variable source used on property HorizontalRelativeAnchor.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "HorizontalRelativeAnchor" })]
		public string HorizontalRelativeAnchorSource
		{
			// A HorizontalRelativeAnchor source must resolve to a value convertible to double.
			get { return m_horizontalRelativeAnchorSource; }
			set { SetProperty(ref m_horizontalRelativeAnchorSource, value); }
		}
		private string m_horizontalRelativeAnchorSource;

		/// <summary>
		/// Variable source used on property VerticalRelativeAnchor.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "VerticalRelativeAnchor" })]
		public string VerticalRelativeAnchorSource
		{
			// A VerticalRelativeAnchor source must resolve to a value convertible to double.
			get { return m_verticalRelativeAnchorSource; }
			set { SetProperty(ref m_verticalRelativeAnchorSource, value); }
		}
		private string m_verticalRelativeAnchorSource;

		/// <summary>
		/// Variable source used on property StyleSource.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "StyleSource" })]
		public string StyleSourceSource
		{
			// A StyleSource source must resolve to a GraphStyleSource or to a value the converter
			// can turn into one.
			get { return m_styleSourceSource; }
			set { SetProperty(ref m_styleSourceSource, value); }
		}
		private string m_styleSourceSource;

		/// <summary>
		/// Variable source used on property ShowLabels.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "ShowLabels" })]
		public string ShowLabelsSource
		{
			// A ShowLabels source must resolve to a value convertible to bool.
			get { return m_showLabelsSource; }
			set { SetProperty(ref m_showLabelsSource, value); }
		}
		private string m_showLabelsSource;

		/// <summary>
		/// Variable source used on property UseCustomShowLabels.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "UseCustomShowLabels" })]
		public string UseCustomShowLabelsSource
		{
			// A UseCustomShowLabels source must resolve to a value convertible to bool.
			get { return m_useCustomShowLabelsSource; }
			set { SetProperty(ref m_useCustomShowLabelsSource, value); }
		}
		private string m_useCustomShowLabelsSource;

		/// <summary>
		/// True to enable <see cref="ShowLabels" />.
		/// </summary>
		[ObservableProperty]
		[ManuscriptProperty("", Default=false)]
		public partial bool UseCustomShowLabels { get; set; }

		/// <summary>
		/// A collection of value label properties.
		/// </summary>
		[ManuscriptChannelsProperty]
		public ObservableCollection<ValueLabelProperties> Labels { get; } =
			new ObservableCollection<ValueLabelProperties>();
	}
}
