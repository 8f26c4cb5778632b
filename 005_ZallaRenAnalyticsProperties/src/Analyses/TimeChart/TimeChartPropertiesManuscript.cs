/*
 * Rebuilds a time chart's property object from a stored record of named values, after the base
 * class has loaded its own part. Each scalar property is taken from the store when present.
 * Otherwise it comes from the object's own declared default, when the object implements
 * IPropertyDefault, and failing that from a built-in fallback. Values that are not already of the
 * property's type go through the shared converter. Nested component objects are loaded next,
 * through one AnalysisChannelProperties wrapper per name, either by reusing the current instance
 * or by asking the factory for a new one. Graph-group channels are then merged into Channels by
 * id, the companion *Source strings are read, and completion is signalled last when the object
 * supports that interface.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	/// <summary>
	/// Properties for the Time Chart analysis
	/// </summary>
	public partial class TimeChartProperties : VariableProperties
	{
		#region Deserialization
		/// <summary>
		/// Initializes properties.
		/// </summary>
		protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
            // The base record is loaded before any property of this class. The same store,
            // converter and factory are passed through, so both levels read one record and share
            // one conversion and creation policy. Everything below may overwrite values the base
            // call set only if it writes the same members.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
		    {
				// Each property sits in its own brace block, so pattern variables such as boolean
				// and defaults can be declared again in the next block. The local takes the
				// property's name, which hides the member inside the block, so every assignment
				// writes this. to reach the property.
				object LineGraphGroupReversedZOrder = __store.GetPropertyObject("LineGraphGroupReversedZOrder");
		        // A null from the store is the only sign of a missing entry. Any non-null object,
		        // whatever its type, counts as a stored value and never falls back to the declared
		        // or built-in defaults, even when it is later converted.
		        if (LineGraphGroupReversedZOrder != null)
		        {
		            // The type pattern matches only a boxed bool. A stored bool is unboxed and
		            // assigned directly, while anything else, such as the string "True" or a boxed
		            // int 1, takes the converter path below.
		            if (LineGraphGroupReversedZOrder is bool boolean)
		            {
		                this.LineGraphGroupReversedZOrder = boolean;
		            }
		            else
		            {
		                // What a non-bool becomes is left entirely to the supplied IConverter.
		                // This method adds no check of its own on the converted result and does
		                // not catch anything the conversion raises.
		                this.LineGraphGroupReversedZOrder = __converter.ChangeType<bool>(LineGraphGroupReversedZOrder);
		            }
		        }
		        else
		        {
		            // With no stored value, the object's own defaults win over the built-in
		            // fallback, but only if this instance implements IPropertyDefault and reports
		            // a default for this exact name. The type test and the HasDefaultValue call
		            // are repeated in every block, one name at a time.
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("LineGraphGroupReversedZOrder"))
		            {
		                // The declared default is fetched as a plain object, so it faces the same
		                // exact-type test and the same conversion as a stored value would.
		                var LineGraphGroupReversedZOrder_defaultvalue = defaults.GetDefaultValue("LineGraphGroupReversedZOrder");

		                if (LineGraphGroupReversedZOrder_defaultvalue is bool boolean)
		                {
		                    this.LineGraphGroupReversedZOrder = boolean;
		                }
		                else if (LineGraphGroupReversedZOrder_defaultvalue != null)
		                {
		                    // When the declared default is null, neither branch runs and the
		                    // property keeps whatever value it held before this call. It is not
		                    // reset to false. Only the string and font-family blocks below add an
		                    // explicit else branch for a null default.
		                    this.LineGraphGroupReversedZOrder = __converter.ChangeType<bool>(LineGraphGroupReversedZOrder_defaultvalue);
		                }
		            }
		            else
		            {
		                // Built-in fallback, used only when the store has no entry and no default
		                // is declared: the line-graph reversed z-order flag starts out false.
		                this.LineGraphGroupReversedZOrder = false;
		            }
		        }
		    }
		    {
				// Same three-step lookup as the line-graph flag (store, declared default, then
				// false), but under its own key. The two flags are resolved independently, so one
				// may come from the store while the other falls back.
				object GraphGroupsReversedZOrder = __store.GetPropertyObject("GraphGroupsReversedZOrder");
		        if (GraphGroupsReversedZOrder != null)
		        {
		            // Example: a stored boxed true is assigned directly. A stored "true" string
		            // fails the pattern and is passed to ChangeType<bool>, so its outcome depends
		            // on the converter.
		            if (GraphGroupsReversedZOrder is bool boolean)
		            {
		                this.GraphGroupsReversedZOrder = boolean;
		            }
		            else
		            {
		                this.GraphGroupsReversedZOrder = __converter.ChangeType<bool>(GraphGroupsReversedZOrder);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("GraphGroupsReversedZOrder"))
		            {
		                var GraphGroupsReversedZOrder_defaultvalue = defaults.GetDefaultValue("GraphGroupsReversedZOrder");

		                if (GraphGroupsReversedZOrder_defaultvalue is bool boolean)
		                {
		                    this.GraphGroupsReversedZOrder = boolean;
		                }
		                else if (GraphGroupsReversedZOrder_defaultvalue != null)
		                {
		                    // As with the line-graph flag, a declared default of null leaves
		                    // GraphGroupsReversedZOrder as it was before the call rather than
		                    // setting it to false.
		                    this.GraphGroupsReversedZOrder = __converter.ChangeType<bool>(GraphGroupsReversedZOrder_defaultvalue);
		                }
		            }
		            else
		            {
		                // The fallback is false, matching the line-graph flag's fallback.
		                this.GraphGroupsReversedZOrder = false;
		            }
		        }
		    }
		    {
				// PaneIndex is an int. The exact-type test means the stored object must be a boxed
				// System.Int32 to skip conversion.
				object PaneIndex = __store.GetPropertyObject("PaneIndex");
		        if (PaneIndex != null)
		        {
		            // Only a boxed int matches. A stored long, a double such as 1.0, or a numeric
		            // string misses the pattern and is converted with ChangeType<int>.
		            if (PaneIndex is int integer)
		            {
		                this.PaneIndex = integer;
		            }
		            else
		            {
		                this.PaneIndex = __converter.ChangeType<int>(PaneIndex);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("PaneIndex"))
		            {
		                var PaneIndex_defaultvalue = defaults.GetDefaultValue("PaneIndex");

		                if (PaneIndex_defaultvalue is int integer)
		                {
		                    this.PaneIndex = integer;
		                }
		                else if (PaneIndex_defaultvalue != null)
		                {
		                    // Conversion applies to a non-int declared default as well, for
		                    // example a default supplied as a string.
		                    this.PaneIndex = __converter.ChangeType<int>(PaneIndex_defaultvalue);
		                }
		            }
		            else
		            {
		                // With nothing stored or declared, the pane index falls back to 0.
		                this.PaneIndex = 0;
		            }
		        }
		    }
		    {
				// PaneHeight is resolved as a double through the same store, declared-default and
				// fallback chain.
				object PaneHeight = __store.GetPropertyObject("PaneHeight");
		        if (PaneHeight != null)
		        {
		            // Example: a stored boxed int 2 is not a double, so it is handed to the
		            // converter rather than unboxed. Only a boxed double such as 2.0 is taken
		            // directly.
		            if (PaneHeight is double double_)
		            {
		                this.PaneHeight = double_;
		            }
		            else
		            {
		                this.PaneHeight = __converter.ChangeType<double>(PaneHeight);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("PaneHeight"))
		            {
		                var PaneHeight_defaultvalue = defaults.GetDefaultValue("PaneHeight");

		                // The default-side pattern variable is named doubleValue rather than
		                // double_, but it applies the same exact-type rule.
		                if (PaneHeight_defaultvalue is double doubleValue)
		                {
		                    this.PaneHeight = doubleValue;
		                }
		                else if (PaneHeight_defaultvalue != null)
		                {
		                    this.PaneHeight = __converter.ChangeType<double>(PaneHeight_defaultvalue);
		                }
		            }
		            else
		            {
		                // The fallback height is 1.0. The d suffix makes the literal a double, so
		                // no widening happens.
		                this.PaneHeight = 1d;
		            }
		        }
		    }
		    {
				// Single legacy background colour as a WPF Color. The Background gradient block
				// further down reads this same store key again, straight from the store, and
				// applies it on top of the gradient.
				object BackgroundColor = __store.GetPropertyObject("BackgroundColor");
		        if (BackgroundColor != null)
		        {
		            // A stored System.Windows.Media.Color struct is assigned directly. Any other
		            // form, such as a colour name string, goes through ChangeType<Color>.
		            if (BackgroundColor is System.Windows.Media.Color Color)
		            {
		                this.BackgroundColor = Color;
		            }
		            else
		            {
		                this.BackgroundColor = __converter.ChangeType<System.Windows.Media.Color>(BackgroundColor);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("BackgroundColor"))
		            {
		                var BackgroundColor_defaultvalue = defaults.GetDefaultValue("BackgroundColor");

		                if (BackgroundColor_defaultvalue is System.Windows.Media.Color Color)
		                {
		                    this.BackgroundColor = Color;
		                }
		                else if (BackgroundColor_defaultvalue != null)
		                {
		                    // A non-Color declared default, such as a colour name, is converted
		                    // just like a stored value.
		                    this.BackgroundColor = __converter.ChangeType<System.Windows.Media.Color>(BackgroundColor_defaultvalue);
		                }
		            }
		            else
		            {
		                // The fallback is not a Color constant. It is produced by converting the
		                // name "White" through the converter, so it depends on how the converter
		                // maps that string.
		                this.BackgroundColor = __converter.ChangeType<System.Windows.Media.Color>("White");
		            }
		        }
		    }
		    {
				// Border colour follows the BackgroundColor pattern exactly, with its own key and
				// "Black" as the named fallback.
				object BorderColor = __store.GetPropertyObject("BorderColor");
		        if (BorderColor != null)
		        {
		            if (BorderColor is System.Windows.Media.Color Color)
		            {
		                this.BorderColor = Color;
		            }
		            else
		            {
		                this.BorderColor = __converter.ChangeType<System.Windows.Media.Color>(BorderColor);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("BorderColor"))
		            {
		                var BorderColor_defaultvalue = defaults.GetDefaultValue("BorderColor");

		                if (BorderColor_defaultvalue is System.Windows.Media.Color Color)
		                {
		                    this.BorderColor = Color;
		                }
		                else if (BorderColor_defaultvalue != null)
		                {
		                    // As with the other value-type blocks, a null declared default assigns
		                    // nothing and leaves BorderColor untouched.
		                    this.BorderColor = __converter.ChangeType<System.Windows.Media.Color>(BorderColor_defaultvalue);
		                }
		            }
		            else
		            {
		                // The fallback converts the string "Black" into a Color through the same
		                // converter path a stored string would take.
		                this.BorderColor = __converter.ChangeType<System.Windows.Media.Color>("Black");
		            }
		        }
		    }
		    {
				// FontFamily is a reference type. Unlike the bool, number and colour blocks, this
				// one handles a null declared default with an explicit else branch.
				object DefaultFontFamily = __store.GetPropertyObject("DefaultFontFamily");
		        if (DefaultFontFamily != null)
		        {
		            // A stored FontFamily instance is assigned as the same object reference,
		            // without conversion.
		            if (DefaultFontFamily is FontFamily FontFamily)
		            {
		                this.DefaultFontFamily = FontFamily;
		            }
		            else
		            {
		                // Other stored forms, for example a family name string, are handed to
		                // ChangeType<FontFamily>.
		                this.DefaultFontFamily = __converter.ChangeType<FontFamily>(DefaultFontFamily);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("DefaultFontFamily"))
		            {
		                var DefaultFontFamily_defaultvalue = defaults.GetDefaultValue("DefaultFontFamily");

		                if (DefaultFontFamily_defaultvalue is FontFamily FontFamily)
		                {
		                    this.DefaultFontFamily = FontFamily;
		                }
		                else if (DefaultFontFamily_defaultvalue != null)
		                {
		                    this.DefaultFontFamily = __converter.ChangeType<FontFamily>(DefaultFontFamily_defaultvalue);
		                }
		                else
		                {
		                    // A declared default of null is honoured here: the property is set to
		                    // null instead of keeping its earlier value, which differs from the
		                    // value-type blocks.
		                    this.DefaultFontFamily = (FontFamily)default;
		                }
		            }
		            else
		            {
		                // With no declared default at all, the family is built by converting the
		                // name "Arial" through the converter.
		                this.DefaultFontFamily = __converter.ChangeType<FontFamily>("Arial");
		            }
		        }
		    }
		    {
				// Graph margin as a double, resolved through store, declared default and fallback
				// in turn.
				object DefaultGraphMargin = __store.GetPropertyObject("DefaultGraphMargin");
		        if (DefaultGraphMargin != null)
		        {
		            if (DefaultGraphMargin is double double_)
		            {
		                this.DefaultGraphMargin = double_;
		            }
		            else
		            {
		                this.DefaultGraphMargin = __converter.ChangeType<double>(DefaultGraphMargin);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("DefaultGraphMargin"))
		            {
		                var DefaultGraphMargin_defaultvalue = defaults.GetDefaultValue("DefaultGraphMargin");

		                if (DefaultGraphMargin_defaultvalue is double doubleValue)
		                {
		                    this.DefaultGraphMargin = doubleValue;
		                }
		                else if (DefaultGraphMargin_defaultvalue != null)
		                {
		                    this.DefaultGraphMargin = __converter.ChangeType<double>(DefaultGraphMargin_defaultvalue);
		                }
		            }
		            else
		            {
		                // The fallback is 0.1, while the group margin below falls back to zero, so
		                // an empty record gives a small graph margin but no group margin.
		                this.DefaultGraphMargin = 0.1;
		            }
		        }
		    }
		    {
				// Group margin is a double with the same exact-type test, so a stored boxed int
				// needs conversion.
				object DefaultGroupMargin = __store.GetPropertyObject("DefaultGroupMargin");
		        if (DefaultGroupMargin != null)
		        {
		            if (DefaultGroupMargin is double double_)
		            {
		                this.DefaultGroupMargin = double_;
		            }
		            else
		            {
		                this.DefaultGroupMargin = __converter.ChangeType<double>(DefaultGroupMargin);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("DefaultGroupMargin"))
		            {
		                var DefaultGroupMargin_defaultvalue = defaults.GetDefaultValue("DefaultGroupMargin");

		                if (DefaultGroupMargin_defaultvalue is double doubleValue)
		                {
		                    this.DefaultGroupMargin = doubleValue;
		                }
		                else if (DefaultGroupMargin_defaultvalue != null)
		                {
		                    this.DefaultGroupMargin = __converter.ChangeType<double>(DefaultGroupMargin_defaultvalue);
		                }
		            }
		            else
		            {
		                // (double)default evaluates to 0.0, so an unset group margin is zero.
		                this.DefaultGroupMargin = (double)default;
		            }
		        }
		    }
		    {
				// Border width as a double. A stored boxed int such as 1 is not a double and goes
				// through the converter.
				object BorderWidth = __store.GetPropertyObject("BorderWidth");
		        if (BorderWidth != null)
		        {
		            if (BorderWidth is double double_)
		            {
		                this.BorderWidth = double_;
		            }
		            else
		            {
		                this.BorderWidth = __converter.ChangeType<double>(BorderWidth);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("BorderWidth"))
		            {
		                var BorderWidth_defaultvalue = defaults.GetDefaultValue("BorderWidth");

		                if (BorderWidth_defaultvalue is double doubleValue)
		                {
		                    this.BorderWidth = doubleValue;
		                }
		                else if (BorderWidth_defaultvalue != null)
		                {
		                    this.BorderWidth = __converter.ChangeType<double>(BorderWidth_defaultvalue);
		                }
		            }
		            else
		            {
		                // The fallback is 0.0 through (double)default, so an empty record gives a
		                // zero-width border.
		                this.BorderWidth = (double)default;
		            }
		        }
		    }
		    {
				// Border rounding is a bool flag resolved store first, then declared default, then
				// false.
				object BorderRounding = __store.GetPropertyObject("BorderRounding");
		        if (BorderRounding != null)
		        {
		            if (BorderRounding is bool boolean)
		            {
		                this.BorderRounding = boolean;
		            }
		            else
		            {
		                this.BorderRounding = __converter.ChangeType<bool>(BorderRounding);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("BorderRounding"))
		            {
		                var BorderRounding_defaultvalue = defaults.GetDefaultValue("BorderRounding");

		                if (BorderRounding_defaultvalue is bool boolean)
		                {
		                    this.BorderRounding = boolean;
		                }
		                else if (BorderRounding_defaultvalue != null)
		                {
		                    this.BorderRounding = __converter.ChangeType<bool>(BorderRounding_defaultvalue);
		                }
		            }
		            else
		            {
		                // The fallback is false.
		                this.BorderRounding = false;
		            }
		        }
		    }
		    {
				// Border padding is read as a double. Because only a boxed double unboxes
				// directly, a stored 8 as an int would be converted.
				object BorderPadding = __store.GetPropertyObject("BorderPadding");
		        if (BorderPadding != null)
		        {
		            if (BorderPadding is double double_)
		            {
		                this.BorderPadding = double_;
		            }
		            else
		            {
		                this.BorderPadding = __converter.ChangeType<double>(BorderPadding);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("BorderPadding"))
		            {
		                var BorderPadding_defaultvalue = defaults.GetDefaultValue("BorderPadding");

		                if (BorderPadding_defaultvalue is double doubleValue)
		                {
		                    this.BorderPadding = doubleValue;
		                }
		                else if (BorderPadding_defaultvalue != null)
		                {
		                    this.BorderPadding = __converter.ChangeType<double>(BorderPadding_defaultvalue);
		                }
		            }
		            else
		            {
		                // The int literal 8 is implicitly widened to 8.0 when assigned to the
		                // double property.
		                this.BorderPadding = 8;
		            }
		        }
		    }
		    {
				// Chart ink data is kept as an opaque string. This method neither parses nor
				// checks its content, and a non-string stored object is turned into a string by
				// the converter.
				object ChartInkData = __store.GetPropertyObject("ChartInkData");
		        if (ChartInkData != null)
		        {
		            if (ChartInkData is string String)
		            {
		                this.ChartInkData = String;
		            }
		            else
		            {
		                this.ChartInkData = __converter.ChangeType<string>(ChartInkData);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("ChartInkData"))
		            {
		                var ChartInkData_defaultvalue = defaults.GetDefaultValue("ChartInkData");

		                if (ChartInkData_defaultvalue is string String)
		                {
		                    this.ChartInkData = String;
		                }
		                else if (ChartInkData_defaultvalue != null)
		                {
		                    this.ChartInkData = __converter.ChangeType<string>(ChartInkData_defaultvalue);
		                }
		                else
		                {
		                    // A declared default of null sets the property to null, in contrast to
		                    // the built-in fallback below, which is an empty string.
		                    this.ChartInkData = default;
		                }
		            }
		            else
		            {
		                // With no default at all the value becomes "" rather than null, so code
		                // reading ChartInkData can tell an explicit null default from nothing
		                // being configured.
		                this.ChartInkData = "";
		            }
		        }
		    }
		    {
				// The observation label template is kept as a string and is not interpreted here.
				// Whatever text is stored is assigned unchanged.
				object DefaultObservationLabelText = __store.GetPropertyObject("DefaultObservationLabelText");
		        if (DefaultObservationLabelText != null)
		        {
		            if (DefaultObservationLabelText is string String)
		            {
		                this.DefaultObservationLabelText = String;
		            }
		            else
		            {
		                this.DefaultObservationLabelText = __converter.ChangeType<string>(DefaultObservationLabelText);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("DefaultObservationLabelText"))
		            {
		                var DefaultObservationLabelText_defaultvalue = defaults.GetDefaultValue("DefaultObservationLabelText");

		                if (DefaultObservationLabelText_defaultvalue is string String)
		                {
		                    this.DefaultObservationLabelText = String;
		                }
		                else if (DefaultObservationLabelText_defaultvalue != null)
		                {
		                    this.DefaultObservationLabelText = __converter.ChangeType<string>(DefaultObservationLabelText_defaultvalue);
		                }
		                else
		                {
		                    // A declared null default yields a null template, not the built-in
		                    // one.
		                    this.DefaultObservationLabelText = default;
		                }
		            }
		            else
		            {
		                // Built-in template text. The escaped quotes inside the literal are part
		                // of the stored value, and the whole string is assigned verbatim without
		                // being evaluated.
		                this.DefaultObservationLabelText = "{s .Date -m -s \" \"}{s .ValueLabel -m -s \" \"}{s .Value}";
		            }
		        }
		    }
		    {
				// The axis value label template uses the same string handling as the observation
				// label: store, converter for non-strings, declared default, and an explicit null
				// case.
				object DefaultAxisValueLabelText = __store.GetPropertyObject("DefaultAxisValueLabelText");
		        if (DefaultAxisValueLabelText != null)
		        {
		            if (DefaultAxisValueLabelText is string String)
		            {
		                this.DefaultAxisValueLabelText = String;
		            }
		            else
		            {
		                this.DefaultAxisValueLabelText = __converter.ChangeType<string>(DefaultAxisValueLabelText);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("DefaultAxisValueLabelText"))
		            {
		                var DefaultAxisValueLabelText_defaultvalue = defaults.GetDefaultValue("DefaultAxisValueLabelText");

		                if (DefaultAxisValueLabelText_defaultvalue is string String)
		                {
		                    this.DefaultAxisValueLabelText = String;
		                }
		                else if (DefaultAxisValueLabelText_defaultvalue != null)
		                {
		                    this.DefaultAxisValueLabelText = __converter.ChangeType<string>(DefaultAxisValueLabelText_defaultvalue);
		                }
		                else
		                {
		                    this.DefaultAxisValueLabelText = default;
		                }
		            }
		            else
		            {
		                // The fallback template is "{s .Value}", the same text the horizontal axis
		                // template falls back to.
		                this.DefaultAxisValueLabelText = "{s .Value}";
		            }
		        }
		    }
		    {
				// The horizontal-axis template is read under its own key. It can differ from the
				// main axis template even though both fall back to the same text.
				object DefaultHorizontalAxisValueLabelText = __store.GetPropertyObject("DefaultHorizontalAxisValueLabelText");
		        if (DefaultHorizontalAxisValueLabelText != null)
		        {
		            if (DefaultHorizontalAxisValueLabelText is string String)
		            {
		                this.DefaultHorizontalAxisValueLabelText = String;
		            }
		            else
		            {
		                this.DefaultHorizontalAxisValueLabelText = __converter.ChangeType<string>(DefaultHorizontalAxisValueLabelText);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("DefaultHorizontalAxisValueLabelText"))
		            {
		                var DefaultHorizontalAxisValueLabelText_defaultvalue = defaults.GetDefaultValue("DefaultHorizontalAxisValueLabelText");

		                if (DefaultHorizontalAxisValueLabelText_defaultvalue is string String)
		                {
		                    this.DefaultHorizontalAxisValueLabelText = String;
		                }
		                else if (DefaultHorizontalAxisValueLabelText_defaultvalue != null)
		                {
		                    this.DefaultHorizontalAxisValueLabelText = __converter.ChangeType<string>(DefaultHorizontalAxisValueLabelText_defaultvalue);
		                }
		                else
		                {
		                    // A declared null default again gives null for this template.
		                    this.DefaultHorizontalAxisValueLabelText = default;
		                }
		            }
		            else
		            {
		                this.DefaultHorizontalAxisValueLabelText = "{s .Value}";
		            }
		        }
		    }
		    {
				// Locale name as a string. An empty-string fallback separates "nothing configured"
				// from a declared null default, which yields null.
				object LocaleName = __store.GetPropertyObject("LocaleName");
		        if (LocaleName != null)
		        {
		            if (LocaleName is string String)
		            {
		                this.LocaleName = String;
		            }
		            else
		            {
		                this.LocaleName = __converter.ChangeType<string>(LocaleName);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("LocaleName"))
		            {
		                var LocaleName_defaultvalue = defaults.GetDefaultValue("LocaleName");

		                if (LocaleName_defaultvalue is string String)
		                {
		                    this.LocaleName = String;
		                }
		                else if (LocaleName_defaultvalue != null)
		                {
		                    // A non-string default, if one is declared, is converted to a string
		                    // before being stored as the locale name.
		                    this.LocaleName = __converter.ChangeType<string>(LocaleName_defaultvalue);
		                }
		                else
		                {
		                    this.LocaleName = default;
		                }
		            }
		            else
		            {
		                // The empty-string fallback here is the same as for ChartInkData.
		                this.LocaleName = "";
		            }
		        }
		    }
		    {
				// Right-axis designator text, resolved store first, then declared default, then
				// the literal below.
				object RightAxisDesignator = __store.GetPropertyObject("RightAxisDesignator");
		        if (RightAxisDesignator != null)
		        {
		            if (RightAxisDesignator is string String)
		            {
		                this.RightAxisDesignator = String;
		            }
		            else
		            {
		                this.RightAxisDesignator = __converter.ChangeType<string>(RightAxisDesignator);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("RightAxisDesignator"))
		            {
		                var RightAxisDesignator_defaultvalue = defaults.GetDefaultValue("RightAxisDesignator");

		                if (RightAxisDesignator_defaultvalue is string String)
		                {
		                    this.RightAxisDesignator = String;
		                }
		                else if (RightAxisDesignator_defaultvalue != null)
		                {
		                    this.RightAxisDesignator = __converter.ChangeType<string>(RightAxisDesignator_defaultvalue);
		                }
		                else
		                {
		                    // A declared null default clears the designator to null instead of
		                    // applying ", rhs".
		                    this.RightAxisDesignator = default;
		                }
		            }
		            else
		            {
		                // The fallback ", rhs" includes its leading comma and space as part of the
		                // stored value.
		                this.RightAxisDesignator = ", rhs";
		            }
		        }
		    }
		    {
				// Left-axis designator, built the same way as the right one but read independently
				// under its own key.
				object LeftAxisDesignator = __store.GetPropertyObject("LeftAxisDesignator");
		        if (LeftAxisDesignator != null)
		        {
		            if (LeftAxisDesignator is string String)
		            {
		                this.LeftAxisDesignator = String;
		            }
		            else
		            {
		                this.LeftAxisDesignator = __converter.ChangeType<string>(LeftAxisDesignator);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("LeftAxisDesignator"))
		            {
		                var LeftAxisDesignator_defaultvalue = defaults.GetDefaultValue("LeftAxisDesignator");

		                if (LeftAxisDesignator_defaultvalue is string String)
		                {
		                    this.LeftAxisDesignator = String;
		                }
		                else if (LeftAxisDesignator_defaultvalue != null)
		                {
		                    this.LeftAxisDesignator = __converter.ChangeType<string>(LeftAxisDesignator_defaultvalue);
		                }
		                else
		                {
		                    this.LeftAxisDesignator = default;
		                }
		            }
		            else
		            {
		                // The fallback ", lhs" mirrors the right designator's fallback, including
		                // the leading comma and space.
		                this.LeftAxisDesignator = ", lhs";
		            }
		        }
		    }
		    {
				// The thousand-separator flag is a bool resolved through the usual chain. A
				// declared default of null leaves the prior value in place.
				object ThousandSeparator = __store.GetPropertyObject("ThousandSeparator");
		        if (ThousandSeparator != null)
		        {
		            if (ThousandSeparator is bool boolean)
		            {
		                this.ThousandSeparator = boolean;
		            }
		            else
		            {
		                this.ThousandSeparator = __converter.ChangeType<bool>(ThousandSeparator);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("ThousandSeparator"))
		            {
		                var ThousandSeparator_defaultvalue = defaults.GetDefaultValue("ThousandSeparator");

		                if (ThousandSeparator_defaultvalue is bool boolean)
		                {
		                    this.ThousandSeparator = boolean;
		                }
		                else if (ThousandSeparator_defaultvalue != null)
		                {
		                    this.ThousandSeparator = __converter.ChangeType<bool>(ThousandSeparator_defaultvalue);
		                }
		            }
		            else
		            {
		                // The fallback is false.
		                this.ThousandSeparator = false;
		            }
		        }
		    }
		    {
				// Pane margin as a double, independent of PaneHeight and PaneIndex even though all
				// three concern panes.
				object PaneMargin = __store.GetPropertyObject("PaneMargin");
		        if (PaneMargin != null)
		        {
		            if (PaneMargin is double double_)
		            {
		                this.PaneMargin = double_;
		            }
		            else
		            {
		                this.PaneMargin = __converter.ChangeType<double>(PaneMargin);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("PaneMargin"))
		            {
		                var PaneMargin_defaultvalue = defaults.GetDefaultValue("PaneMargin");

		                if (PaneMargin_defaultvalue is double doubleValue)
		                {
		                    this.PaneMargin = doubleValue;
		                }
		                else if (PaneMargin_defaultvalue != null)
		                {
		                    this.PaneMargin = __converter.ChangeType<double>(PaneMargin_defaultvalue);
		                }
		            }
		            else
		            {
		                // The int literal 4 becomes 4.0 on assignment. Compare the pane height
		                // fallback of 1.0 and the graph margin fallback of 0.1.
		                this.PaneMargin = 4;
		            }
		        }
		    }
		    {
				// Flag for including series automatically, read with the same bool pattern as the
				// other flags.
				object IncludeSeriesAutomatically = __store.GetPropertyObject("IncludeSeriesAutomatically");
		        if (IncludeSeriesAutomatically != null)
		        {
		            if (IncludeSeriesAutomatically is bool boolean)
		            {
		                this.IncludeSeriesAutomatically = boolean;
		            }
		            else
		            {
		                this.IncludeSeriesAutomatically = __converter.ChangeType<bool>(IncludeSeriesAutomatically);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("IncludeSeriesAutomatically"))
		            {
		                var IncludeSeriesAutomatically_defaultvalue = defaults.GetDefaultValue("IncludeSeriesAutomatically");

		                if (IncludeSeriesAutomatically_defaultvalue is bool boolean)
		                {
		                    this.IncludeSeriesAutomatically = boolean;
		                }
		                else if (IncludeSeriesAutomatically_defaultvalue != null)
		                {
		                    this.IncludeSeriesAutomatically = __converter.ChangeType<bool>(IncludeSeriesAutomatically_defaultvalue);
		                }
		            }
		            else
		            {
		                // This is one of the boolean flags whose fallback is true: an absent entry
		                // with no declared default turns it on.
		                this.IncludeSeriesAutomatically = true;
		            }
		        }
		    }
		    {
				// Legend text template string. Like the other templates, it is stored as text and
				// not evaluated here.
				object DefaultLegendText = __store.GetPropertyObject("DefaultLegendText");
		        if (DefaultLegendText != null)
		        {
		            if (DefaultLegendText is string String)
		            {
		                this.DefaultLegendText = String;
		            }
		            else
		            {
		                this.DefaultLegendText = __converter.ChangeType<string>(DefaultLegendText);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("DefaultLegendText"))
		            {
		                var DefaultLegendText_defaultvalue = defaults.GetDefaultValue("DefaultLegendText");

		                if (DefaultLegendText_defaultvalue is string String)
		                {
		                    this.DefaultLegendText = String;
		                }
		                else if (DefaultLegendText_defaultvalue != null)
		                {
		                    this.DefaultLegendText = __converter.ChangeType<string>(DefaultLegendText_defaultvalue);
		                }
		                else
		                {
		                    // A null declared default sets the legend template to null rather than
		                    // to the built-in text.
		                    this.DefaultLegendText = default;
		                }
		            }
		            else
		            {
		                // The fallback template is "{s .GraphText}".
		                this.DefaultLegendText = "{s .GraphText}";
		            }
		        }
		    }
		    {
				// Enable flag for axis value labels. It falls back to false when neither store nor
				// declared defaults have it.
				object DefaultAxisValueLabelsIsEnabled = __store.GetPropertyObject("DefaultAxisValueLabelsIsEnabled");
		        if (DefaultAxisValueLabelsIsEnabled != null)
		        {
		            if (DefaultAxisValueLabelsIsEnabled is bool boolean)
		            {
		                this.DefaultAxisValueLabelsIsEnabled = boolean;
		            }
		            else
		            {
		                this.DefaultAxisValueLabelsIsEnabled = __converter.ChangeType<bool>(DefaultAxisValueLabelsIsEnabled);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("DefaultAxisValueLabelsIsEnabled"))
		            {
		                var DefaultAxisValueLabelsIsEnabled_defaultvalue = defaults.GetDefaultValue("DefaultAxisValueLabelsIsEnabled");

		                if (DefaultAxisValueLabelsIsEnabled_defaultvalue is bool boolean)
		                {
		                    this.DefaultAxisValueLabelsIsEnabled = boolean;
		                }
		                else if (DefaultAxisValueLabelsIsEnabled_defaultvalue != null)
		                {
		                    this.DefaultAxisValueLabelsIsEnabled = __converter.ChangeType<bool>(DefaultAxisValueLabelsIsEnabled_defaultvalue);
		                }
		            }
		            else
		            {
		                this.DefaultAxisValueLabelsIsEnabled = false;
		            }
		        }
		    }
		    {
				// Horizontal counterpart of the previous flag, with its own key and default
				// lookup, so the horizontal labels can be enabled independently.
				object DefaultHorizontalAxisValueLabelsIsEnabled = __store.GetPropertyObject("DefaultHorizontalAxisValueLabelsIsEnabled");
		        if (DefaultHorizontalAxisValueLabelsIsEnabled != null)
		        {
		            if (DefaultHorizontalAxisValueLabelsIsEnabled is bool boolean)
		            {
		                this.DefaultHorizontalAxisValueLabelsIsEnabled = boolean;
		            }
		            else
		            {
		                this.DefaultHorizontalAxisValueLabelsIsEnabled = __converter.ChangeType<bool>(DefaultHorizontalAxisValueLabelsIsEnabled);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("DefaultHorizontalAxisValueLabelsIsEnabled"))
		            {
		                var DefaultHorizontalAxisValueLabelsIsEnabled_defaultvalue = defaults.GetDefaultValue("DefaultHorizontalAxisValueLabelsIsEnabled");

		                if (DefaultHorizontalAxisValueLabelsIsEnabled_defaultvalue is bool boolean)
		                {
		                    this.DefaultHorizontalAxisValueLabelsIsEnabled = boolean;
		                }
		                else if (DefaultHorizontalAxisValueLabelsIsEnabled_defaultvalue != null)
		                {
		                    this.DefaultHorizontalAxisValueLabelsIsEnabled = __converter.ChangeType<bool>(DefaultHorizontalAxisValueLabelsIsEnabled_defaultvalue);
		                }
		            }
		            else
		            {
		                this.DefaultHorizontalAxisValueLabelsIsEnabled = false;
		            }
		        }
		    }
		    {
				// Enable flag for axis annotation labels, the third of the label flags, also
				// falling back to false.
				object DefaultAxisAnnotationLabelsIsEnabled = __store.GetPropertyObject("DefaultAxisAnnotationLabelsIsEnabled");
		        if (DefaultAxisAnnotationLabelsIsEnabled != null)
		        {
		            if (DefaultAxisAnnotationLabelsIsEnabled is bool boolean)
		            {
		                this.DefaultAxisAnnotationLabelsIsEnabled = boolean;
		            }
		            else
		            {
		                this.DefaultAxisAnnotationLabelsIsEnabled = __converter.ChangeType<bool>(DefaultAxisAnnotationLabelsIsEnabled);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("DefaultAxisAnnotationLabelsIsEnabled"))
		            {
		                var DefaultAxisAnnotationLabelsIsEnabled_defaultvalue = defaults.GetDefaultValue("DefaultAxisAnnotationLabelsIsEnabled");

		                if (DefaultAxisAnnotationLabelsIsEnabled_defaultvalue is bool boolean)
		                {
		                    this.DefaultAxisAnnotationLabelsIsEnabled = boolean;
		                }
		                else if (DefaultAxisAnnotationLabelsIsEnabled_defaultvalue != null)
		                {
		                    this.DefaultAxisAnnotationLabelsIsEnabled = __converter.ChangeType<bool>(DefaultAxisAnnotationLabelsIsEnabled_defaultvalue);
		                }
		            }
		            else
		            {
		                this.DefaultAxisAnnotationLabelsIsEnabled = false;
		            }
		        }
		    }
		    {
				// Data language from the translations namespace, resolved through the usual chain.
				object DataLanguage = __store.GetPropertyObject("DataLanguage");
		        if (DataLanguage != null)
		        {
		            // A stored Language value is assigned directly. Any other stored form goes to
		            // ChangeType<Language>.
		            if (DataLanguage is Common.Translations.Language Language)
		            {
		                this.DataLanguage = Language;
		            }
		            else
		            {
		                this.DataLanguage = __converter.ChangeType<Common.Translations.Language>(DataLanguage);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("DataLanguage"))
		            {
		                var DataLanguage_defaultvalue = defaults.GetDefaultValue("DataLanguage");

		                if (DataLanguage_defaultvalue is Common.Translations.Language Language)
		                {
		                    this.DataLanguage = Language;
		                }
		                else if (DataLanguage_defaultvalue != null)
		                {
		                    this.DataLanguage = __converter.ChangeType<Common.Translations.Language>(DataLanguage_defaultvalue);
		                }
		            }
		            else
		            {
		                // The fallback is the default value of the Language type, obtained by
		                // casting default rather than through the converter's CreateType, which
		                // Unit and Size use below.
		                this.DataLanguage = (Common.Translations.Language)default;
		            }
		        }
		    }
		    {
				// Animation state is an AnimateWhenState value. The pattern variable reuses the
				// type's name, which C# permits because the local is named AnimateState.
				object AnimateState = __store.GetPropertyObject("AnimateState");
		        if (AnimateState != null)
		        {
		            if (AnimateState is AnimateWhenState AnimateWhenState)
		            {
		                this.AnimateState = AnimateWhenState;
		            }
		            else
		            {
		                this.AnimateState = __converter.ChangeType<AnimateWhenState>(AnimateState);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("AnimateState"))
		            {
		                var AnimateState_defaultvalue = defaults.GetDefaultValue("AnimateState");

		                if (AnimateState_defaultvalue is AnimateWhenState AnimateWhenState)
		                {
		                    this.AnimateState = AnimateWhenState;
		                }
		                else if (AnimateState_defaultvalue != null)
		                {
		                    // A default declared in another form, such as a member name string, is
		                    // converted to the enum through the converter.
		                    this.AnimateState = __converter.ChangeType<AnimateWhenState>(AnimateState_defaultvalue);
		                }
		            }
		            else
		            {
		                // The fallback is the AfterPrevious member of AnimateWhenState.
		                this.AnimateState = AnimateWhenState.AfterPrevious;
		            }
		        }
		    }
		    {
				// Animation delay as a double.
				object AnimationDelay = __store.GetPropertyObject("AnimationDelay");
		        if (AnimationDelay != null)
		        {
		            if (AnimationDelay is double double_)
		            {
		                this.AnimationDelay = double_;
		            }
		            else
		            {
		                this.AnimationDelay = __converter.ChangeType<double>(AnimationDelay);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("AnimationDelay"))
		            {
		                var AnimationDelay_defaultvalue = defaults.GetDefaultValue("AnimationDelay");

		                if (AnimationDelay_defaultvalue is double doubleValue)
		                {
		                    this.AnimationDelay = doubleValue;
		                }
		                else if (AnimationDelay_defaultvalue != null)
		                {
		                    this.AnimationDelay = __converter.ChangeType<double>(AnimationDelay_defaultvalue);
		                }
		            }
		            else
		            {
		                // Zero through (double)default, the same 0.0 that AnimationEndDelay
		                // reaches with a literal 0.
		                this.AnimationDelay = (double)default;
		            }
		        }
		    }
		    {
				// Animation duration as a double, separate from the two delay values.
				object AnimationDuration = __store.GetPropertyObject("AnimationDuration");
		        if (AnimationDuration != null)
		        {
		            if (AnimationDuration is double double_)
		            {
		                this.AnimationDuration = double_;
		            }
		            else
		            {
		                this.AnimationDuration = __converter.ChangeType<double>(AnimationDuration);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("AnimationDuration"))
		            {
		                var AnimationDuration_defaultvalue = defaults.GetDefaultValue("AnimationDuration");

		                if (AnimationDuration_defaultvalue is double doubleValue)
		                {
		                    this.AnimationDuration = doubleValue;
		                }
		                else if (AnimationDuration_defaultvalue != null)
		                {
		                    this.AnimationDuration = __converter.ChangeType<double>(AnimationDuration_defaultvalue);
		                }
		            }
		            else
		            {
		                // The fallback 3 is widened to 3.0.
		                this.AnimationDuration = 3;
		            }
		        }
		    }
		    {
				// Hover flag, read with the bool pattern.
				object ShowValuesOnHover = __store.GetPropertyObject("ShowValuesOnHover");
		        if (ShowValuesOnHover != null)
		        {
		            if (ShowValuesOnHover is bool boolean)
		            {
		                this.ShowValuesOnHover = boolean;
		            }
		            else
		            {
		                this.ShowValuesOnHover = __converter.ChangeType<bool>(ShowValuesOnHover);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("ShowValuesOnHover"))
		            {
		                var ShowValuesOnHover_defaultvalue = defaults.GetDefaultValue("ShowValuesOnHover");

		                if (ShowValuesOnHover_defaultvalue is bool boolean)
		                {
		                    this.ShowValuesOnHover = boolean;
		                }
		                else if (ShowValuesOnHover_defaultvalue != null)
		                {
		                    this.ShowValuesOnHover = __converter.ChangeType<bool>(ShowValuesOnHover_defaultvalue);
		                }
		            }
		            else
		            {
		                // The fallback is true, so hover values are on unless the store or a
		                // declared default says otherwise.
		                this.ShowValuesOnHover = true;
		            }
		        }
		    }
		    {
				// The end delay is the third animation timing value, read independently of the
				// start delay and the duration.
				object AnimationEndDelay = __store.GetPropertyObject("AnimationEndDelay");
		        if (AnimationEndDelay != null)
		        {
		            if (AnimationEndDelay is double double_)
		            {
		                this.AnimationEndDelay = double_;
		            }
		            else
		            {
		                this.AnimationEndDelay = __converter.ChangeType<double>(AnimationEndDelay);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("AnimationEndDelay"))
		            {
		                var AnimationEndDelay_defaultvalue = defaults.GetDefaultValue("AnimationEndDelay");

		                if (AnimationEndDelay_defaultvalue is double doubleValue)
		                {
		                    this.AnimationEndDelay = doubleValue;
		                }
		                else if (AnimationEndDelay_defaultvalue != null)
		                {
		                    this.AnimationEndDelay = __converter.ChangeType<double>(AnimationEndDelay_defaultvalue);
		                }
		            }
		            else
		            {
		                // The fallback is 0, widened to 0.0.
		                this.AnimationEndDelay = 0;
		            }
		        }
		    }
		    {
				// The four minimum indentations are resolved separately, one per side, and each
				// falls back to zero. A stored value for one side does not affect the others.
				object MinimumIndentationLeft = __store.GetPropertyObject("MinimumIndentationLeft");
		        if (MinimumIndentationLeft != null)
		        {
		            if (MinimumIndentationLeft is double double_)
		            {
		                this.MinimumIndentationLeft = double_;
		            }
		            else
		            {
		                this.MinimumIndentationLeft = __converter.ChangeType<double>(MinimumIndentationLeft);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("MinimumIndentationLeft"))
		            {
		                var MinimumIndentationLeft_defaultvalue = defaults.GetDefaultValue("MinimumIndentationLeft");

		                if (MinimumIndentationLeft_defaultvalue is double doubleValue)
		                {
		                    this.MinimumIndentationLeft = doubleValue;
		                }
		                else if (MinimumIndentationLeft_defaultvalue != null)
		                {
		                    this.MinimumIndentationLeft = __converter.ChangeType<double>(MinimumIndentationLeft_defaultvalue);
		                }
		            }
		            else
		            {
		                this.MinimumIndentationLeft = 0;
		            }
		        }
		    }
		    {
				// Right-side indentation, the same double handling under its own key.
				object MinimumIndentationRight = __store.GetPropertyObject("MinimumIndentationRight");
		        if (MinimumIndentationRight != null)
		        {
		            if (MinimumIndentationRight is double double_)
		            {
		                this.MinimumIndentationRight = double_;
		            }
		            else
		            {
		                this.MinimumIndentationRight = __converter.ChangeType<double>(MinimumIndentationRight);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("MinimumIndentationRight"))
		            {
		                var MinimumIndentationRight_defaultvalue = defaults.GetDefaultValue("MinimumIndentationRight");

		                if (MinimumIndentationRight_defaultvalue is double doubleValue)
		                {
		                    this.MinimumIndentationRight = doubleValue;
		                }
		                else if (MinimumIndentationRight_defaultvalue != null)
		                {
		                    this.MinimumIndentationRight = __converter.ChangeType<double>(MinimumIndentationRight_defaultvalue);
		                }
		            }
		            else
		            {
		                this.MinimumIndentationRight = 0;
		            }
		        }
		    }
		    {
				// Top indentation, the same double handling under its own key.
				object MinimumIndentationTop = __store.GetPropertyObject("MinimumIndentationTop");
		        if (MinimumIndentationTop != null)
		        {
		            if (MinimumIndentationTop is double double_)
		            {
		                this.MinimumIndentationTop = double_;
		            }
		            else
		            {
		                this.MinimumIndentationTop = __converter.ChangeType<double>(MinimumIndentationTop);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("MinimumIndentationTop"))
		            {
		                var MinimumIndentationTop_defaultvalue = defaults.GetDefaultValue("MinimumIndentationTop");

		                if (MinimumIndentationTop_defaultvalue is double doubleValue)
		                {
		                    this.MinimumIndentationTop = doubleValue;
		                }
		                else if (MinimumIndentationTop_defaultvalue != null)
		                {
		                    this.MinimumIndentationTop = __converter.ChangeType<double>(MinimumIndentationTop_defaultvalue);
		                }
		            }
		            else
		            {
		                this.MinimumIndentationTop = 0;
		            }
		        }
		    }
		    {
				// Bottom indentation, the last of the four sides.
				object MinimumIndentationBottom = __store.GetPropertyObject("MinimumIndentationBottom");
		        if (MinimumIndentationBottom != null)
		        {
		            if (MinimumIndentationBottom is double double_)
		            {
		                this.MinimumIndentationBottom = double_;
		            }
		            else
		            {
		                this.MinimumIndentationBottom = __converter.ChangeType<double>(MinimumIndentationBottom);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("MinimumIndentationBottom"))
		            {
		                var MinimumIndentationBottom_defaultvalue = defaults.GetDefaultValue("MinimumIndentationBottom");

		                if (MinimumIndentationBottom_defaultvalue is double doubleValue)
		                {
		                    this.MinimumIndentationBottom = doubleValue;
		                }
		                else if (MinimumIndentationBottom_defaultvalue != null)
		                {
		                    this.MinimumIndentationBottom = __converter.ChangeType<double>(MinimumIndentationBottom_defaultvalue);
		                }
		            }
		            else
		            {
		                // Bottom reaches zero through (double)default while the other three sides
		                // use the literal 0. Both give 0.0.
		                this.MinimumIndentationBottom = (double)default;
		            }
		        }
		    }
		    {
				// Chart size unit, an enum from the common enums namespace.
				object Unit = __store.GetPropertyObject("Unit");
		        if (Unit != null)
		        {
		            // The pattern variable is named Unit_1 because the block's local already uses
		            // the name Unit, and two variables in one scope cannot share a name.
		            if (Unit is Common.Enums.ChartSizeUnit Unit_1)
		            {
		                this.Unit = Unit_1;
		            }
		            else
		            {
		                this.Unit = __converter.ChangeType<Common.Enums.ChartSizeUnit>(Unit);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("Unit"))
		            {
		                var Unit_defaultvalue = defaults.GetDefaultValue("Unit");

		                if (Unit_defaultvalue is Common.Enums.ChartSizeUnit Unit_1)
		                {
		                    this.Unit = Unit_1;
		                }
		                else if (Unit_defaultvalue != null)
		                {
		                    this.Unit = __converter.ChangeType<Common.Enums.ChartSizeUnit>(Unit_defaultvalue);
		                }
		            }
		            else
		            {
		                // The fallback comes from the converter's CreateType for the enum type.
		                // The cast unboxes, so the returned object must be a boxed ChartSizeUnit
		                // for the assignment to succeed.
		                this.Unit = (Common.Enums.ChartSizeUnit)__converter.CreateType(typeof(Common.Enums.ChartSizeUnit));
		            }
		        }
		    }
		    {
				// The presentation size is a System.Windows.Size struct resolved through the usual
				// chain.
				object PresentationSizeInUnit = __store.GetPropertyObject("PresentationSizeInUnit");
		        if (PresentationSizeInUnit != null)
		        {
		            // Only a boxed Size is assigned directly. Anything else, such as a string, is
		            // converted.
		            if (PresentationSizeInUnit is Size Size)
		            {
		                this.PresentationSizeInUnit = Size;
		            }
		            else
		            {
		                this.PresentationSizeInUnit = __converter.ChangeType<Size>(PresentationSizeInUnit);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("PresentationSizeInUnit"))
		            {
		                var PresentationSizeInUnit_defaultvalue = defaults.GetDefaultValue("PresentationSizeInUnit");

		                if (PresentationSizeInUnit_defaultvalue is Size Size)
		                {
		                    this.PresentationSizeInUnit = Size;
		                }
		                else if (PresentationSizeInUnit_defaultvalue != null)
		                {
		                    this.PresentationSizeInUnit = __converter.ChangeType<Size>(PresentationSizeInUnit_defaultvalue);
		                }
		            }
		            else
		            {
		                // Like Unit, the fallback Size is obtained from CreateType and unboxed, so
		                // CreateType must return a boxed Size here.
		                this.PresentationSizeInUnit = (Size)__converter.CreateType(typeof(Size));
		            }
		        }
		    }
		    {
				// Fixed-size flag, read with the bool pattern.
				object IsFixedSize = __store.GetPropertyObject("IsFixedSize");
		        if (IsFixedSize != null)
		        {
		            if (IsFixedSize is bool boolean)
		            {
		                this.IsFixedSize = boolean;
		            }
		            else
		            {
		                this.IsFixedSize = __converter.ChangeType<bool>(IsFixedSize);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("IsFixedSize"))
		            {
		                var IsFixedSize_defaultvalue = defaults.GetDefaultValue("IsFixedSize");

		                if (IsFixedSize_defaultvalue is bool boolean)
		                {
		                    this.IsFixedSize = boolean;
		                }
		                else if (IsFixedSize_defaultvalue != null)
		                {
		                    this.IsFixedSize = __converter.ChangeType<bool>(IsFixedSize_defaultvalue);
		                }
		            }
		            else
		            {
		                // Even this bool fallback comes from CreateType(typeof(bool)) and an
		                // unboxing cast, unlike the other flags, which use literals.
		                this.IsFixedSize = (bool)__converter.CreateType(typeof(bool));
		            }
		        }
		    }
		    {
				// Label visibility flag.
				object ShowLabels = __store.GetPropertyObject("ShowLabels");
		        if (ShowLabels != null)
		        {
		            if (ShowLabels is bool boolean)
		            {
		                this.ShowLabels = boolean;
		            }
		            else
		            {
		                this.ShowLabels = __converter.ChangeType<bool>(ShowLabels);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("ShowLabels"))
		            {
		                var ShowLabels_defaultvalue = defaults.GetDefaultValue("ShowLabels");

		                if (ShowLabels_defaultvalue is bool boolean)
		                {
		                    this.ShowLabels = boolean;
		                }
		                else if (ShowLabels_defaultvalue != null)
		                {
		                    this.ShowLabels = __converter.ChangeType<bool>(ShowLabels_defaultvalue);
		                }
		            }
		            else
		            {
		                // The fallback is true, so labels are shown when nothing is stored or
		                // declared.
		                this.ShowLabels = true;
		            }
		        }
		    }
		    {
				// Legacy label flag, resolved independently of ShowLabels, so the two can hold
				// different values after loading.
				object IsLegacyShowLabels = __store.GetPropertyObject("IsLegacyShowLabels");
		        if (IsLegacyShowLabels != null)
		        {
		            if (IsLegacyShowLabels is bool boolean)
		            {
		                this.IsLegacyShowLabels = boolean;
		            }
		            else
		            {
		                this.IsLegacyShowLabels = __converter.ChangeType<bool>(IsLegacyShowLabels);
		            }
		        }
		        else
		        {
		            if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("IsLegacyShowLabels"))
		            {
		                var IsLegacyShowLabels_defaultvalue = defaults.GetDefaultValue("IsLegacyShowLabels");

		                if (IsLegacyShowLabels_defaultvalue is bool boolean)
		                {
		                    this.IsLegacyShowLabels = boolean;
		                }
		                else if (IsLegacyShowLabels_defaultvalue != null)
		                {
		                    this.IsLegacyShowLabels = __converter.ChangeType<bool>(IsLegacyShowLabels_defaultvalue);
		                }
		            }
		            else
		            {
		                // The fallback is false.
		                this.IsLegacyShowLabels = false;
		            }
		        }
		    }
		    {
				// Component blocks start here. The stored entry is cast with as, so a missing
				// entry, or an object that is not a string-keyed tree, becomes null instead of
				// throwing.
				ImmutableSearchTree<string, object> ActivatedVariableIds = __store.GetPropertyObject("ActivatedVariableIds") as ImmutableSearchTree<string, object>;
		        // Only an existing collection is loaded. There is no factory branch, so a null
		        // property stays null and any stored entries for it are skipped.
		        OrderedObservableNestedItems<Variables.ActivatableVariable> value = this.ActivatedVariableIds;
		        if (value != null)
		        {
		            // A missing tree is replaced by the empty tree, so the existing collection is
		            // still handed to LoadRecord, just with no stored entries.
		            var value_channel = new AnalysisChannelProperties("ActivatedVariableIds", ActivatedVariableIds ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		    }
		    {
				// Unlike the other components, Background is never reused. A new value is built
				// from the stored tree, a declared default or the name "White", and the legacy
				// colour is then applied to it.
				ImmutableSearchTree<string, object> Background = __store.GetPropertyObject("Background") as ImmutableSearchTree<string, object>;
				Analyses.GradientColor value = null;
				// No stored tree for the gradient. The value comes from a declared default if one
				// exists, otherwise from converting "White".
				if (Background == null) 
				{
					//  Create a default member if defaults are specified.
					if (this is ZallaRen.AnalyticsProperties.IPropertyDefault defaults && defaults.HasDefaultValue("Background"))
					{
						var value_default = defaults.GetDefaultValue("Background");
				
						if (value_default is Analyses.GradientColor gradientColor)
						{
						    value = gradientColor;
						}
						else if (value_default != null)
						{
						    // A non-GradientColor default is converted. A null default leaves
						    // value null, which skips the legacy step and leaves Background
						    // unassigned at the end.
						    value = __converter.ChangeType<Analyses.GradientColor>(value_default);
						}
					}
					else
					{
						// "White" is converted straight into a GradientColor here, separately from
						// the Color conversion used for the legacy colour below.
						value = __converter.ChangeType<Analyses.GradientColor>("White");
					}		
				}
				else
				{
					//  Create the component instance.
					var value_channel = new AnalysisChannelProperties("Background", Background);
					// The factory receives the type, the property name and the channel. If it
					// returns null, both the loading and the legacy adjustment are skipped.
					value = (Analyses.GradientColor)__factory.Create(typeof(Analyses.GradientColor), "Background", value_channel);
					if (value != null) 
					{
						//  Initialize the instance.
						value_channel.LoadRecord<Analyses.GradientColor>(value, __converter, __factory);		
					}
				} 
				// The legacy colour is applied to any gradient obtained, whether it came from the
				// store, a default or "White".
				if (value != null) 
				{
				    // The raw store entry is read again rather than this.BackgroundColor, so the
				    // legacy step does not depend on the value resolved in the earlier
				    // BackgroundColor block.
				    object legacyStyleValue = __store.GetPropertyObject("BackgroundColor");
				    if (legacyStyleValue == null)
				    {
				        // The lookup order mirrors the scalar block: store, then declared default,
				        // then the name "White".
				        if (this is ZallaRen.AnalyticsProperties.IPropertyDefault propertyDefaults && propertyDefaults.HasDefaultValue("BackgroundColor"))
				        {
				            legacyStyleValue = propertyDefaults.GetDefaultValue("BackgroundColor");
				        }
				        else
				        {
				            legacyStyleValue = "White";
				        }
				    }
				    // A declared BackgroundColor default of null leaves legacyStyleValue null and
				    // skips ApplyLegacy, so the gradient is kept as built.
				    if (legacyStyleValue != null)
				    {
				        if (legacyStyleValue is System.Windows.Media.Color color)
				        {
				            // ApplyLegacy returns the gradient to use, and its result replaces
				            // value.
				            value = Analyses.GradientColor.ApplyLegacy(color, value);
				        }
				        else
				        {
				            // Example: with no stored entry and no declared default, "White" is
				            // converted to a Color and passed, together with the gradient, into
				            // ApplyLegacy.
				            value = Analyses.GradientColor.ApplyLegacy(__converter.ChangeType<System.Windows.Media.Color>(legacyStyleValue), value);
				        }
				    }
				}
		       	// A null result leaves the existing Background in place rather than clearing it.
		       	if (value != null)
		       	{
		       	    this.Background = value;
		       	}
		    }
		    {
				// The reuse-or-create pattern starts here and is shared by most remaining
				// sub-objects. The stored sub-record is used if it is a tree, an existing instance
				// is reloaded in place, and otherwise the factory creates one.
				ImmutableSearchTree<string, object> HorizontalScale = __store.GetPropertyObject("HorizontalScale") as ImmutableSearchTree<string, object>;
		        // An existing instance keeps its identity: it is reloaded rather than replaced, so
		        // anything already holding this object sees the reloaded values.
		        TimeAxisProperties value = this.HorizontalScale;
		        if (value != null)
		        {
		            // An absent or non-tree entry becomes the empty tree, so the reused instance
		            // is still loaded, with no stored values.
		            var value_channel = new AnalysisChannelProperties("HorizontalScale", HorizontalScale ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("HorizontalScale", HorizontalScale ?? ImmutableSearchTree<string, object>.Empty);
		            // The explicit cast requires the factory to return a TimeAxisProperties or
		            // null. A null result leaves the property unset.
		            value = (TimeAxisProperties)__factory.Create(typeof(TimeAxisProperties), "HorizontalScale", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                // The property is assigned only after LoadRecord has run, so a newly
		                // created scale is already loaded when it becomes visible through
		                // HorizontalScale.
		                this.HorizontalScale = value;
		            }
		        }
		    }
		    {
				// The horizontal value scale uses ValueAxisProperties, the same type as the main
				// and alternate scales, but under its own store key.
				ImmutableSearchTree<string, object> HorizontalValueScale = __store.GetPropertyObject("HorizontalValueScale") as ImmutableSearchTree<string, object>;
		        ValueAxisProperties value = this.HorizontalValueScale;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("HorizontalValueScale", HorizontalValueScale ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("HorizontalValueScale", HorizontalValueScale ?? ImmutableSearchTree<string, object>.Empty);
		            // The three value-axis properties pass the same type to the factory and differ
		            // only in the name argument and their channel.
		            value = (ValueAxisProperties)__factory.Create(typeof(ValueAxisProperties), "HorizontalValueScale", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                this.HorizontalValueScale = value;
		            }
		        }
		    }
		    {
				// The main value scale follows the same reuse-or-create steps under the key
				// MainScale.
				ImmutableSearchTree<string, object> MainScale = __store.GetPropertyObject("MainScale") as ImmutableSearchTree<string, object>;
		        ValueAxisProperties value = this.MainScale;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("MainScale", MainScale ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("MainScale", MainScale ?? ImmutableSearchTree<string, object>.Empty);
		            value = (ValueAxisProperties)__factory.Create(typeof(ValueAxisProperties), "MainScale", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                // The property is assigned only when the factory produced an instance.
		                // Otherwise MainScale stays null.
		                this.MainScale = value;
		            }
		        }
		    }
		    {
				// The alternate value scale is loaded the same way under its own key,
				// independently of the main scale.
				ImmutableSearchTree<string, object> AlternateScale = __store.GetPropertyObject("AlternateScale") as ImmutableSearchTree<string, object>;
		        ValueAxisProperties value = this.AlternateScale;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("AlternateScale", AlternateScale ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("AlternateScale", AlternateScale ?? ImmutableSearchTree<string, object>.Empty);
		            value = (ValueAxisProperties)__factory.Create(typeof(ValueAxisProperties), "AlternateScale", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                this.AlternateScale = value;
		            }
		        }
		    }
		    {
				ImmutableSearchTree<string, object> MainTitle = __store.GetPropertyObject("MainTitle") as ImmutableSearchTree<string, object>;
		        MainTitleProperties value = this.MainTitle;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("MainTitle", MainTitle ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("MainTitle", MainTitle ?? ImmutableSearchTree<string, object>.Empty);
		            value = (MainTitleProperties)__factory.Create(typeof(MainTitleProperties), "MainTitle", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                // The new title is assigned only after it has been loaded from its
		                // channel.
		                this.MainTitle = value;
		            }
		        }
		    }
		    {
				// Subtitle uses its own SubtitleProperties type and key.
				ImmutableSearchTree<string, object> Subtitle = __store.GetPropertyObject("Subtitle") as ImmutableSearchTree<string, object>;
		        SubtitleProperties value = this.Subtitle;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("Subtitle", Subtitle ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("Subtitle", Subtitle ?? ImmutableSearchTree<string, object>.Empty);
		            value = (SubtitleProperties)__factory.Create(typeof(SubtitleProperties), "Subtitle", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                this.Subtitle = value;
		            }
		        }
		    }
		    {
				// The legend block has the same reuse-or-create form. The legend's text template
				// was resolved earlier as the scalar DefaultLegendText.
				ImmutableSearchTree<string, object> Legend = __store.GetPropertyObject("Legend") as ImmutableSearchTree<string, object>;
		        LegendProperties value = this.Legend;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("Legend", Legend ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("Legend", Legend ?? ImmutableSearchTree<string, object>.Empty);
		            value = (LegendProperties)__factory.Create(typeof(LegendProperties), "Legend", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                this.Legend = value;
		            }
		        }
		    }
		    {
				// The graph area sub-object is loaded under the key GraphArea.
				ImmutableSearchTree<string, object> GraphArea = __store.GetPropertyObject("GraphArea") as ImmutableSearchTree<string, object>;
		        GraphAreaProperties value = this.GraphArea;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("GraphArea", GraphArea ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("GraphArea", GraphArea ?? ImmutableSearchTree<string, object>.Empty);
		            value = (GraphAreaProperties)__factory.Create(typeof(GraphAreaProperties), "GraphArea", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                this.GraphArea = value;
		            }
		        }
		    }
		    {
				ImmutableSearchTree<string, object> Copyright = __store.GetPropertyObject("Copyright") as ImmutableSearchTree<string, object>;
		        CopyrightProperties value = this.Copyright;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("Copyright", Copyright ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("Copyright", Copyright ?? ImmutableSearchTree<string, object>.Empty);
		            value = (CopyrightProperties)__factory.Create(typeof(CopyrightProperties), "Copyright", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                this.Copyright = value;
		            }
		        }
		    }
		    {
				// The tooltip style sub-object is loaded under the key ToolTipStyle.
				ImmutableSearchTree<string, object> ToolTipStyle = __store.GetPropertyObject("ToolTipStyle") as ImmutableSearchTree<string, object>;
		        ToolTipStyleProperties value = this.ToolTipStyle;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("ToolTipStyle", ToolTipStyle ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("ToolTipStyle", ToolTipStyle ?? ImmutableSearchTree<string, object>.Empty);
		            value = (ToolTipStyleProperties)__factory.Create(typeof(ToolTipStyleProperties), "ToolTipStyle", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                this.ToolTipStyle = value;
		            }
		        }
		    }
		    {
				// The four ornament templates share the TemplateOrnamentProperties type and differ
				// only in their store key, which is also the name given to the factory.
				ImmutableSearchTree<string, object> TemplateTextBoxOrnamentProperties = __store.GetPropertyObject("TemplateTextBoxOrnamentProperties") as ImmutableSearchTree<string, object>;
		        TemplateOrnamentProperties value = this.TemplateTextBoxOrnamentProperties;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateTextBoxOrnamentProperties", TemplateTextBoxOrnamentProperties ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateTextBoxOrnamentProperties", TemplateTextBoxOrnamentProperties ?? ImmutableSearchTree<string, object>.Empty);
		            value = (TemplateOrnamentProperties)__factory.Create(typeof(TemplateOrnamentProperties), "TemplateTextBoxOrnamentProperties", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                this.TemplateTextBoxOrnamentProperties = value;
		            }
		        }
		    }
		    {
				// Line ornament template, a separate instance from the text-box template even
				// though the type is the same.
				ImmutableSearchTree<string, object> TemplateLineOrnamentProperties = __store.GetPropertyObject("TemplateLineOrnamentProperties") as ImmutableSearchTree<string, object>;
		        TemplateOrnamentProperties value = this.TemplateLineOrnamentProperties;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateLineOrnamentProperties", TemplateLineOrnamentProperties ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateLineOrnamentProperties", TemplateLineOrnamentProperties ?? ImmutableSearchTree<string, object>.Empty);
		            value = (TemplateOrnamentProperties)__factory.Create(typeof(TemplateOrnamentProperties), "TemplateLineOrnamentProperties", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                this.TemplateLineOrnamentProperties = value;
		            }
		        }
		    }
		    {
				// Arrow ornament template.
				ImmutableSearchTree<string, object> TemplateArrowOrnamentProperties = __store.GetPropertyObject("TemplateArrowOrnamentProperties") as ImmutableSearchTree<string, object>;
		        TemplateOrnamentProperties value = this.TemplateArrowOrnamentProperties;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateArrowOrnamentProperties", TemplateArrowOrnamentProperties ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateArrowOrnamentProperties", TemplateArrowOrnamentProperties ?? ImmutableSearchTree<string, object>.Empty);
		            value = (TemplateOrnamentProperties)__factory.Create(typeof(TemplateOrnamentProperties), "TemplateArrowOrnamentProperties", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                this.TemplateArrowOrnamentProperties = value;
		            }
		        }
		    }
		    {
				// Circle ornament template, the last of the four.
				ImmutableSearchTree<string, object> TemplateCircleOrnamentProperties = __store.GetPropertyObject("TemplateCircleOrnamentProperties") as ImmutableSearchTree<string, object>;
		        TemplateOrnamentProperties value = this.TemplateCircleOrnamentProperties;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateCircleOrnamentProperties", TemplateCircleOrnamentProperties ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateCircleOrnamentProperties", TemplateCircleOrnamentProperties ?? ImmutableSearchTree<string, object>.Empty);
		            value = (TemplateOrnamentProperties)__factory.Create(typeof(TemplateOrnamentProperties), "TemplateCircleOrnamentProperties", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                this.TemplateCircleOrnamentProperties = value;
		            }
		        }
		    }
		    {
				// Axis annotation template for lines, created with
				// TemplateAxisAnnotationProperties.
				ImmutableSearchTree<string, object> TemplateLineAxisAnnotationProperties = __store.GetPropertyObject("TemplateLineAxisAnnotationProperties") as ImmutableSearchTree<string, object>;
		        TemplateAxisAnnotationProperties value = this.TemplateLineAxisAnnotationProperties;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateLineAxisAnnotationProperties", TemplateLineAxisAnnotationProperties ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateLineAxisAnnotationProperties", TemplateLineAxisAnnotationProperties ?? ImmutableSearchTree<string, object>.Empty);
		            value = (TemplateAxisAnnotationProperties)__factory.Create(typeof(TemplateAxisAnnotationProperties), "TemplateLineAxisAnnotationProperties", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                this.TemplateLineAxisAnnotationProperties = value;
		            }
		        }
		    }
		    {
				// The _1 suffix keeps the local's name distinct from the type
				// TemplateAxisAnnotationValueLabelProperties, which the next line uses as a type.
				ImmutableSearchTree<string, object> TemplateAxisAnnotationValueLabelProperties_1 = __store.GetPropertyObject("TemplateAxisAnnotationValueLabelProperties") as ImmutableSearchTree<string, object>;
		        TemplateAxisAnnotationValueLabelProperties value = this.TemplateAxisAnnotationValueLabelProperties;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateAxisAnnotationValueLabelProperties", TemplateAxisAnnotationValueLabelProperties_1 ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateAxisAnnotationValueLabelProperties", TemplateAxisAnnotationValueLabelProperties_1 ?? ImmutableSearchTree<string, object>.Empty);
		            value = (TemplateAxisAnnotationValueLabelProperties)__factory.Create(typeof(TemplateAxisAnnotationValueLabelProperties), "TemplateAxisAnnotationValueLabelProperties", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                this.TemplateAxisAnnotationValueLabelProperties = value;
		            }
		        }
		    }
		    {
				// The same _1 suffix is used here, because the property and its type share the
				// name TemplateObservationLabelProperties.
				ImmutableSearchTree<string, object> TemplateObservationLabelProperties_1 = __store.GetPropertyObject("TemplateObservationLabelProperties") as ImmutableSearchTree<string, object>;
		        TemplateObservationLabelProperties value = this.TemplateObservationLabelProperties;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateObservationLabelProperties", TemplateObservationLabelProperties_1 ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateObservationLabelProperties", TemplateObservationLabelProperties_1 ?? ImmutableSearchTree<string, object>.Empty);
		            value = (TemplateObservationLabelProperties)__factory.Create(typeof(TemplateObservationLabelProperties), "TemplateObservationLabelProperties", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                this.TemplateObservationLabelProperties = value;
		            }
		        }
		    }
		    {
				// The range paint template also takes an _1 local for the same reason.
				ImmutableSearchTree<string, object> TemplateRangePaintProperties_1 = __store.GetPropertyObject("TemplateRangePaintProperties") as ImmutableSearchTree<string, object>;
		        TemplateRangePaintProperties value = this.TemplateRangePaintProperties;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateRangePaintProperties", TemplateRangePaintProperties_1 ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateRangePaintProperties", TemplateRangePaintProperties_1 ?? ImmutableSearchTree<string, object>.Empty);
		            value = (TemplateRangePaintProperties)__factory.Create(typeof(TemplateRangePaintProperties), "TemplateRangePaintProperties", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                this.TemplateRangePaintProperties = value;
		            }
		        }
		    }
		    {
				// Eight graph templates, numbered 1 to 8, are loaded in order, each from its own
				// key. A missing key gives an empty tree, not a copy of another template.
				ImmutableSearchTree<string, object> TemplateGraphProperties1 = __store.GetPropertyObject("TemplateGraphProperties1") as ImmutableSearchTree<string, object>;
		        TemplateGraphProperties value = this.TemplateGraphProperties1;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateGraphProperties1", TemplateGraphProperties1 ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateGraphProperties1", TemplateGraphProperties1 ?? ImmutableSearchTree<string, object>.Empty);
		            value = (TemplateGraphProperties)__factory.Create(typeof(TemplateGraphProperties), "TemplateGraphProperties1", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                this.TemplateGraphProperties1 = value;
		            }
		        }
		    }
		    {
				// Template 2, the same pattern with key TemplateGraphProperties2.
				ImmutableSearchTree<string, object> TemplateGraphProperties2 = __store.GetPropertyObject("TemplateGraphProperties2") as ImmutableSearchTree<string, object>;
		        TemplateGraphProperties value = this.TemplateGraphProperties2;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateGraphProperties2", TemplateGraphProperties2 ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateGraphProperties2", TemplateGraphProperties2 ?? ImmutableSearchTree<string, object>.Empty);
		            value = (TemplateGraphProperties)__factory.Create(typeof(TemplateGraphProperties), "TemplateGraphProperties2", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                this.TemplateGraphProperties2 = value;
		            }
		        }
		    }
		    {
				// Template 3.
				ImmutableSearchTree<string, object> TemplateGraphProperties3 = __store.GetPropertyObject("TemplateGraphProperties3") as ImmutableSearchTree<string, object>;
		        TemplateGraphProperties value = this.TemplateGraphProperties3;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateGraphProperties3", TemplateGraphProperties3 ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateGraphProperties3", TemplateGraphProperties3 ?? ImmutableSearchTree<string, object>.Empty);
		            value = (TemplateGraphProperties)__factory.Create(typeof(TemplateGraphProperties), "TemplateGraphProperties3", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                this.TemplateGraphProperties3 = value;
		            }
		        }
		    }
		    {
				// Template 4.
				ImmutableSearchTree<string, object> TemplateGraphProperties4 = __store.GetPropertyObject("TemplateGraphProperties4") as ImmutableSearchTree<string, object>;
		        TemplateGraphProperties value = this.TemplateGraphProperties4;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateGraphProperties4", TemplateGraphProperties4 ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateGraphProperties4", TemplateGraphProperties4 ?? ImmutableSearchTree<string, object>.Empty);
		            value = (TemplateGraphProperties)__factory.Create(typeof(TemplateGraphProperties), "TemplateGraphProperties4", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                this.TemplateGraphProperties4 = value;
		            }
		        }
		    }
		    {
				// Template 5.
				ImmutableSearchTree<string, object> TemplateGraphProperties5 = __store.GetPropertyObject("TemplateGraphProperties5") as ImmutableSearchTree<string, object>;
		        TemplateGraphProperties value = this.TemplateGraphProperties5;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateGraphProperties5", TemplateGraphProperties5 ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateGraphProperties5", TemplateGraphProperties5 ?? ImmutableSearchTree<string, object>.Empty);
		            value = (TemplateGraphProperties)__factory.Create(typeof(TemplateGraphProperties), "TemplateGraphProperties5", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                this.TemplateGraphProperties5 = value;
		            }
		        }
		    }
		    {
				// Template 6.
				ImmutableSearchTree<string, object> TemplateGraphProperties6 = __store.GetPropertyObject("TemplateGraphProperties6") as ImmutableSearchTree<string, object>;
		        TemplateGraphProperties value = this.TemplateGraphProperties6;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateGraphProperties6", TemplateGraphProperties6 ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateGraphProperties6", TemplateGraphProperties6 ?? ImmutableSearchTree<string, object>.Empty);
		            value = (TemplateGraphProperties)__factory.Create(typeof(TemplateGraphProperties), "TemplateGraphProperties6", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                this.TemplateGraphProperties6 = value;
		            }
		        }
		    }
		    {
				// Template 7.
				ImmutableSearchTree<string, object> TemplateGraphProperties7 = __store.GetPropertyObject("TemplateGraphProperties7") as ImmutableSearchTree<string, object>;
		        TemplateGraphProperties value = this.TemplateGraphProperties7;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateGraphProperties7", TemplateGraphProperties7 ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateGraphProperties7", TemplateGraphProperties7 ?? ImmutableSearchTree<string, object>.Empty);
		            value = (TemplateGraphProperties)__factory.Create(typeof(TemplateGraphProperties), "TemplateGraphProperties7", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                this.TemplateGraphProperties7 = value;
		            }
		        }
		    }
		    {
				// Template 8, the last graph template.
				ImmutableSearchTree<string, object> TemplateGraphProperties8 = __store.GetPropertyObject("TemplateGraphProperties8") as ImmutableSearchTree<string, object>;
		        TemplateGraphProperties value = this.TemplateGraphProperties8;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateGraphProperties8", TemplateGraphProperties8 ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("TemplateGraphProperties8", TemplateGraphProperties8 ?? ImmutableSearchTree<string, object>.Empty);
		            value = (TemplateGraphProperties)__factory.Create(typeof(TemplateGraphProperties), "TemplateGraphProperties8", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                this.TemplateGraphProperties8 = value;
		            }
		        }
		    }
		    {
				// The ornament collection is loaded only into an existing instance. With no else
				// branch, a null property stays null and any stored record for it is ignored.
				ImmutableSearchTree<string, object> OrnamentCollection = __store.GetPropertyObject("OrnamentCollection") as ImmutableSearchTree<string, object>;
		        OrnamentCollectionProperties value = this.OrnamentCollection;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("OrnamentCollection", OrnamentCollection ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		    }
		    {
				// Axis annotations follow the same load-only-if-present rule as ornaments and are
				// never created here.
				ImmutableSearchTree<string, object> AxisAnnotationCollection = __store.GetPropertyObject("AxisAnnotationCollection") as ImmutableSearchTree<string, object>;
		        AxisAnnotationCollectionProperties value = this.AxisAnnotationCollection;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("AxisAnnotationCollection", AxisAnnotationCollection ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		    }
		    {
				// Unlike the ornament and annotation collections, range paints get a
				// factory-created collection when none exists.
				ImmutableSearchTree<string, object> RangePaint = __store.GetPropertyObject("RangePaint") as ImmutableSearchTree<string, object>;
		        RangePaintCollectionProperties value = this.RangePaint;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("RangePaint", RangePaint ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("RangePaint", RangePaint ?? ImmutableSearchTree<string, object>.Empty);
		            value = (RangePaintCollectionProperties)__factory.Create(typeof(RangePaintCollectionProperties), "RangePaint", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                this.RangePaint = value;
		            }
		        }
		    }
		    {
				// Panes also get a factory-created collection when missing, loaded under the key
				// Panes.
				ImmutableSearchTree<string, object> Panes = __store.GetPropertyObject("Panes") as ImmutableSearchTree<string, object>;
		        PaneCollectionProperties value = this.Panes;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("Panes", Panes ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("Panes", Panes ?? ImmutableSearchTree<string, object>.Empty);
		            value = (PaneCollectionProperties)__factory.Create(typeof(PaneCollectionProperties), "Panes", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                this.Panes = value;
		            }
		        }
		    }
		    {
				// Frequency names are loaded into a LocalizedFrequencyNameProperties instance
				// under the key FrequencyNameProperties.
				ImmutableSearchTree<string, object> FrequencyNameProperties = __store.GetPropertyObject("FrequencyNameProperties") as ImmutableSearchTree<string, object>;
		        LocalizedFrequencyNameProperties value = this.FrequencyNameProperties;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("FrequencyNameProperties", FrequencyNameProperties ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("FrequencyNameProperties", FrequencyNameProperties ?? ImmutableSearchTree<string, object>.Empty);
		            value = (LocalizedFrequencyNameProperties)__factory.Create(typeof(LocalizedFrequencyNameProperties), "FrequencyNameProperties", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                this.FrequencyNameProperties = value;
		            }
		        }
		    }
		    {
				// Magnitude names use an _1 local because the property and its type are both named
				// MagnitudeNameProperties.
				ImmutableSearchTree<string, object> MagnitudeNameProperties_1 = __store.GetPropertyObject("MagnitudeNameProperties") as ImmutableSearchTree<string, object>;
		        MagnitudeNameProperties value = this.MagnitudeNameProperties;
		        if (value != null)
		        {
		            var value_channel = new AnalysisChannelProperties("MagnitudeNameProperties", MagnitudeNameProperties_1 ?? ImmutableSearchTree<string, object>.Empty);
		            value_channel.LoadRecord(
		                value,
		                __converter,
		                __factory
		            );
		        }
		        else
		        {
		            var value_channel = new AnalysisChannelProperties("MagnitudeNameProperties", MagnitudeNameProperties_1 ?? ImmutableSearchTree<string, object>.Empty);
		            value = (MagnitudeNameProperties)__factory.Create(typeof(MagnitudeNameProperties), "MagnitudeNameProperties", value_channel);
		            if (value != null) 
		            {
		                //  Initialize the instance.
		                value_channel.LoadRecord(value, __converter, __factory);
		                this.MagnitudeNameProperties = value;
		            }
		        }
		    }
		    {
		    	// Graph groups are merged with the store's channel list rather than replaced.
		    	// Example: current items a and b with stored channels b and c means b is reloaded,
		    	// c is created and added, and a is removed unless ShouldDelete rejects it.
		    	System.Collections.ObjectModel.ObservableCollection<TimeChartGraphGroupProperties> toCollection = Channels;
		    	// If Channels is null, the whole merge is skipped and the stored channels are
		    	// ignored.
		    	if (toCollection != null) 
		    	{
		    		// This dictionary indexes the current items by channel id. Items whose id is
		    		// null are not indexed, so this merge never matches or removes them.
		    		Dictionary<string, TimeChartGraphGroupProperties> toDictionary = new Dictionary<string, TimeChartGraphGroupProperties>();
		    		foreach (TimeChartGraphGroupProperties item in toCollection)
		    		{
		    			if (item.AnalysisChannelId != null)
		    			{
		    				// Indexer assignment, not Add, so two items with the same id do not
		    				// throw. The later item wins, and the earlier one is neither matched
		    				// nor removed.
		    				toDictionary[item.AnalysisChannelId] = item;
		    			}
		    		}
		    		// Stored channels are processed in store order. Matched items keep their
		    		// position in the collection, and new items are appended in the order their
		    		// channels appear.
		    		foreach (AnalysisChannelProperties channel in __store.Channels)
		    		{
						// Dictionary lookups reject a null key, so each stored channel needs a
						// non-null Id.
						string id = channel.Id;
		    			TimeChartGraphGroupProperties item;
		    			if (toDictionary.TryGetValue(id, out item))
		    			{
			                // A match reloads the existing item in place from its channel, keeping
			                // the same instance in the collection.
			                channel.LoadRecord(item, __converter, __factory);
		    				// Removing the id marks the item as claimed. A second stored channel
		    				// with the same id finds no match and creates another item.
		    				toDictionary.Remove(id);
		    			}
		    			else
		    			{
		    				// Unknown id: the factory builds an item for this id and channel. A
		    				// null result means the channel is skipped without being added.
		    				item = (TimeChartGraphGroupProperties)__factory.Create(typeof(TimeChartGraphGroupProperties), id, channel);
		    				if (item != null) 
		    				{
		                        channel.LoadRecord(item, __converter, __factory);
		    					// The id is set after loading, so the item ends with the channel's
		    					// id even if loading wrote a different one.
		    					item.AnalysisChannelId = id;
		    					// A null ShouldAdd adds every new item. Otherwise the delegate can
		    					// refuse, in which case the item is created and loaded but never
		    					// joins the collection.
		    					if (__factory.ShouldAdd == null || __factory.ShouldAdd(id, item)) 
		    					{
		    						toCollection.Add(item);
		    					}
		    				}
		    			}
		    		}
		    		// Whatever remains in the dictionary is a current item that no stored channel
		    		// claimed.
		    		foreach (TimeChartGraphGroupProperties item in toDictionary.Values)
		    		{
		    			// A null ShouldDelete removes every leftover. Otherwise only the items it
		    			// approves are removed, and the rest stay in the collection unchanged.
		    			if (__factory.ShouldDelete == null || __factory.ShouldDelete(item)) 
		    			{
		    				toCollection.Remove(item);
		    			}
		    		}
		    	}
		    }
			{
				// The companion *Source strings are read without the declared-default step: a
				// stored value is used or converted, and an absent one resets the string.
				object LineGraphGroupReversedZOrderSource = __store.GetPropertyObject("LineGraphGroupReversedZOrderSource");
			    if (LineGraphGroupReversedZOrderSource != null)
			    {
			        // Same exact-type test as the scalars, here against string. A stored
			        // non-string, such as a number, is converted to text by the converter.
			        if (LineGraphGroupReversedZOrderSource is string String)
			        {
			            this.LineGraphGroupReversedZOrderSource = String;
			        }
			        else
			        {
			            this.LineGraphGroupReversedZOrderSource = __converter.ChangeType<string>(LineGraphGroupReversedZOrderSource);
			        }
			    }
			    else
			    {
			        // default here is null for string, so a missing source clears any value the
			        // property held before this load.
			        this.LineGraphGroupReversedZOrderSource = default;
			    }
			}
			{
				// Sources follow the same order as the scalar properties above, each under the
				// property name with Source appended.
				object GraphGroupsReversedZOrderSource = __store.GetPropertyObject("GraphGroupsReversedZOrderSource");
			    if (GraphGroupsReversedZOrderSource != null)
			    {
			        if (GraphGroupsReversedZOrderSource is string String)
			        {
			            this.GraphGroupsReversedZOrderSource = String;
			        }
			        else
			        {
			            this.GraphGroupsReversedZOrderSource = __converter.ChangeType<string>(GraphGroupsReversedZOrderSource);
			        }
			    }
			    else
			    {
			        this.GraphGroupsReversedZOrderSource = default;
			    }
			}
			{
				// The source is kept as text even though the property it accompanies is an int.
				// Reading it does not touch PaneIndex itself.
				object PaneIndexSource = __store.GetPropertyObject("PaneIndexSource");
			    if (PaneIndexSource != null)
			    {
			        if (PaneIndexSource is string String)
			        {
			            this.PaneIndexSource = String;
			        }
			        else
			        {
			            this.PaneIndexSource = __converter.ChangeType<string>(PaneIndexSource);
			        }
			    }
			    else
			    {
			        this.PaneIndexSource = default;
			    }
			}
			{
				// The pane height source is read only as a string. The double resolved earlier is
				// unaffected.
				object PaneHeightSource = __store.GetPropertyObject("PaneHeightSource");
			    if (PaneHeightSource != null)
			    {
			        if (PaneHeightSource is string String)
			        {
			            this.PaneHeightSource = String;
			        }
			        else
			        {
			            this.PaneHeightSource = __converter.ChangeType<string>(PaneHeightSource);
			        }
			    }
			    else
			    {
			        this.PaneHeightSource = default;
			    }
			}
			{
				// The border colour source goes through the same store lookup, string test and
				// null reset.
				object BorderColorSource = __store.GetPropertyObject("BorderColorSource");
			    if (BorderColorSource != null)
			    {
			        if (BorderColorSource is string String)
			        {
			            this.BorderColorSource = String;
			        }
			        else
			        {
			            this.BorderColorSource = __converter.ChangeType<string>(BorderColorSource);
			        }
			    }
			    else
			    {
			        this.BorderColorSource = default;
			    }
			}
			{
				// The font family source is plain text. It is not converted to a FontFamily here.
				object DefaultFontFamilySource = __store.GetPropertyObject("DefaultFontFamilySource");
			    if (DefaultFontFamilySource != null)
			    {
			        if (DefaultFontFamilySource is string String)
			        {
			            this.DefaultFontFamilySource = String;
			        }
			        else
			        {
			            this.DefaultFontFamilySource = __converter.ChangeType<string>(DefaultFontFamilySource);
			        }
			    }
			    else
			    {
			        this.DefaultFontFamilySource = default;
			    }
			}
			{
				// The graph margin source uses the same string-or-convert rule and also resets to
				// null when absent.
				object DefaultGraphMarginSource = __store.GetPropertyObject("DefaultGraphMarginSource");
			    if (DefaultGraphMarginSource != null)
			    {
			        if (DefaultGraphMarginSource is string String)
			        {
			            this.DefaultGraphMarginSource = String;
			        }
			        else
			        {
			            this.DefaultGraphMarginSource = __converter.ChangeType<string>(DefaultGraphMarginSource);
			        }
			    }
			    else
			    {
			        this.DefaultGraphMarginSource = default;
			    }
			}
			{
				object DefaultGroupMarginSource = __store.GetPropertyObject("DefaultGroupMarginSource");
			    if (DefaultGroupMarginSource != null)
			    {
			        if (DefaultGroupMarginSource is string String)
			        {
			            this.DefaultGroupMarginSource = String;
			        }
			        else
			        {
			            this.DefaultGroupMarginSource = __converter.ChangeType<string>(DefaultGroupMarginSource);
			        }
			    }
			    else
			    {
			        this.DefaultGroupMarginSource = default;
			    }
			}
			{
				// The border width source has no declared default, unlike BorderWidth itself, so
				// an empty record always yields null here.
				object BorderWidthSource = __store.GetPropertyObject("BorderWidthSource");
			    if (BorderWidthSource != null)
			    {
			        if (BorderWidthSource is string String)
			        {
			            this.BorderWidthSource = String;
			        }
			        else
			        {
			            this.BorderWidthSource = __converter.ChangeType<string>(BorderWidthSource);
			        }
			    }
			    else
			    {
			        this.BorderWidthSource = default;
			    }
			}
			{
				object BorderRoundingSource = __store.GetPropertyObject("BorderRoundingSource");
			    if (BorderRoundingSource != null)
			    {
			        if (BorderRoundingSource is string String)
			        {
			            this.BorderRoundingSource = String;
			        }
			        else
			        {
			            this.BorderRoundingSource = __converter.ChangeType<string>(BorderRoundingSource);
			        }
			    }
			    else
			    {
			        this.BorderRoundingSource = default;
			    }
			}
			{
				object BorderPaddingSource = __store.GetPropertyObject("BorderPaddingSource");
			    if (BorderPaddingSource != null)
			    {
			        if (BorderPaddingSource is string String)
			        {
			            this.BorderPaddingSource = String;
			        }
			        else
			        {
			            this.BorderPaddingSource = __converter.ChangeType<string>(BorderPaddingSource);
			        }
			    }
			    else
			    {
			        this.BorderPaddingSource = default;
			    }
			}
			{
				// The ink data source is read separately from ChartInkData. The ink string
				// resolved earlier is not revisited.
				object ChartInkDataSource = __store.GetPropertyObject("ChartInkDataSource");
			    if (ChartInkDataSource != null)
			    {
			        if (ChartInkDataSource is string String)
			        {
			            this.ChartInkDataSource = String;
			        }
			        else
			        {
			            this.ChartInkDataSource = __converter.ChangeType<string>(ChartInkDataSource);
			        }
			    }
			    else
			    {
			        this.ChartInkDataSource = default;
			    }
			}
			{
				// The observation label template's source is stored as text next to the template.
				object DefaultObservationLabelTextSource = __store.GetPropertyObject("DefaultObservationLabelTextSource");
			    if (DefaultObservationLabelTextSource != null)
			    {
			        if (DefaultObservationLabelTextSource is string String)
			        {
			            this.DefaultObservationLabelTextSource = String;
			        }
			        else
			        {
			            this.DefaultObservationLabelTextSource = __converter.ChangeType<string>(DefaultObservationLabelTextSource);
			        }
			    }
			    else
			    {
			        this.DefaultObservationLabelTextSource = default;
			    }
			}
			{
				object DefaultAxisValueLabelTextSource = __store.GetPropertyObject("DefaultAxisValueLabelTextSource");
			    if (DefaultAxisValueLabelTextSource != null)
			    {
			        if (DefaultAxisValueLabelTextSource is string String)
			        {
			            this.DefaultAxisValueLabelTextSource = String;
			        }
			        else
			        {
			            this.DefaultAxisValueLabelTextSource = __converter.ChangeType<string>(DefaultAxisValueLabelTextSource);
			        }
			    }
			    else
			    {
			        this.DefaultAxisValueLabelTextSource = default;
			    }
			}
			{
				object DefaultHorizontalAxisValueLabelTextSource = __store.GetPropertyObject("DefaultHorizontalAxisValueLabelTextSource");
			    if (DefaultHorizontalAxisValueLabelTextSource != null)
			    {
			        if (DefaultHorizontalAxisValueLabelTextSource is string String)
			        {
			            this.DefaultHorizontalAxisValueLabelTextSource = String;
			        }
			        else
			        {
			            this.DefaultHorizontalAxisValueLabelTextSource = __converter.ChangeType<string>(DefaultHorizontalAxisValueLabelTextSource);
			        }
			    }
			    else
			    {
			        this.DefaultHorizontalAxisValueLabelTextSource = default;
			    }
			}
			{
				// The locale name source becomes null when absent, whereas LocaleName itself fell
				// back to an empty string.
				object LocaleNameSource = __store.GetPropertyObject("LocaleNameSource");
			    if (LocaleNameSource != null)
			    {
			        if (LocaleNameSource is string String)
			        {
			            this.LocaleNameSource = String;
			        }
			        else
			        {
			            this.LocaleNameSource = __converter.ChangeType<string>(LocaleNameSource);
			        }
			    }
			    else
			    {
			        this.LocaleNameSource = default;
			    }
			}
			{
				object RightAxisDesignatorSource = __store.GetPropertyObject("RightAxisDesignatorSource");
			    if (RightAxisDesignatorSource != null)
			    {
			        if (RightAxisDesignatorSource is string String)
			        {
			            this.RightAxisDesignatorSource = String;
			        }
			        else
			        {
			            this.RightAxisDesignatorSource = __converter.ChangeType<string>(RightAxisDesignatorSource);
			        }
			    }
			    else
			    {
			        this.RightAxisDesignatorSource = default;
			    }
			}
			{
				object LeftAxisDesignatorSource = __store.GetPropertyObject("LeftAxisDesignatorSource");
			    if (LeftAxisDesignatorSource != null)
			    {
			        if (LeftAxisDesignatorSource is string String)
			        {
			            this.LeftAxisDesignatorSource = String;
			        }
			        else
			        {
			            this.LeftAxisDesignatorSource = __converter.ChangeType<string>(LeftAxisDesignatorSource);
			        }
			    }
			    else
			    {
			        this.LeftAxisDesignatorSource = default;
			    }
			}
			{
				// The thousand-separator source is text, while its property is a bool.
				object ThousandSeparatorSource = __store.GetPropertyObject("ThousandSeparatorSource");
			    if (ThousandSeparatorSource != null)
			    {
			        if (ThousandSeparatorSource is string String)
			        {
			            this.ThousandSeparatorSource = String;
			        }
			        else
			        {
			            this.ThousandSeparatorSource = __converter.ChangeType<string>(ThousandSeparatorSource);
			        }
			    }
			    else
			    {
			        this.ThousandSeparatorSource = default;
			    }
			}
			{
				object PaneMarginSource = __store.GetPropertyObject("PaneMarginSource");
			    if (PaneMarginSource != null)
			    {
			        if (PaneMarginSource is string String)
			        {
			            this.PaneMarginSource = String;
			        }
			        else
			        {
			            this.PaneMarginSource = __converter.ChangeType<string>(PaneMarginSource);
			        }
			    }
			    else
			    {
			        this.PaneMarginSource = default;
			    }
			}
			{
				// IncludeSeriesAutomaticallySource has no true fallback of its own. It is either
				// stored text, converted text or null.
				object IncludeSeriesAutomaticallySource = __store.GetPropertyObject("IncludeSeriesAutomaticallySource");
			    if (IncludeSeriesAutomaticallySource != null)
			    {
			        if (IncludeSeriesAutomaticallySource is string String)
			        {
			            this.IncludeSeriesAutomaticallySource = String;
			        }
			        else
			        {
			            this.IncludeSeriesAutomaticallySource = __converter.ChangeType<string>(IncludeSeriesAutomaticallySource);
			        }
			    }
			    else
			    {
			        this.IncludeSeriesAutomaticallySource = default;
			    }
			}
			{
				object DefaultLegendTextSource = __store.GetPropertyObject("DefaultLegendTextSource");
			    if (DefaultLegendTextSource != null)
			    {
			        if (DefaultLegendTextSource is string String)
			        {
			            this.DefaultLegendTextSource = String;
			        }
			        else
			        {
			            this.DefaultLegendTextSource = __converter.ChangeType<string>(DefaultLegendTextSource);
			        }
			    }
			    else
			    {
			        this.DefaultLegendTextSource = default;
			    }
			}
			{
				object DefaultAxisValueLabelsIsEnabledSource = __store.GetPropertyObject("DefaultAxisValueLabelsIsEnabledSource");
			    if (DefaultAxisValueLabelsIsEnabledSource != null)
			    {
			        if (DefaultAxisValueLabelsIsEnabledSource is string String)
			        {
			            this.DefaultAxisValueLabelsIsEnabledSource = String;
			        }
			        else
			        {
			            this.DefaultAxisValueLabelsIsEnabledSource = __converter.ChangeType<string>(DefaultAxisValueLabelsIsEnabledSource);
			        }
			    }
			    else
			    {
			        this.DefaultAxisValueLabelsIsEnabledSource = default;
			    }
			}
			{
				object DefaultHorizontalAxisValueLabelsIsEnabledSource = __store.GetPropertyObject("DefaultHorizontalAxisValueLabelsIsEnabledSource");
			    if (DefaultHorizontalAxisValueLabelsIsEnabledSource != null)
			    {
			        if (DefaultHorizontalAxisValueLabelsIsEnabledSource is string String)
			        {
			            this.DefaultHorizontalAxisValueLabelsIsEnabledSource = String;
			        }
			        else
			        {
			            this.DefaultHorizontalAxisValueLabelsIsEnabledSource = __converter.ChangeType<string>(DefaultHorizontalAxisValueLabelsIsEnabledSource);
			        }
			    }
			    else
			    {
			        this.DefaultHorizontalAxisValueLabelsIsEnabledSource = default;
			    }
			}
			{
				object DefaultAxisAnnotationLabelsIsEnabledSource = __store.GetPropertyObject("DefaultAxisAnnotationLabelsIsEnabledSource");
			    if (DefaultAxisAnnotationLabelsIsEnabledSource != null)
			    {
			        if (DefaultAxisAnnotationLabelsIsEnabledSource is string String)
			        {
			            this.DefaultAxisAnnotationLabelsIsEnabledSource = String;
			        }
			        else
			        {
			            this.DefaultAxisAnnotationLabelsIsEnabledSource = __converter.ChangeType<string>(DefaultAxisAnnotationLabelsIsEnabledSource);
			        }
			    }
			    else
			    {
			        this.DefaultAxisAnnotationLabelsIsEnabledSource = default;
			    }
			}
			{
				// The data language source is kept as a string alongside the Language value.
				object DataLanguageSource = __store.GetPropertyObject("DataLanguageSource");
			    if (DataLanguageSource != null)
			    {
			        if (DataLanguageSource is string String)
			        {
			            this.DataLanguageSource = String;
			        }
			        else
			        {
			            this.DataLanguageSource = __converter.ChangeType<string>(DataLanguageSource);
			        }
			    }
			    else
			    {
			        this.DataLanguageSource = default;
			    }
			}
			{
				// The animation state source is read as text, while the enum value was resolved
				// earlier.
				object AnimateStateSource = __store.GetPropertyObject("AnimateStateSource");
			    if (AnimateStateSource != null)
			    {
			        if (AnimateStateSource is string String)
			        {
			            this.AnimateStateSource = String;
			        }
			        else
			        {
			            this.AnimateStateSource = __converter.ChangeType<string>(AnimateStateSource);
			        }
			    }
			    else
			    {
			        this.AnimateStateSource = default;
			    }
			}
			{
				object AnimationDelaySource = __store.GetPropertyObject("AnimationDelaySource");
			    if (AnimationDelaySource != null)
			    {
			        if (AnimationDelaySource is string String)
			        {
			            this.AnimationDelaySource = String;
			        }
			        else
			        {
			            this.AnimationDelaySource = __converter.ChangeType<string>(AnimationDelaySource);
			        }
			    }
			    else
			    {
			        this.AnimationDelaySource = default;
			    }
			}
			{
				object AnimationDurationSource = __store.GetPropertyObject("AnimationDurationSource");
			    if (AnimationDurationSource != null)
			    {
			        if (AnimationDurationSource is string String)
			        {
			            this.AnimationDurationSource = String;
			        }
			        else
			        {
			            this.AnimationDurationSource = __converter.ChangeType<string>(AnimationDurationSource);
			        }
			    }
			    else
			    {
			        this.AnimationDurationSource = default;
			    }
			}
			{
				object ShowValuesOnHoverSource = __store.GetPropertyObject("ShowValuesOnHoverSource");
			    if (ShowValuesOnHoverSource != null)
			    {
			        if (ShowValuesOnHoverSource is string String)
			        {
			            this.ShowValuesOnHoverSource = String;
			        }
			        else
			        {
			            this.ShowValuesOnHoverSource = __converter.ChangeType<string>(ShowValuesOnHoverSource);
			        }
			    }
			    else
			    {
			        this.ShowValuesOnHoverSource = default;
			    }
			}
			{
				object AnimationEndDelaySource = __store.GetPropertyObject("AnimationEndDelaySource");
			    if (AnimationEndDelaySource != null)
			    {
			        if (AnimationEndDelaySource is string String)
			        {
			            this.AnimationEndDelaySource = String;
			        }
			        else
			        {
			            this.AnimationEndDelaySource = __converter.ChangeType<string>(AnimationEndDelaySource);
			        }
			    }
			    else
			    {
			        this.AnimationEndDelaySource = default;
			    }
			}
			{
				// The four indentation sources are read one per side, in the same order as their
				// properties.
				object MinimumIndentationLeftSource = __store.GetPropertyObject("MinimumIndentationLeftSource");
			    if (MinimumIndentationLeftSource != null)
			    {
			        if (MinimumIndentationLeftSource is string String)
			        {
			            this.MinimumIndentationLeftSource = String;
			        }
			        else
			        {
			            this.MinimumIndentationLeftSource = __converter.ChangeType<string>(MinimumIndentationLeftSource);
			        }
			    }
			    else
			    {
			        this.MinimumIndentationLeftSource = default;
			    }
			}
			{
				object MinimumIndentationRightSource = __store.GetPropertyObject("MinimumIndentationRightSource");
			    if (MinimumIndentationRightSource != null)
			    {
			        if (MinimumIndentationRightSource is string String)
			        {
			            this.MinimumIndentationRightSource = String;
			        }
			        else
			        {
			            this.MinimumIndentationRightSource = __converter.ChangeType<string>(MinimumIndentationRightSource);
			        }
			    }
			    else
			    {
			        this.MinimumIndentationRightSource = default;
			    }
			}
			{
				object MinimumIndentationTopSource = __store.GetPropertyObject("MinimumIndentationTopSource");
			    if (MinimumIndentationTopSource != null)
			    {
			        if (MinimumIndentationTopSource is string String)
			        {
			            this.MinimumIndentationTopSource = String;
			        }
			        else
			        {
			            this.MinimumIndentationTopSource = __converter.ChangeType<string>(MinimumIndentationTopSource);
			        }
			    }
			    else
			    {
			        this.MinimumIndentationTopSource = default;
			    }
			}
			{
				object MinimumIndentationBottomSource = __store.GetPropertyObject("MinimumIndentationBottomSource");
			    if (MinimumIndentationBottomSource != null)
			    {
			        if (MinimumIndentationBottomSource is string String)
			        {
			            this.MinimumIndentationBottomSource = String;
			        }
			        else
			        {
			            this.MinimumIndentationBottomSource = __converter.ChangeType<string>(MinimumIndentationBottomSource);
			        }
			    }
			    else
			    {
			        this.MinimumIndentationBottomSource = default;
			    }
			}
			{
				// The unit source is read as a string. Unit itself came from the store or
				// CreateType above.
				object UnitSource = __store.GetPropertyObject("UnitSource");
			    if (UnitSource != null)
			    {
			        if (UnitSource is string String)
			        {
			            this.UnitSource = String;
			        }
			        else
			        {
			            this.UnitSource = __converter.ChangeType<string>(UnitSource);
			        }
			    }
			    else
			    {
			        this.UnitSource = default;
			    }
			}
			{
				object PresentationSizeInUnitSource = __store.GetPropertyObject("PresentationSizeInUnitSource");
			    if (PresentationSizeInUnitSource != null)
			    {
			        if (PresentationSizeInUnitSource is string String)
			        {
			            this.PresentationSizeInUnitSource = String;
			        }
			        else
			        {
			            this.PresentationSizeInUnitSource = __converter.ChangeType<string>(PresentationSizeInUnitSource);
			        }
			    }
			    else
			    {
			        this.PresentationSizeInUnitSource = default;
			    }
			}
			{
				object IsFixedSizeSource = __store.GetPropertyObject("IsFixedSizeSource");
			    if (IsFixedSizeSource != null)
			    {
			        if (IsFixedSizeSource is string String)
			        {
			            this.IsFixedSizeSource = String;
			        }
			        else
			        {
			            this.IsFixedSizeSource = __converter.ChangeType<string>(IsFixedSizeSource);
			        }
			    }
			    else
			    {
			        this.IsFixedSizeSource = default;
			    }
			}
			{
				// The ShowLabels source is independent of IsLegacyShowLabelsSource, which follows.
				object ShowLabelsSource = __store.GetPropertyObject("ShowLabelsSource");
			    if (ShowLabelsSource != null)
			    {
			        if (ShowLabelsSource is string String)
			        {
			            this.ShowLabelsSource = String;
			        }
			        else
			        {
			            this.ShowLabelsSource = __converter.ChangeType<string>(ShowLabelsSource);
			        }
			    }
			    else
			    {
			        this.ShowLabelsSource = default;
			    }
			}
			{
				object IsLegacyShowLabelsSource = __store.GetPropertyObject("IsLegacyShowLabelsSource");
			    if (IsLegacyShowLabelsSource != null)
			    {
			        if (IsLegacyShowLabelsSource is string String)
			        {
			            this.IsLegacyShowLabelsSource = String;
			        }
			        else
			        {
			            this.IsLegacyShowLabelsSource = __converter.ChangeType<string>(IsLegacyShowLabelsSource);
			        }
			    }
			    else
			    {
			        this.IsLegacyShowLabelsSource = default;
			    }
			}
			{
				// The background source is read last of all the sources. After it, still inside
				// this block, the object signals DoneSettingPropertiesFromSet through
				// IManuscriptPropertiesState; the as-cast with ?. makes that call only when this
				// instance implements the interface, and only once every property above has been
				// set.
				object BackgroundSource = __store.GetPropertyObject("BackgroundSource");
			    if (BackgroundSource != null)
			    {
			        if (BackgroundSource is string String)
			        {
			            this.BackgroundSource = String;
			        }
			        else
			        {
			            this.BackgroundSource = __converter.ChangeType<string>(BackgroundSource);
			        }
			    }
			    else
			    {
			        // A missing background source clears BackgroundSource to null, like every
			        // other source, before the completion signal runs.
			        this.BackgroundSource = default;
			    }
				(this as ZallaRen.AnalyticsProperties.IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
			}
		}
		#endregion
	}
}
