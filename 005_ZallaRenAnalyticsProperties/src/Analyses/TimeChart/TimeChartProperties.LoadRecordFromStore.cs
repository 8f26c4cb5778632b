/*
 * Restores a time-chart settings object from a stored key-value tree. It uses an IConverter for
 * any stored value whose runtime type differs from the target property type, and an IRecordFactory
 * to build sub-records that do not exist yet. The single method runs in a fixed sequence: the base
 * class's members, the scalar settings, the Background gradient with its flat colour folded in,
 * the nested records, the graph-group collection kept in step with the store's channels by id, and
 * finally the string Source entries. Nested records are reloaded in place when present, and
 * otherwise created, loaded and then assigned. The store, converter and factory are the only
 * inputs shared across these steps, and every result is written straight onto this instance's
 * properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Translations;

#line 1 "Type"
namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
#line default
{
    /// <summary>
    /// Represents the properties that could be set for the time series graph analysis.
    /// </summary>
    #line 1 "Type"
    public partial class TimeChartProperties 
        #line default
        : VariableProperties, IPaneProperties, INotifyPropertyChanged, IChartPresentationSize, IChartPresentation
    {
        #line 1 "Type"
        /// <summary>
        /// Loads every setting from the stored property tree. Each scalar is resolved in three
        /// tiers: the stored value first, then the per-type default when this instance implements
        /// IPropertyDefault and reports one, then a built-in value. Order matters in two places.
        /// Background re-reads BackgroundColor, so it depends on the same stored data as the scalar
        /// above it. DoneSettingPropertiesFromSet must stay the last call so it sees every property
        /// already assigned.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated( ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory )
        {
            // The base class loads its own properties first, so anything assigned below overrides
            // a value the base may have set for the same member.
            base.LoadRecordFromStoreGenerated( __store, __converter, __factory );

            #line 1 "Type.Property"
            {
                // Each scalar block opens with a single store lookup under a literal key equal to
                // the property name. Renaming the property therefore does not change which stored
                // entry is read. Any null from GetPropertyObject counts as "nothing stored", so
                // this method cannot tell an absent key from one that yields null; both go on to
                // the per-type default and then the built-in value.
                var __value = __store.GetPropertyObject( "PaneIndex" );
                // Example: a stored boxed int 2 takes the direct branch and PaneIndex becomes 2. A
                // stored boxed long 2, or the string "2", is not an int, so it falls to
                // ChangeType<int> instead.
                if (__value != null)
                {
                    // A stored value of the exact type is used as is. Anything else, for example a
                    // boxed long or a string from serialised data, goes through the converter. A
                    // failed conversion is not caught here and propagates out of the whole load.
                    if (__value is int __typedValue)
                    {
                        PaneIndex = __typedValue;
                    }
                    else
                    {
                        // What ChangeType<int> does with a value such as 2.7 or "abc" is up to the
                        // converter. This method neither rounds nor validates the result, and it
                        // assigns whatever comes back. No range check is made here either, so a
                        // negative index is assigned as is.
                        PaneIndex =  __converter.ChangeType<int>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults1 && __defaults1.HasDefaultValue( "PaneIndex" ))
                {
                    // A default that is present but null leaves PaneIndex unchanged, because there
                    // is no else branch for value types. Only the reference-typed properties below
                    // assign default on that path.
                    var __defaultValue = __defaults1.GetDefaultValue( "PaneIndex" );
                    // The default tier repeats the stored tier's logic against GetDefaultValue: an
                    // exact boxed int is used directly, and any other non-null value goes through
                    // the same converter. HasDefaultValue is asked first, so GetDefaultValue is
                    // only called for names the instance reports as having a default.
                    if (__defaultValue is int __typedValue)
                    {
                        PaneIndex = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        // A per-type default given as text is parsed by the same converter that
                        // handles stored text. Both tiers therefore accept the same spellings and
                        // formats for PaneIndex.
                        PaneIndex =  __converter.ChangeType<int>( __defaultValue );
                    }
                }
                else
                {
                    // With no stored value and no per-type default, PaneIndex becomes 0.
                    PaneIndex =  default(int);
                }
            }

            #line 1 "Type.Property"
            {
                // PaneHeight uses the same shape with double. The type pattern does not widen
                // numbers: a stored boxed int 2 is not a double and goes through
                // ChangeType<double>, while a boxed 2.0 is taken directly.
                var __value = __store.GetPropertyObject( "PaneHeight" );
                if (__value != null)
                {
                    if (__value is double __typedValue)
                    {
                        PaneHeight = __typedValue;
                    }
                    else
                    {
                        // Any numeric value from the converter is accepted. A stored height of 0
                        // or a negative height is not replaced by the built-in 1 here.
                        PaneHeight =  __converter.ChangeType<double>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults2 && __defaults2.HasDefaultValue( "PaneHeight" ))
                {
                    // If this default is present but null, PaneHeight keeps the value it had on
                    // entry. On an instance loaded more than once, that can be the value left by
                    // an earlier load rather than the built-in 1.
                    var __defaultValue = __defaults2.GetDefaultValue( "PaneHeight" );
                    if (__defaultValue is double __typedValue)
                    {
                        PaneHeight = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        // A default given as, say, the string "2" reaches PaneHeight only through
                        // ChangeType<double>. What it yields depends entirely on the converter.
                        PaneHeight =  __converter.ChangeType<double>( __defaultValue );
                    }
                }
                else
                {
                    // The built-in pane height is 1.
                    PaneHeight =  1d;
                }
            }

            #line 1 "Type.Property"
            {
                // The BackgroundColor assigned in this block is never read back by the Background
                // block further down. That block queries the store and the per-type defaults again
                // on its own, so the gradient does not depend on what this property holds after
                // assignment.
                var __value = __store.GetPropertyObject( "BackgroundColor" );
                if (__value != null)
                {
                    if (__value is Color __typedValue)
                    {
                        BackgroundColor = __typedValue;
                    }
                    else
                    {
                        // A colour stored in another form, such as text from serialised data, is
                        // handed to ChangeType<Color>. Which spellings parse is decided by the
                        // converter, not by this method.
                        BackgroundColor =  __converter.ChangeType<Color>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults3 && __defaults3.HasDefaultValue( "BackgroundColor" ))
                {
                    // The per-type default may be a Color itself or anything the converter turns
                    // into one, such as a colour name. A present but null default leaves
                    // BackgroundColor as it was on entry.
                    var __defaultValue = __defaults3.GetDefaultValue( "BackgroundColor" );
                    if (__defaultValue is Color __typedValue)
                    {
                        BackgroundColor = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        // A converted default is assigned without comparing it against BorderColor
                        // or any other colour.
                        BackgroundColor =  __converter.ChangeType<Color>( __defaultValue );
                    }
                }
                else
                {
                    // Built-in colours are given as names and turned into Color by the converter.
                    // A converter that cannot parse the name makes the load fail at this point.
                    BackgroundColor =  __converter.ChangeType<Color>( "White" );
                }
            }

            #line 1 "Type.Property"
            {
                // BorderColor has no counterpart like the Background gradient, so this block alone
                // decides it during the load. It is not compared with BackgroundColor, so both can
                // end up as the same colour.
                var __value = __store.GetPropertyObject( "BorderColor" );
                if (__value != null)
                {
                    if (__value is Color __typedValue)
                    {
                        BorderColor = __typedValue;
                    }
                    else
                    {
                        BorderColor =  __converter.ChangeType<Color>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults4 && __defaults4.HasDefaultValue( "BorderColor" ))
                {
                    // The default tier for BorderColor is independent of the one for
                    // BackgroundColor. A per-type default for one never fills the other.
                    var __defaultValue = __defaults4.GetDefaultValue( "BorderColor" );
                    if (__defaultValue is Color __typedValue)
                    {
                        BorderColor = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        BorderColor =  __converter.ChangeType<Color>( __defaultValue );
                    }
                }
                else
                {
                    // Same named-colour fallback, here giving Black.
                    BorderColor =  __converter.ChangeType<Color>( "Black" );
                }
            }

            #line 1 "Type.Property"
            {
                // DefaultFontFamily has several possible outcomes: the stored family, a converted
                // stored value, the per-type default, a converted default, null from a null
                // default, or whatever the converter builds from the built-in name. Only the
                // explicit null default leaves it null.
                var __value = __store.GetPropertyObject( "DefaultFontFamily" );
                if (__value != null)
                {
                    // FontFamily is a reference type, so a stored FontFamily instance is assigned
                    // directly and shared rather than copied.
                    if (__value is FontFamily __fontFamilyType)
                    {
                        DefaultFontFamily = __fontFamilyType;
                    }
                    else
                    {
                        // A stored family name, or any other value that is not a FontFamily, is
                        // converted by ChangeType<FontFamily>. An unrecognised name is handled
                        // however the converter handles it, and the result is assigned without a
                        // check.
                        DefaultFontFamily =  __converter.ChangeType<FontFamily>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults5 && __defaults5.HasDefaultValue( "DefaultFontFamily" ))
                {
                    var __defaultValue = __defaults5.GetDefaultValue( "DefaultFontFamily" );
                    if (__defaultValue is FontFamily __typedValue)
                    {
                        DefaultFontFamily = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        // A per-type default given as a family-name string is converted in exactly
                        // the same way as the built-in name below.
                        DefaultFontFamily =  __converter.ChangeType<FontFamily>( __defaultValue );
                    }
                    else
                    {
                        // Unlike the value-type properties, a null per-type default explicitly
                        // sets the font family to null.
                        DefaultFontFamily = default;
                    }
                }
                else
                {
                    // The built-in font family is built from its name through the converter.
                    DefaultFontFamily =  __converter.ChangeType<FontFamily>( "Arial" );
                }
            }

            #line 1 "Type.Property"
            {
                // Margins are plain doubles with no range check in this method. A stored negative
                // value or NaN is assigned unchanged; only a null lookup falls through to the
                // defaults.
                var __value = __store.GetPropertyObject( "DefaultGraphMargin" );
                if (__value != null)
                {
                    if (__value is double __typedValue)
                    {
                        DefaultGraphMargin = __typedValue;
                    }
                    else
                    {
                        // A margin stored as text or as an integer goes through
                        // ChangeType<double>. The converter decides how that text or integer
                        // becomes a double.
                        DefaultGraphMargin =  __converter.ChangeType<double>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults6 && __defaults6.HasDefaultValue( "DefaultGraphMargin" ))
                {
                    var __defaultValue = __defaults6.GetDefaultValue( "DefaultGraphMargin" );
                    if (__defaultValue is double __typedValue)
                    {
                        DefaultGraphMargin = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        DefaultGraphMargin =  __converter.ChangeType<double>( __defaultValue );
                    }
                }
                else
                {
                    // Built-in margins: 0.1 between graphs and 0 between groups.
                    DefaultGraphMargin =  0.1d;
                }
            }

            #line 1 "Type.Property"
            {
                // DefaultGroupMargin resolves independently of DefaultGraphMargin. Example with no
                // per-type defaults: storing only DefaultGraphMargin 0.2 gives a graph margin of
                // 0.2 and a group margin of 0.
                var __value = __store.GetPropertyObject( "DefaultGroupMargin" );
                if (__value != null)
                {
                    if (__value is double __typedValue)
                    {
                        DefaultGroupMargin = __typedValue;
                    }
                    else
                    {
                        DefaultGroupMargin =  __converter.ChangeType<double>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults7 && __defaults7.HasDefaultValue( "DefaultGroupMargin" ))
                {
                    var __defaultValue = __defaults7.GetDefaultValue( "DefaultGroupMargin" );
                    if (__defaultValue is double __typedValue)
                    {
                        DefaultGroupMargin = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        DefaultGroupMargin =  __converter.ChangeType<double>( __defaultValue );
                    }
                }
                else
                {
                    DefaultGroupMargin =  0d;
                }
            }

            #line 1 "Type.Property"
            {
                // BorderWidth, BorderRounding and BorderPadding each read their own key. A chart
                // that stores only BorderWidth 1 therefore still gets padding 8 and rounding false
                // from the built-ins, unless per-type defaults supply other values.
                var __value = __store.GetPropertyObject( "BorderWidth" );
                if (__value != null)
                {
                    if (__value is double __typedValue)
                    {
                        BorderWidth = __typedValue;
                    }
                    else
                    {
                        // A width stored in another numeric form is converted. Nothing here ties
                        // the width to BorderColor, so a non-zero width with any colour is
                        // accepted.
                        BorderWidth =  __converter.ChangeType<double>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults8 && __defaults8.HasDefaultValue( "BorderWidth" ))
                {
                    var __defaultValue = __defaults8.GetDefaultValue( "BorderWidth" );
                    if (__defaultValue is double __typedValue)
                    {
                        BorderWidth = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        BorderWidth =  __converter.ChangeType<double>( __defaultValue );
                    }
                }
                else
                {
                    BorderWidth =  0d;
                }
            }

            #line 1 "Type.Property"
            {
                // BorderRounding is a bool. A stored "true" string or a stored 1 is not a bool, so
                // both go to ChangeType<bool>; only a boxed bool is taken directly.
                var __value = __store.GetPropertyObject( "BorderRounding" );
                if (__value != null)
                {
                    if (__value is bool __typedValue)
                    {
                        BorderRounding = __typedValue;
                    }
                    else
                    {
                        BorderRounding =  __converter.ChangeType<bool>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults9 && __defaults9.HasDefaultValue( "BorderRounding" ))
                {
                    var __defaultValue = __defaults9.GetDefaultValue( "BorderRounding" );
                    if (__defaultValue is bool __typedValue)
                    {
                        BorderRounding = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        BorderRounding =  __converter.ChangeType<bool>( __defaultValue );
                    }
                }
                else
                {
                    BorderRounding =  false;
                }
            }

            #line 1 "Type.Property"
            {
                // A stored padding of 0 is a non-null boxed double. It is kept, and does not fall
                // back to the built-in 8.
                var __value = __store.GetPropertyObject( "BorderPadding" );
                if (__value != null)
                {
                    if (__value is double __typedValue)
                    {
                        BorderPadding = __typedValue;
                    }
                    else
                    {
                        BorderPadding =  __converter.ChangeType<double>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults10 && __defaults10.HasDefaultValue( "BorderPadding" ))
                {
                    var __defaultValue = __defaults10.GetDefaultValue( "BorderPadding" );
                    if (__defaultValue is double __typedValue)
                    {
                        BorderPadding = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        BorderPadding =  __converter.ChangeType<double>( __defaultValue );
                    }
                }
                else
                {
                    // The built-in border padding is 8. The border width built-in is 0, so by
                    // default the padding applies with no visible border.
                    BorderPadding =  8d;
                }
            }

            #line 1 "Type.Property"
            {
                // A stored empty string is not null. It is kept as the stored value and does not
                // fall through to the per-type default. For ChartInkData this happens to match the
                // built-in, but for the template strings below it does not.
                var __value = __store.GetPropertyObject( "ChartInkData" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        ChartInkData = __typedValue;
                    }
                    else
                    {
                        // A non-string stored value is turned into text by ChangeType<string>.
                        // This method never inspects the content of ChartInkData.
                        ChartInkData =  __converter.ChangeType<string>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults11 && __defaults11.HasDefaultValue( "ChartInkData" ))
                {
                    var __defaultValue = __defaults11.GetDefaultValue( "ChartInkData" );
                    if (__defaultValue is string __typedValue)
                    {
                        ChartInkData = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        ChartInkData =  __converter.ChangeType<string>( __defaultValue );
                    }
                    else
                    {
                        // For string properties, a per-type default of null yields null. Only the
                        // no-default path gives the empty string.
                        ChartInkData = default;
                    }
                }
                else
                {
                    // With no stored value and no per-type default, ChartInkData is an empty
                    // string, not null.
                    ChartInkData =  "";
                }
            }

            #line 1 "Type.Property"
            {
                // An empty stored template replaces the built-in one with an empty string. It does
                // not restore the built-in, because only null falls through to the later tiers.
                var __value = __store.GetPropertyObject( "DefaultObservationLabelText" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        DefaultObservationLabelText = __typedValue;
                    }
                    else
                    {
                        // A non-string template value is turned into text by the converter and
                        // assigned without any check of its format.
                        DefaultObservationLabelText =  __converter.ChangeType<string>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults12 && __defaults12.HasDefaultValue( "DefaultObservationLabelText" ))
                {
                    var __defaultValue = __defaults12.GetDefaultValue( "DefaultObservationLabelText" );
                    if (__defaultValue is string __typedValue)
                    {
                        DefaultObservationLabelText = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        DefaultObservationLabelText =  __converter.ChangeType<string>( __defaultValue );
                    }
                    else
                    {
                        DefaultObservationLabelText = default;
                    }
                }
                else
                {
                    // This is the built-in observation label template. It is a literal,
                    // placeholder-style format string, not code.
                    DefaultObservationLabelText =  "{s .Date -m -s \" \"}{s .ValueLabel -m -s \" \"}{s .Value}";
                }
            }

            #line 1 "Type.Property"
            {
                // DefaultAxisValueLabelText is resolved under its own key.
                // DefaultHorizontalAxisValueLabelText is read separately in the next block.
                var __value = __store.GetPropertyObject( "DefaultAxisValueLabelText" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        DefaultAxisValueLabelText = __typedValue;
                    }
                    else
                    {
                        DefaultAxisValueLabelText =  __converter.ChangeType<string>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults13 && __defaults13.HasDefaultValue( "DefaultAxisValueLabelText" ))
                {
                    var __defaultValue = __defaults13.GetDefaultValue( "DefaultAxisValueLabelText" );
                    if (__defaultValue is string __typedValue)
                    {
                        DefaultAxisValueLabelText = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        DefaultAxisValueLabelText =  __converter.ChangeType<string>( __defaultValue );
                    }
                    else
                    {
                        DefaultAxisValueLabelText = default;
                    }
                }
                else
                {
                    // Vertical and horizontal axis value labels share the same built-in template,
                    // but they resolve separately, so either can be overridden on its own.
                    DefaultAxisValueLabelText =  "{s .Value}";
                }
            }

            #line 1 "Type.Property"
            {
                // Example with no per-type defaults: storing DefaultAxisValueLabelText "X" and no
                // horizontal key gives the vertical template "X" and the horizontal template "{s
                // .Value}". Nothing copies one template into the other.
                var __value = __store.GetPropertyObject( "DefaultHorizontalAxisValueLabelText" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        DefaultHorizontalAxisValueLabelText = __typedValue;
                    }
                    else
                    {
                        DefaultHorizontalAxisValueLabelText =  __converter.ChangeType<string>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults14 && __defaults14.HasDefaultValue( "DefaultHorizontalAxisValueLabelText" ))
                {
                    var __defaultValue = __defaults14.GetDefaultValue( "DefaultHorizontalAxisValueLabelText" );
                    if (__defaultValue is string __typedValue)
                    {
                        DefaultHorizontalAxisValueLabelText = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        DefaultHorizontalAxisValueLabelText =  __converter.ChangeType<string>( __defaultValue );
                    }
                    else
                    {
                        DefaultHorizontalAxisValueLabelText = default;
                    }
                }
                else
                {
                    DefaultHorizontalAxisValueLabelText =  "{s .Value}";
                }
            }

            #line 1 "Type.Property"
            {
                // LocaleName is assigned as plain text. This method does not check that it names a
                // known culture, so an unrecognised name ends up on the property unchanged.
                var __value = __store.GetPropertyObject( "LocaleName" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        LocaleName = __typedValue;
                    }
                    else
                    {
                        LocaleName =  __converter.ChangeType<string>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults15 && __defaults15.HasDefaultValue( "LocaleName" ))
                {
                    var __defaultValue = __defaults15.GetDefaultValue( "LocaleName" );
                    if (__defaultValue is string __typedValue)
                    {
                        LocaleName = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        LocaleName =  __converter.ChangeType<string>( __defaultValue );
                    }
                    else
                    {
                        LocaleName = default;
                    }
                }
                else
                {
                    // The built-in LocaleName is the empty string. It is not null, and it is
                    // distinct from a null per-type default.
                    LocaleName =  "";
                }
            }

            #line 1 "Type.Property"
            {
                // A stored empty designator is non-null and is kept. A chart can therefore replace
                // the built-in designator text with nothing by storing an empty string.
                var __value = __store.GetPropertyObject( "RightAxisDesignator" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        RightAxisDesignator = __typedValue;
                    }
                    else
                    {
                        RightAxisDesignator =  __converter.ChangeType<string>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults16 && __defaults16.HasDefaultValue( "RightAxisDesignator" ))
                {
                    var __defaultValue = __defaults16.GetDefaultValue( "RightAxisDesignator" );
                    if (__defaultValue is string __typedValue)
                    {
                        RightAxisDesignator = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        RightAxisDesignator =  __converter.ChangeType<string>( __defaultValue );
                    }
                    else
                    {
                        RightAxisDesignator = default;
                    }
                }
                else
                {
                    // Built-in axis designator texts. Each resolves independently, so overriding
                    // one side leaves the other at its own default.
                    RightAxisDesignator =  ", rhs";
                }
            }

            #line 1 "Type.Property"
            {
                // LeftAxisDesignator uses its own key. Example with no per-type defaults: storing
                // only RightAxisDesignator "" leaves LeftAxisDesignator at ", lhs".
                var __value = __store.GetPropertyObject( "LeftAxisDesignator" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        LeftAxisDesignator = __typedValue;
                    }
                    else
                    {
                        LeftAxisDesignator =  __converter.ChangeType<string>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults17 && __defaults17.HasDefaultValue( "LeftAxisDesignator" ))
                {
                    var __defaultValue = __defaults17.GetDefaultValue( "LeftAxisDesignator" );
                    if (__defaultValue is string __typedValue)
                    {
                        LeftAxisDesignator = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        LeftAxisDesignator =  __converter.ChangeType<string>( __defaultValue );
                    }
                    else
                    {
                        LeftAxisDesignator = default;
                    }
                }
                else
                {
                    LeftAxisDesignator =  ", lhs";
                }
            }

            #line 1 "Type.Property"
            {
                // ThousandSeparator is read and assigned on its own; it is not derived from
                // LocaleName or DataLanguage here. A stored false and the built-in false give the
                // same result.
                var __value = __store.GetPropertyObject( "ThousandSeparator" );
                if (__value != null)
                {
                    if (__value is bool __typedValue)
                    {
                        ThousandSeparator = __typedValue;
                    }
                    else
                    {
                        ThousandSeparator =  __converter.ChangeType<bool>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults18 && __defaults18.HasDefaultValue( "ThousandSeparator" ))
                {
                    var __defaultValue = __defaults18.GetDefaultValue( "ThousandSeparator" );
                    if (__defaultValue is bool __typedValue)
                    {
                        ThousandSeparator = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        ThousandSeparator =  __converter.ChangeType<bool>( __defaultValue );
                    }
                }
                else
                {
                    ThousandSeparator =  false;
                }
            }

            #line 1 "Type.Property"
            {
                // Example with no per-type defaults: a store holding only PaneHeight 2 yields
                // PaneIndex 0, PaneHeight 2 and PaneMargin 4, because each pane setting falls back
                // on its own.
                var __value = __store.GetPropertyObject( "PaneMargin" );
                if (__value != null)
                {
                    if (__value is double __typedValue)
                    {
                        PaneMargin = __typedValue;
                    }
                    else
                    {
                        PaneMargin =  __converter.ChangeType<double>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults19 && __defaults19.HasDefaultValue( "PaneMargin" ))
                {
                    var __defaultValue = __defaults19.GetDefaultValue( "PaneMargin" );
                    if (__defaultValue is double __typedValue)
                    {
                        PaneMargin = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        PaneMargin =  __converter.ChangeType<double>( __defaultValue );
                    }
                }
                else
                {
                    // The built-in pane margin is 4.
                    PaneMargin =  4d;
                }
            }

            #line 1 "Type.Property"
            {
                // A stored false is a non-null boxed bool, so it is kept and overrides the
                // built-in true. Only a null lookup reaches the per-type default and the built-in.
                var __value = __store.GetPropertyObject( "IncludeSeriesAutomatically" );
                if (__value != null)
                {
                    if (__value is bool __typedValue)
                    {
                        IncludeSeriesAutomatically = __typedValue;
                    }
                    else
                    {
                        IncludeSeriesAutomatically =  __converter.ChangeType<bool>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults20 && __defaults20.HasDefaultValue( "IncludeSeriesAutomatically" ))
                {
                    var __defaultValue = __defaults20.GetDefaultValue( "IncludeSeriesAutomatically" );
                    if (__defaultValue is bool __typedValue)
                    {
                        IncludeSeriesAutomatically = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        IncludeSeriesAutomatically =  __converter.ChangeType<bool>( __defaultValue );
                    }
                }
                else
                {
                    // IncludeSeriesAutomatically defaults to true when nothing is stored or
                    // defaulted.
                    IncludeSeriesAutomatically =  true;
                }
            }

            #line 1 "Type.Property"
            {
                // DefaultLegendText is a scalar template, separate from the Legend record loaded
                // further down. Neither is copied into the other in this method.
                var __value = __store.GetPropertyObject( "DefaultLegendText" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        DefaultLegendText = __typedValue;
                    }
                    else
                    {
                        DefaultLegendText =  __converter.ChangeType<string>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults21 && __defaults21.HasDefaultValue( "DefaultLegendText" ))
                {
                    var __defaultValue = __defaults21.GetDefaultValue( "DefaultLegendText" );
                    if (__defaultValue is string __typedValue)
                    {
                        DefaultLegendText = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        DefaultLegendText =  __converter.ChangeType<string>( __defaultValue );
                    }
                    else
                    {
                        DefaultLegendText = default;
                    }
                }
                else
                {
                    DefaultLegendText =  "{s .GraphText}";
                }
            }

            #line 1 "Type.Property"
            {
                // The three label switches all fall back to false, while the label templates above
                // have non-empty built-ins. With nothing stored, a template is present but its
                // switch is off.
                var __value = __store.GetPropertyObject( "DefaultAxisValueLabelsIsEnabled" );
                if (__value != null)
                {
                    if (__value is bool __typedValue)
                    {
                        DefaultAxisValueLabelsIsEnabled = __typedValue;
                    }
                    else
                    {
                        DefaultAxisValueLabelsIsEnabled =  __converter.ChangeType<bool>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults22 && __defaults22.HasDefaultValue( "DefaultAxisValueLabelsIsEnabled" ))
                {
                    var __defaultValue = __defaults22.GetDefaultValue( "DefaultAxisValueLabelsIsEnabled" );
                    if (__defaultValue is bool __typedValue)
                    {
                        DefaultAxisValueLabelsIsEnabled = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        DefaultAxisValueLabelsIsEnabled =  __converter.ChangeType<bool>( __defaultValue );
                    }
                }
                else
                {
                    DefaultAxisValueLabelsIsEnabled =  false;
                }
            }

            #line 1 "Type.Property"
            {
                // The horizontal switch reads its own key. Storing DefaultAxisValueLabelsIsEnabled
                // true leaves this one at its own default, false unless a per-type default says
                // otherwise.
                var __value = __store.GetPropertyObject( "DefaultHorizontalAxisValueLabelsIsEnabled" );
                if (__value != null)
                {
                    if (__value is bool __typedValue)
                    {
                        DefaultHorizontalAxisValueLabelsIsEnabled = __typedValue;
                    }
                    else
                    {
                        DefaultHorizontalAxisValueLabelsIsEnabled =  __converter.ChangeType<bool>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults23 && __defaults23.HasDefaultValue( "DefaultHorizontalAxisValueLabelsIsEnabled" ))
                {
                    var __defaultValue = __defaults23.GetDefaultValue( "DefaultHorizontalAxisValueLabelsIsEnabled" );
                    if (__defaultValue is bool __typedValue)
                    {
                        DefaultHorizontalAxisValueLabelsIsEnabled = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        DefaultHorizontalAxisValueLabelsIsEnabled =  __converter.ChangeType<bool>( __defaultValue );
                    }
                }
                else
                {
                    DefaultHorizontalAxisValueLabelsIsEnabled =  false;
                }
            }

            #line 1 "Type.Property"
            {
                // DefaultAxisAnnotationLabelsIsEnabled is read under its own key, separate from
                // the two value-label switches, and it likewise falls back to false.
                var __value = __store.GetPropertyObject( "DefaultAxisAnnotationLabelsIsEnabled" );
                if (__value != null)
                {
                    if (__value is bool __typedValue)
                    {
                        DefaultAxisAnnotationLabelsIsEnabled = __typedValue;
                    }
                    else
                    {
                        DefaultAxisAnnotationLabelsIsEnabled =  __converter.ChangeType<bool>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults24 && __defaults24.HasDefaultValue( "DefaultAxisAnnotationLabelsIsEnabled" ))
                {
                    var __defaultValue = __defaults24.GetDefaultValue( "DefaultAxisAnnotationLabelsIsEnabled" );
                    if (__defaultValue is bool __typedValue)
                    {
                        DefaultAxisAnnotationLabelsIsEnabled = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        DefaultAxisAnnotationLabelsIsEnabled =  __converter.ChangeType<bool>( __defaultValue );
                    }
                }
                else
                {
                    DefaultAxisAnnotationLabelsIsEnabled =  false;
                }
            }

            #line 1 "Type.Property"
            {
                // A Language stored in another form, such as a name or a number, goes through
                // ChangeType<Language>. How those forms map to Language values is left to the
                // converter.
                var __value = __store.GetPropertyObject( "DataLanguage" );
                if (__value != null)
                {
                    if (__value is Language __typedValue)
                    {
                        DataLanguage = __typedValue;
                    }
                    else
                    {
                        // The converted Language is assigned as returned. No comparison with
                        // LocaleName is made here.
                        DataLanguage =  __converter.ChangeType<Language>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults25 && __defaults25.HasDefaultValue( "DataLanguage" ))
                {
                    var __defaultValue = __defaults25.GetDefaultValue( "DataLanguage" );
                    if (__defaultValue is Language __typedValue)
                    {
                        DataLanguage = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        DataLanguage =  __converter.ChangeType<Language>( __defaultValue );
                    }
                }
                else
                {
                    // The built-in DataLanguage is default(Language), the first or zero value of
                    // that type.
                    DataLanguage =  default(Language);
                }
            }

            #line 1 "Type.Property"
            {
                // AnimateState follows the same pattern for AnimateWhenState. A text form goes
                // through ChangeType<AnimateWhenState>, and the result is assigned without further
                // checks.
                var __value = __store.GetPropertyObject( "AnimateState" );
                if (__value != null)
                {
                    if (__value is AnimateWhenState __typedValue)
                    {
                        AnimateState = __typedValue;
                    }
                    else
                    {
                        AnimateState =  __converter.ChangeType<AnimateWhenState>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults26 && __defaults26.HasDefaultValue( "AnimateState" ))
                {
                    var __defaultValue = __defaults26.GetDefaultValue( "AnimateState" );
                    if (__defaultValue is AnimateWhenState __typedValue)
                    {
                        AnimateState = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        AnimateState =  __converter.ChangeType<AnimateWhenState>( __defaultValue );
                    }
                }
                else
                {
                    // The built-in animation mode is AfterPrevious.
                    AnimateState =  AnimateWhenState.AfterPrevious;
                }
            }

            #line 1 "Type.Property"
            {
                // A stored delay of 0 is non-null and kept. Storing 0 therefore cannot be used to
                // ask for the per-type default; only leaving the key out does that.
                var __value = __store.GetPropertyObject( "AnimationDelay" );
                if (__value != null)
                {
                    if (__value is double __typedValue)
                    {
                        AnimationDelay = __typedValue;
                    }
                    else
                    {
                        AnimationDelay =  __converter.ChangeType<double>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults27 && __defaults27.HasDefaultValue( "AnimationDelay" ))
                {
                    var __defaultValue = __defaults27.GetDefaultValue( "AnimationDelay" );
                    if (__defaultValue is double __typedValue)
                    {
                        AnimationDelay = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        AnimationDelay =  __converter.ChangeType<double>( __defaultValue );
                    }
                }
                else
                {
                    AnimationDelay =  0d;
                }
            }

            #line 1 "Type.Property"
            {
                // No relation between delay, duration and end delay is enforced here. A zero or
                // negative duration is assigned exactly as stored or defaulted.
                var __value = __store.GetPropertyObject( "AnimationDuration" );
                if (__value != null)
                {
                    if (__value is double __typedValue)
                    {
                        AnimationDuration = __typedValue;
                    }
                    else
                    {
                        AnimationDuration =  __converter.ChangeType<double>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults28 && __defaults28.HasDefaultValue( "AnimationDuration" ))
                {
                    var __defaultValue = __defaults28.GetDefaultValue( "AnimationDuration" );
                    if (__defaultValue is double __typedValue)
                    {
                        AnimationDuration = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        AnimationDuration =  __converter.ChangeType<double>( __defaultValue );
                    }
                }
                else
                {
                    // Animation built-ins: 0 delay, a duration of 3 and 0 end delay, in whatever
                    // unit the consumer uses.
                    AnimationDuration =  3d;
                }
            }

            #line 1 "Type.Property"
            {
                // ShowValuesOnHover is independent of ToolTipStyle. ToolTipStyle is loaded as a
                // nested record further down, whatever this flag holds.
                var __value = __store.GetPropertyObject( "ShowValuesOnHover" );
                if (__value != null)
                {
                    if (__value is bool __typedValue)
                    {
                        ShowValuesOnHover = __typedValue;
                    }
                    else
                    {
                        ShowValuesOnHover =  __converter.ChangeType<bool>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults29 && __defaults29.HasDefaultValue( "ShowValuesOnHover" ))
                {
                    var __defaultValue = __defaults29.GetDefaultValue( "ShowValuesOnHover" );
                    if (__defaultValue is bool __typedValue)
                    {
                        ShowValuesOnHover = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        ShowValuesOnHover =  __converter.ChangeType<bool>( __defaultValue );
                    }
                }
                else
                {
                    // ShowValuesOnHover defaults to true.
                    ShowValuesOnHover =  true;
                }
            }

            #line 1 "Type.Property"
            {
                // AnimationEndDelay is read after ShowValuesOnHover rather than beside the other
                // animation values. Each scalar block reads only its own key from the store and
                // defaults, so this position does not change the value it resolves.
                var __value = __store.GetPropertyObject( "AnimationEndDelay" );
                if (__value != null)
                {
                    if (__value is double __typedValue)
                    {
                        AnimationEndDelay = __typedValue;
                    }
                    else
                    {
                        AnimationEndDelay =  __converter.ChangeType<double>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults30 && __defaults30.HasDefaultValue( "AnimationEndDelay" ))
                {
                    var __defaultValue = __defaults30.GetDefaultValue( "AnimationEndDelay" );
                    if (__defaultValue is double __typedValue)
                    {
                        AnimationEndDelay = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        AnimationEndDelay =  __converter.ChangeType<double>( __defaultValue );
                    }
                }
                else
                {
                    AnimationEndDelay =  0d;
                }
            }

            #line 1 "Type.Property"
            {
                // The four indentations read separate keys with no link between them. Example with
                // no per-type defaults: storing only MinimumIndentationLeft 10 gives left 10 and
                // right, top and bottom 0.
                var __value = __store.GetPropertyObject( "MinimumIndentationLeft" );
                if (__value != null)
                {
                    if (__value is double __typedValue)
                    {
                        MinimumIndentationLeft = __typedValue;
                    }
                    else
                    {
                        MinimumIndentationLeft =  __converter.ChangeType<double>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults31 && __defaults31.HasDefaultValue( "MinimumIndentationLeft" ))
                {
                    var __defaultValue = __defaults31.GetDefaultValue( "MinimumIndentationLeft" );
                    if (__defaultValue is double __typedValue)
                    {
                        MinimumIndentationLeft = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        MinimumIndentationLeft =  __converter.ChangeType<double>( __defaultValue );
                    }
                }
                else
                {
                    // All four minimum indentations default to 0.
                    MinimumIndentationLeft =  0d;
                }
            }

            #line 1 "Type.Property"
            {
                // MinimumIndentationRight is not checked against MinimumIndentationLeft or
                // PresentationSizeInUnit. Indentations that together exceed the chart size are
                // still assigned.
                var __value = __store.GetPropertyObject( "MinimumIndentationRight" );
                if (__value != null)
                {
                    if (__value is double __typedValue)
                    {
                        MinimumIndentationRight = __typedValue;
                    }
                    else
                    {
                        MinimumIndentationRight =  __converter.ChangeType<double>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults32 && __defaults32.HasDefaultValue( "MinimumIndentationRight" ))
                {
                    var __defaultValue = __defaults32.GetDefaultValue( "MinimumIndentationRight" );
                    if (__defaultValue is double __typedValue)
                    {
                        MinimumIndentationRight = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        MinimumIndentationRight =  __converter.ChangeType<double>( __defaultValue );
                    }
                }
                else
                {
                    MinimumIndentationRight =  0d;
                }
            }

            #line 1 "Type.Property"
            {
                // Negative indentations are not rejected here. Any double the store, a default or
                // the converter yields is assigned.
                var __value = __store.GetPropertyObject( "MinimumIndentationTop" );
                if (__value != null)
                {
                    if (__value is double __typedValue)
                    {
                        MinimumIndentationTop = __typedValue;
                    }
                    else
                    {
                        MinimumIndentationTop =  __converter.ChangeType<double>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults33 && __defaults33.HasDefaultValue( "MinimumIndentationTop" ))
                {
                    var __defaultValue = __defaults33.GetDefaultValue( "MinimumIndentationTop" );
                    if (__defaultValue is double __typedValue)
                    {
                        MinimumIndentationTop = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        MinimumIndentationTop =  __converter.ChangeType<double>( __defaultValue );
                    }
                }
                else
                {
                    MinimumIndentationTop =  0d;
                }
            }

            #line 1 "Type.Property"
            {
                // The bottom indentation is the last plain double before the size-related
                // settings, and it resolves exactly like the other three.
                var __value = __store.GetPropertyObject( "MinimumIndentationBottom" );
                if (__value != null)
                {
                    if (__value is double __typedValue)
                    {
                        MinimumIndentationBottom = __typedValue;
                    }
                    else
                    {
                        MinimumIndentationBottom =  __converter.ChangeType<double>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults34 && __defaults34.HasDefaultValue( "MinimumIndentationBottom" ))
                {
                    var __defaultValue = __defaults34.GetDefaultValue( "MinimumIndentationBottom" );
                    if (__defaultValue is double __typedValue)
                    {
                        MinimumIndentationBottom = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        MinimumIndentationBottom =  __converter.ChangeType<double>( __defaultValue );
                    }
                }
                else
                {
                    MinimumIndentationBottom =  0d;
                }
            }

            #line 1 "Type.Property"
            {
                // Unit, PresentationSizeInUnit and IsFixedSize are the scalars whose built-in
                // value comes from the converter's CreateType rather than a literal. Swapping the
                // converter therefore changes what a chart with nothing stored gets for these
                // three.
                var __value = __store.GetPropertyObject( "Unit" );
                if (__value != null)
                {
                    if (__value is ChartSizeUnit __typedValue)
                    {
                        Unit = __typedValue;
                    }
                    else
                    {
                        // Text or any other non-ChartSizeUnit form stored for Unit is converted by
                        // ChangeType<ChartSizeUnit>.
                        Unit =  __converter.ChangeType<ChartSizeUnit>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults35 && __defaults35.HasDefaultValue( "Unit" ))
                {
                    var __defaultValue = __defaults35.GetDefaultValue( "Unit" );
                    if (__defaultValue is ChartSizeUnit __typedValue)
                    {
                        Unit = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        Unit =  __converter.ChangeType<ChartSizeUnit>( __defaultValue );
                    }
                }
                else
                {
                    // The built-in Unit comes from the converter's CreateType rather than a
                    // literal, so the converter decides the initial value. The cast throws if
                    // CreateType returns null or another type.
                    Unit =  (ChartSizeUnit)__converter.CreateType( typeof(ChartSizeUnit) );
                }
            }

            #line 1 "Type.Property"
            {
                // PresentationSizeInUnit is read from its own key and is not checked against Unit.
                // A stored size is kept even when Unit came from a default or from CreateType.
                var __value = __store.GetPropertyObject( "PresentationSizeInUnit" );
                if (__value != null)
                {
                    if (__value is Size __typedValue)
                    {
                        PresentationSizeInUnit = __typedValue;
                    }
                    else
                    {
                        // A size stored in another form, such as text, goes through
                        // ChangeType<Size>. Width and height are not validated here.
                        PresentationSizeInUnit =  __converter.ChangeType<Size>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults36 && __defaults36.HasDefaultValue( "PresentationSizeInUnit" ))
                {
                    var __defaultValue = __defaults36.GetDefaultValue( "PresentationSizeInUnit" );
                    if (__defaultValue is Size __typedValue)
                    {
                        PresentationSizeInUnit = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        PresentationSizeInUnit =  __converter.ChangeType<Size>( __defaultValue );
                    }
                }
                else
                {
                    // The built-in PresentationSizeInUnit also comes from CreateType, which must
                    // return a boxed Size.
                    PresentationSizeInUnit =  (Size)__converter.CreateType( typeof(Size) );
                }
            }

            #line 1 "Type.Property"
            {
                // A stored IsFixedSize is kept as is. When it is neither stored nor defaulted, the
                // value depends only on what CreateType returns for bool.
                var __value = __store.GetPropertyObject( "IsFixedSize" );
                if (__value != null)
                {
                    if (__value is bool __typedValue)
                    {
                        IsFixedSize = __typedValue;
                    }
                    else
                    {
                        IsFixedSize =  __converter.ChangeType<bool>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults37 && __defaults37.HasDefaultValue( "IsFixedSize" ))
                {
                    var __defaultValue = __defaults37.GetDefaultValue( "IsFixedSize" );
                    if (__defaultValue is bool __typedValue)
                    {
                        IsFixedSize = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        IsFixedSize =  __converter.ChangeType<bool>( __defaultValue );
                    }
                }
                else
                {
                    // The built-in IsFixedSize also comes from CreateType, which must return a
                    // boxed bool.
                    IsFixedSize =  (bool)__converter.CreateType( typeof(bool) );
                }
            }

            #line 1 "Type.Property"
            {
                // A stored false overrides the built-in true. Only a null lookup reaches the
                // per-type default and then the built-in.
                var __value = __store.GetPropertyObject( "ShowLabels" );
                if (__value != null)
                {
                    if (__value is bool __typedValue)
                    {
                        ShowLabels = __typedValue;
                    }
                    else
                    {
                        ShowLabels =  __converter.ChangeType<bool>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults38 && __defaults38.HasDefaultValue( "ShowLabels" ))
                {
                    var __defaultValue = __defaults38.GetDefaultValue( "ShowLabels" );
                    if (__defaultValue is bool __typedValue)
                    {
                        ShowLabels = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        ShowLabels =  __converter.ChangeType<bool>( __defaultValue );
                    }
                }
                else
                {
                    // ShowLabels defaults to true, while IsLegacyShowLabels defaults to false.
                    ShowLabels =  true;
                }
            }

            #line 1 "Type.Property"
            {
                // IsLegacyShowLabels and ShowLabels are assigned separately. Nothing in this
                // method reconciles them, so any combination of the two can result from a load.
                var __value = __store.GetPropertyObject( "IsLegacyShowLabels" );
                if (__value != null)
                {
                    if (__value is bool __typedValue)
                    {
                        IsLegacyShowLabels = __typedValue;
                    }
                    else
                    {
                        IsLegacyShowLabels =  __converter.ChangeType<bool>( __value );
                    }
                }
                else if (this is IPropertyDefault __defaults39 && __defaults39.HasDefaultValue( "IsLegacyShowLabels" ))
                {
                    var __defaultValue = __defaults39.GetDefaultValue( "IsLegacyShowLabels" );
                    if (__defaultValue is bool __typedValue)
                    {
                        IsLegacyShowLabels = __typedValue;
                    }
                    else if (__defaultValue != null)
                    {
                        IsLegacyShowLabels =  __converter.ChangeType<bool>( __defaultValue );
                    }
                }
                else
                {
                    IsLegacyShowLabels =  false;
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                // ActivatedVariableIds is only reloaded when an instance already exists. If the
                // property is null, nothing is created, unlike the scale and title blocks below. A
                // missing stored subtree loads from an empty tree, which lets the nested record
                // fall back to its own defaults.
                var __store1 = __store.GetPropertyObject("ActivatedVariableIds") as ImmutableSearchTree<string, object>;
                // __store1 is null both when the key is absent and when the stored value is not an
                // ImmutableSearchTree, for example a flat string. Either way, an existing record
                // reloads from the empty tree.
                var __value1 = ActivatedVariableIds;
                if (__value1 != null)
                {
                    // The channel built here pairs the key with the subtree for this one call.
                    // LoadRecord receives the existing instance, so the property keeps the same
                    // object.
                    new AnalysisChannelProperties( "ActivatedVariableIds", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
            }

            #line 1 "Type.Property"
            {
                // Background is a GradientColor that can be stored as a nested tree. When no tree
                // is stored, it comes from the per-type default or from the built-in colour name.
                // Either way, the flat BackgroundColor value is then folded in through
                // ApplyLegacy.
                var __storeTree = __store.GetPropertyObject( "Background" ) as ImmutableSearchTree<string, object>;
                // Unlike the nested records further down, an existing Background is never reloaded
                // in place. Every path builds or obtains a record and then assigns it, so a
                // previous GradientColor object is replaced rather than updated.
                GradientColor __record = null;
                // With no stored tree, the per-type default or the built-in colour name is used.
                // If the per-type default exists but is null, the record stays null, and
                // Background keeps its current value.
                if (__storeTree == null)
                {
                    // A Background entry stored in flat form instead of as a tree fails the as
                    // cast. It then counts as "no tree", and this branch takes the per-type
                    // default or the built-in colour name instead.
                    if (this is IPropertyDefault __defaults40 && __defaults40.HasDefaultValue( "Background" ))
                    {
                        var __value = __defaults40.GetDefaultValue( "Background" );
                        // A default GradientColor is taken by reference and handed to ApplyLegacy
                        // below. Whatever ApplyLegacy returns is what Background finally receives.
                        if (__value is GradientColor __typedValue)
                        {
                            __record = __typedValue;
                        }
                        else if (__value != null)
                        {
                            // A default in another form, such as a colour name, is converted to a
                            // GradientColor before ApplyLegacy sees it.
                            __record =  __converter.ChangeType<GradientColor>( __value );
                        }
                    }
                    else
                    {
                        // The built-in gradient is produced by ChangeType<GradientColor> from a
                        // colour name. The converter must therefore accept plain names for
                        // GradientColor as well as for Color.
                        __record =  __converter.ChangeType<GradientColor>( "White" );
                    }
                }
                else
                {
                    // The channel pairs the key Background with the stored tree and is passed to
                    // Create. The factory therefore sees the stored data before it chooses what to
                    // build.
                    var __channel = new AnalysisChannelProperties( "Background", __storeTree );
                    // The factory may return null. In that case nothing is loaded from the tree,
                    // and Background is left as it was.
                    __record = (GradientColor) __factory.Create( typeof(GradientColor), "Background", __channel );
                    if (__record != null)
                    {
                        // LoadRecord fills the new record from the tree before ApplyLegacy runs,
                        // so the colour merge below works on the loaded gradient rather than a
                        // blank one.
                        __channel.LoadRecord<GradientColor>( __record, __converter, __factory );
                    }
                }
                
                // BackgroundColor is resolved again here, with the same three tiers as the scalar
                // above, rather than read from the BackgroundColor property. The gradient
                // therefore depends only on stored and default data, not on the order in which
                // these blocks run.
                if (__record != null)
                {
                    // Worked trace: a tree is stored, BackgroundColor is absent and there are no
                    // per-type defaults. The record is created and loaded from the tree, __value
                    // becomes the string White, ChangeType<Color> turns it into a Color, and
                    // ApplyLegacy combines that colour with the loaded record before Background is
                    // assigned.
                    var __value = __store.GetPropertyObject( "BackgroundColor" );
                    if (__value == null)
                    {
                        if (this is IPropertyDefault __defaults41 && __defaults41.HasDefaultValue( "BackgroundColor" ))
                        {
                            // A per-type default read here can be a Color or any form the
                            // converter accepts. It is converted further down, exactly like a
                            // stored value.
                            __value = __defaults41.GetDefaultValue( "BackgroundColor" );
                        }
                        else
                        {
                            // This built-in fallback has to match the one used for the
                            // BackgroundColor property. If the two differ, the gradient and the
                            // flat colour would disagree when nothing is stored.
                            __value = "White";
                        }
                    }
                    
                    // This can only be null when the per-type default for BackgroundColor is
                    // itself null. In that case ApplyLegacy is skipped and the record is used
                    // unchanged.
                    if (__value != null)
                    {
                        Color __colorValue;
                        if (__value is Color __typedValue)
                        {
                            __colorValue = __typedValue;
                        }
                        else
                        {
                            // Text such as a colour name goes through the same ChangeType<Color>
                            // call as in the BackgroundColor block, so both places treat the same
                            // input the same way.
                            __colorValue =  __converter.ChangeType<Color>( __value );
                        }
                        // ApplyLegacy returns the record to use. The result is assigned back, so a
                        // different instance may replace the one created above.
                        __record = GradientColor.ApplyLegacy( __colorValue, __record );
                    }
                }
                
                // A null record never overwrites Background. Failed creation or a null default
                // therefore leaves the previous value in place.
                if (__record != null) 
                {
                    // Background is assigned only after ApplyLegacy, so anything watching the
                    // property receives the combined record, never the record before the merge.
                    Background = __record;
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                // Nested records follow one pattern. An existing instance is reloaded in place.
                // Otherwise the factory creates one for this key, and it is assigned only if
                // creation succeeded. A missing subtree is replaced by an empty tree, so the
                // nested record still runs its own default resolution and does not keep stale
                // values.
                var __store1 = __store.GetPropertyObject("HorizontalScale") as ImmutableSearchTree<string, object>;
                // Reading HorizontalScale first decides whether the existing record is kept.
                // Reloading in place keeps the object's identity, so other holders of the same
                // object see the new values.
                var __value1 = HorizontalScale;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "HorizontalScale", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    // The channel is built before the factory call because Create receives it, so
                    // the factory can see the stored data when choosing or initialising the
                    // instance.
                    var __channel = new AnalysisChannelProperties( "HorizontalScale", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    // The explicit cast throws if the factory returns a non-null object of another
                    // type. Only null counts as declined creation, and it leaves HorizontalScale
                    // null after the load.
                    var __record = (TimeAxisProperties) __factory.Create( typeof(TimeAxisProperties), "HorizontalScale", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<TimeAxisProperties>( __record, __converter, __factory );
                        // Assignment comes after LoadRecord, so property-change listeners see a
                        // fully loaded record rather than an empty one.
                        HorizontalScale = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("HorizontalValueScale") as ImmutableSearchTree<string, object>;
                // HorizontalValueScale is a ValueAxisProperties, separate from the
                // TimeAxisProperties in HorizontalScale. Both are loaded or created on every load,
                // each from its own subtree.
                var __value1 = HorizontalValueScale;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "HorizontalValueScale", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "HorizontalValueScale", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    // Create receives the type and the key together. MainScale and AlternateScale
                    // request the same type, so only the key tells a factory which of the three
                    // value scales it is building.
                    var __record = (ValueAxisProperties) __factory.Create( typeof(ValueAxisProperties), "HorizontalValueScale", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<ValueAxisProperties>( __record, __converter, __factory );
                        HorizontalValueScale = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("MainScale") as ImmutableSearchTree<string, object>;
                // MainScale and AlternateScale use separate subtrees. Nothing here copies settings
                // from one to the other, or from either of them to HorizontalValueScale.
                var __value1 = MainScale;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "MainScale", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "MainScale", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    var __record = (ValueAxisProperties) __factory.Create( typeof(ValueAxisProperties), "MainScale", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<ValueAxisProperties>( __record, __converter, __factory );
                        MainScale = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("AlternateScale") as ImmutableSearchTree<string, object>;
                // If AlternateScale is null and Create returns null, the property stays null after
                // an otherwise complete load. The same holds for every factory-created record
                // below.
                var __value1 = AlternateScale;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "AlternateScale", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "AlternateScale", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    var __record = (ValueAxisProperties) __factory.Create( typeof(ValueAxisProperties), "AlternateScale", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<ValueAxisProperties>( __record, __converter, __factory );
                        AlternateScale = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("MainTitle") as ImmutableSearchTree<string, object>;
                // MainTitle and Subtitle are separate records with separate keys. Storing a
                // MainTitle subtree has no effect on Subtitle, which then loads from its own
                // subtree or from the empty tree.
                var __value1 = MainTitle;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "MainTitle", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "MainTitle", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    var __record = (MainTitleProperties) __factory.Create( typeof(MainTitleProperties), "MainTitle", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<MainTitleProperties>( __record, __converter, __factory );
                        MainTitle = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("Subtitle") as ImmutableSearchTree<string, object>;
                var __value1 = Subtitle;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "Subtitle", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "Subtitle", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    // SubtitleProperties is requested under the key Subtitle. If the factory
                    // returns an unrelated type, the cast throws and the whole load ends at this
                    // point.
                    var __record = (SubtitleProperties) __factory.Create( typeof(SubtitleProperties), "Subtitle", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<SubtitleProperties>( __record, __converter, __factory );
                        Subtitle = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("Legend") as ImmutableSearchTree<string, object>;
                // The Legend record is loaded independently of DefaultLegendText above. That
                // scalar template is not passed into this record here.
                var __value1 = Legend;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "Legend", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "Legend", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    var __record = (LegendProperties) __factory.Create( typeof(LegendProperties), "Legend", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<LegendProperties>( __record, __converter, __factory );
                        Legend = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("GraphArea") as ImmutableSearchTree<string, object>;
                // GraphArea follows the same reload-or-create path. With no stored GraphArea
                // subtree and a null property, the factory's new record loads from the empty tree.
                var __value1 = GraphArea;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "GraphArea", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "GraphArea", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    var __record = (GraphAreaProperties) __factory.Create( typeof(GraphAreaProperties), "GraphArea", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<GraphAreaProperties>( __record, __converter, __factory );
                        GraphArea = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("Copyright") as ImmutableSearchTree<string, object>;
                var __value1 = Copyright;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "Copyright", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "Copyright", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    var __record = (CopyrightProperties) __factory.Create( typeof(CopyrightProperties), "Copyright", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<CopyrightProperties>( __record, __converter, __factory );
                        Copyright = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("ToolTipStyle") as ImmutableSearchTree<string, object>;
                // ToolTipStyle is loaded whatever ShowValuesOnHover holds, so a style record
                // exists even when hover values are switched off.
                var __value1 = ToolTipStyle;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "ToolTipStyle", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "ToolTipStyle", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    var __record = (ToolTipStyleProperties) __factory.Create( typeof(ToolTipStyleProperties), "ToolTipStyle", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<ToolTipStyleProperties>( __record, __converter, __factory );
                        ToolTipStyle = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("TemplateTextBoxOrnamentProperties") as ImmutableSearchTree<string, object>;
                // The four ornament templates all use TemplateOrnamentProperties. Only the key,
                // given both to the channel and to Create, tells them apart, so a factory that
                // looks only at the type receives four identical requests.
                var __value1 = TemplateTextBoxOrnamentProperties;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "TemplateTextBoxOrnamentProperties", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "TemplateTextBoxOrnamentProperties", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    var __record = (TemplateOrnamentProperties) __factory.Create( typeof(TemplateOrnamentProperties), "TemplateTextBoxOrnamentProperties", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<TemplateOrnamentProperties>( __record, __converter, __factory );
                        TemplateTextBoxOrnamentProperties = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("TemplateLineOrnamentProperties") as ImmutableSearchTree<string, object>;
                // Example: a store with a TemplateLineOrnamentProperties subtree but none for
                // arrows fills the line template from its tree, while the arrow template loads
                // from the empty tree.
                var __value1 = TemplateLineOrnamentProperties;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "TemplateLineOrnamentProperties", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "TemplateLineOrnamentProperties", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    var __record = (TemplateOrnamentProperties) __factory.Create( typeof(TemplateOrnamentProperties), "TemplateLineOrnamentProperties", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<TemplateOrnamentProperties>( __record, __converter, __factory );
                        TemplateLineOrnamentProperties = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("TemplateArrowOrnamentProperties") as ImmutableSearchTree<string, object>;
                // The arrow template reads only its own key. A subtree stored under another
                // ornament key never reaches it.
                var __value1 = TemplateArrowOrnamentProperties;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "TemplateArrowOrnamentProperties", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "TemplateArrowOrnamentProperties", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    var __record = (TemplateOrnamentProperties) __factory.Create( typeof(TemplateOrnamentProperties), "TemplateArrowOrnamentProperties", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<TemplateOrnamentProperties>( __record, __converter, __factory );
                        TemplateArrowOrnamentProperties = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("TemplateCircleOrnamentProperties") as ImmutableSearchTree<string, object>;
                // The circle template is the last of the four ornament slots and behaves exactly
                // like the others; the key selects both the subtree and the name passed to Create.
                var __value1 = TemplateCircleOrnamentProperties;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "TemplateCircleOrnamentProperties", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "TemplateCircleOrnamentProperties", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    var __record = (TemplateOrnamentProperties) __factory.Create( typeof(TemplateOrnamentProperties), "TemplateCircleOrnamentProperties", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<TemplateOrnamentProperties>( __record, __converter, __factory );
                        TemplateCircleOrnamentProperties = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("TemplateLineAxisAnnotationProperties") as ImmutableSearchTree<string, object>;
                // TemplateLineAxisAnnotationProperties and
                // TemplateAxisAnnotationValueLabelProperties are different types with different
                // keys, and each is loaded from its own subtree.
                var __value1 = TemplateLineAxisAnnotationProperties;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "TemplateLineAxisAnnotationProperties", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "TemplateLineAxisAnnotationProperties", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    var __record = (TemplateAxisAnnotationProperties) __factory.Create( typeof(TemplateAxisAnnotationProperties), "TemplateLineAxisAnnotationProperties", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<TemplateAxisAnnotationProperties>( __record, __converter, __factory );
                        TemplateLineAxisAnnotationProperties = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("TemplateAxisAnnotationValueLabelProperties") as ImmutableSearchTree<string, object>;
                var __value1 = TemplateAxisAnnotationValueLabelProperties;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "TemplateAxisAnnotationValueLabelProperties", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "TemplateAxisAnnotationValueLabelProperties", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    // Here the key and the requested type share the same name,
                    // TemplateAxisAnnotationValueLabelProperties, unlike the ornament slots that
                    // share one type across four keys.
                    var __record = (TemplateAxisAnnotationValueLabelProperties) __factory.Create( typeof(TemplateAxisAnnotationValueLabelProperties), "TemplateAxisAnnotationValueLabelProperties", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<TemplateAxisAnnotationValueLabelProperties>( __record, __converter, __factory );
                        TemplateAxisAnnotationValueLabelProperties = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("TemplateObservationLabelProperties") as ImmutableSearchTree<string, object>;
                // This template record is separate from the scalar DefaultObservationLabelText.
                // Neither is derived from the other in this method.
                var __value1 = TemplateObservationLabelProperties;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "TemplateObservationLabelProperties", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "TemplateObservationLabelProperties", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    var __record = (TemplateObservationLabelProperties) __factory.Create( typeof(TemplateObservationLabelProperties), "TemplateObservationLabelProperties", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<TemplateObservationLabelProperties>( __record, __converter, __factory );
                        TemplateObservationLabelProperties = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("TemplateRangePaintProperties") as ImmutableSearchTree<string, object>;
                // TemplateRangePaintProperties is a template record loaded under its own key. It
                // is separate from the RangePaint record that comes later.
                var __value1 = TemplateRangePaintProperties;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "TemplateRangePaintProperties", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "TemplateRangePaintProperties", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    var __record = (TemplateRangePaintProperties) __factory.Create( typeof(TemplateRangePaintProperties), "TemplateRangePaintProperties", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<TemplateRangePaintProperties>( __record, __converter, __factory );
                        TemplateRangePaintProperties = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("TemplateGraphProperties1") as ImmutableSearchTree<string, object>;
                // Eight graph template slots follow, TemplateGraphProperties1 to
                // TemplateGraphProperties8, each a TemplateGraphProperties with its own key. A
                // subtree stored for one slot never fills another.
                var __value1 = TemplateGraphProperties1;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "TemplateGraphProperties1", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "TemplateGraphProperties1", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    var __record = (TemplateGraphProperties) __factory.Create( typeof(TemplateGraphProperties), "TemplateGraphProperties1", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<TemplateGraphProperties>( __record, __converter, __factory );
                        TemplateGraphProperties1 = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("TemplateGraphProperties2") as ImmutableSearchTree<string, object>;
                // Example: a store with subtrees only for slots 1 and 3. Slots 1 and 3 load from
                // their trees, while slot 2 and slots 4 to 8 load from the empty tree, whether
                // reloaded in place or newly created.
                var __value1 = TemplateGraphProperties2;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "TemplateGraphProperties2", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "TemplateGraphProperties2", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    var __record = (TemplateGraphProperties) __factory.Create( typeof(TemplateGraphProperties), "TemplateGraphProperties2", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<TemplateGraphProperties>( __record, __converter, __factory );
                        TemplateGraphProperties2 = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("TemplateGraphProperties3") as ImmutableSearchTree<string, object>;
                // Slot 3 requests TemplateGraphProperties under the key TemplateGraphProperties3.
                // A factory can tell the graph slots apart only by that key.
                var __value1 = TemplateGraphProperties3;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "TemplateGraphProperties3", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "TemplateGraphProperties3", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    var __record = (TemplateGraphProperties) __factory.Create( typeof(TemplateGraphProperties), "TemplateGraphProperties3", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<TemplateGraphProperties>( __record, __converter, __factory );
                        TemplateGraphProperties3 = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("TemplateGraphProperties4") as ImmutableSearchTree<string, object>;
                // Slot 4 is created only when the property is null. An existing slot 4 record is
                // reloaded even when the store has no key for it.
                var __value1 = TemplateGraphProperties4;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "TemplateGraphProperties4", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "TemplateGraphProperties4", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    var __record = (TemplateGraphProperties) __factory.Create( typeof(TemplateGraphProperties), "TemplateGraphProperties4", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<TemplateGraphProperties>( __record, __converter, __factory );
                        TemplateGraphProperties4 = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("TemplateGraphProperties5") as ImmutableSearchTree<string, object>;
                // If the factory declines slot 5, only this slot stays null. The other slots are
                // unaffected, and each one makes its own Create call.
                var __value1 = TemplateGraphProperties5;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "TemplateGraphProperties5", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "TemplateGraphProperties5", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    var __record = (TemplateGraphProperties) __factory.Create( typeof(TemplateGraphProperties), "TemplateGraphProperties5", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<TemplateGraphProperties>( __record, __converter, __factory );
                        TemplateGraphProperties5 = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("TemplateGraphProperties6") as ImmutableSearchTree<string, object>;
                // Slot 6 follows the same pattern. The cast throws if Create returns something
                // other than a TemplateGraphProperties.
                var __value1 = TemplateGraphProperties6;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "TemplateGraphProperties6", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "TemplateGraphProperties6", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    var __record = (TemplateGraphProperties) __factory.Create( typeof(TemplateGraphProperties), "TemplateGraphProperties6", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<TemplateGraphProperties>( __record, __converter, __factory );
                        TemplateGraphProperties6 = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("TemplateGraphProperties7") as ImmutableSearchTree<string, object>;
                // Slot 7 reads only its own key, so removing slot 7 data from the store resets it
                // through the empty tree rather than copying slot 6 or slot 8.
                var __value1 = TemplateGraphProperties7;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "TemplateGraphProperties7", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "TemplateGraphProperties7", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    var __record = (TemplateGraphProperties) __factory.Create( typeof(TemplateGraphProperties), "TemplateGraphProperties7", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<TemplateGraphProperties>( __record, __converter, __factory );
                        TemplateGraphProperties7 = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("TemplateGraphProperties8") as ImmutableSearchTree<string, object>;
                // Slot 8 is the last graph template and the last record of the reload-or-create
                // kind before the two collections that are only ever reloaded.
                var __value1 = TemplateGraphProperties8;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "TemplateGraphProperties8", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "TemplateGraphProperties8", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    var __record = (TemplateGraphProperties) __factory.Create( typeof(TemplateGraphProperties), "TemplateGraphProperties8", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<TemplateGraphProperties>( __record, __converter, __factory );
                        TemplateGraphProperties8 = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                // Like ActivatedVariableIds, OrnamentCollection and AxisAnnotationCollection are
                // only reloaded when they already exist. A null collection stays null.
                var __store1 = __store.GetPropertyObject("OrnamentCollection") as ImmutableSearchTree<string, object>;
                // An existing OrnamentCollection is reloaded from its subtree. How items inside it
                // are matched, added or removed is decided by LoadRecord for that type, not by
                // this method.
                var __value1 = OrnamentCollection;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "OrnamentCollection", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("AxisAnnotationCollection") as ImmutableSearchTree<string, object>;
                // AxisAnnotationCollection is handled the same way: it is reloaded in place when
                // present and left null when absent, since no factory call is made for it.
                var __value1 = AxisAnnotationCollection;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "AxisAnnotationCollection", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("RangePaint") as ImmutableSearchTree<string, object>;
                // Unlike the two collections above, RangePaint is created through the factory when
                // null, as a RangePaintCollectionProperties.
                var __value1 = RangePaint;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "RangePaint", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "RangePaint", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    var __record = (RangePaintCollectionProperties) __factory.Create( typeof(RangePaintCollectionProperties), "RangePaint", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<RangePaintCollectionProperties>( __record, __converter, __factory );
                        RangePaint = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                // Panes is handled like the other nested records. When it is absent, a
                // PaneCollectionProperties is created through the factory.
                var __store1 = __store.GetPropertyObject("Panes") as ImmutableSearchTree<string, object>;
                // The scalar PaneIndex, PaneHeight and PaneMargin loaded above are not passed into
                // the Panes record here. Panes loads only from its own subtree.
                var __value1 = Panes;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "Panes", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "Panes", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    var __record = (PaneCollectionProperties) __factory.Create( typeof(PaneCollectionProperties), "Panes", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<PaneCollectionProperties>( __record, __converter, __factory );
                        Panes = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("FrequencyNameProperties") as ImmutableSearchTree<string, object>;
                // The key FrequencyNameProperties is passed together with the type
                // LocalizedFrequencyNameProperties, so here the key is the property name and not
                // the type name.
                var __value1 = FrequencyNameProperties;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "FrequencyNameProperties", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "FrequencyNameProperties", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    var __record = (LocalizedFrequencyNameProperties) __factory.Create( typeof(LocalizedFrequencyNameProperties), "FrequencyNameProperties", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<LocalizedFrequencyNameProperties>( __record, __converter, __factory );
                        FrequencyNameProperties = __record;
                    }
                }
            }

            #line 1 "Type.PropertyNestedItems"
            {
                var __store1 = __store.GetPropertyObject("MagnitudeNameProperties") as ImmutableSearchTree<string, object>;
                // MagnitudeNameProperties is the last nested record before the graph-group sync,
                // and its key and its type share the same name.
                var __value1 = MagnitudeNameProperties;
                if (__value1 != null)
                {
                    new AnalysisChannelProperties( "MagnitudeNameProperties", __store1 ?? ImmutableSearchTree<string, object>.Empty ).LoadRecord( __value1, __converter, __factory );
                }
                else
                {
                    var __channel = new AnalysisChannelProperties( "MagnitudeNameProperties", __store1 ?? ImmutableSearchTree<string, object>.Empty );
                    var __record = (MagnitudeNameProperties) __factory.Create( typeof(MagnitudeNameProperties), "MagnitudeNameProperties", __channel );
                    if (__record != null)
                    {
                        __channel.LoadRecord<MagnitudeNameProperties>( __record, __converter, __factory );
                        MagnitudeNameProperties = __record;
                    }
                }
            }

            #line 1 "Type.RecordCollection"
            {
                // Syncs the graph-group collection with the store's channels, keyed by
                // AnalysisChannelId. Existing records are reloaded in place, channels without a
                // record get a new one, and records whose id no longer appears in the store are
                // removed. If Channels is null, the whole sync is skipped and nothing is created.
                var __collection = Channels;
                // Example: the collection holds records with ids A and B, and the store has
                // channels B and C. The lookup starts as {A, B}. B is reloaded and taken out of
                // it; C is created, given id C and added if allowed; A is left over and removed
                // unless ShouldDelete refuses. The result holds B and C.
                if (__collection != null)
                {
                    // This is a lookup of existing records by id. If two records share an id, the
                    // later one wins the slot. The earlier one is then neither reloaded nor
                    // considered for removal, and it stays in the collection untouched.
                    var __collectionDictionary = new Dictionary<string, TimeChartGraphGroupProperties>();
                    // Only existing items with a non-null AnalysisChannelId are indexed. The
                    // dictionary is complete before any channel is processed, so records added
                    // during this sync are never candidates for removal in the same sync.
                    foreach (var __collectionItem in __collection)
                    {	
                        var __collectionKey = __collectionItem.AnalysisChannelId;
                        // Records with a null id never enter the lookup. They are therefore never
                        // reloaded and never removed by this sync.
                        if (__collectionKey != null)
                        {
                            {
                                // The indexer overwrites an earlier entry instead of throwing as
                                // Add would, so a repeated id does not stop the load.
                                __collectionDictionary[__collectionKey] = __collectionItem;
                            }
                        }
                    }

                    // Store channels are visited in their stored order, so new records are passed
                    // to Add in that order. Existing records are not moved, so the final order of
                    // the collection need not match the store.
                    foreach (var __channel in __store.Channels)
                    {
                        // Channel ids are the lookup keys and must not be null.
                        // Dictionary.TryGetValue throws ArgumentNullException for a null key,
                        // which would end the whole load.
                        var __recordKey = __channel.Id;
                        // A matched record is reloaded in place, so references held elsewhere stay
                        // valid.
                        if (__collectionDictionary.TryGetValue(__recordKey, out var __record))
                        {
                            __channel.LoadRecord<TimeChartGraphGroupProperties>( __record, __converter, __factory );
                            // Taking the id out of the lookup marks the record as still present in
                            // the store, so the removal pass below skips it. It also means a
                            // second store channel with the same id no longer matches, and gets a
                            // fresh record of its own.
                            __collectionDictionary.Remove(__recordKey);
                        }
                        else
                        {
                            // A channel with no matching record gets a new one from the factory. A
                            // null result means the factory declined, and the channel is skipped.
                            var __newRecord = (TimeChartGraphGroupProperties) __factory.Create( typeof(TimeChartGraphGroupProperties), __recordKey, __channel );
                            // The cast to TimeChartGraphGroupProperties throws if the factory
                            // returns another type. Only null is treated as declined creation.
                            if (__newRecord != null)
                            {
                                // Loading happens before the id is set and before ShouldAdd is
                                // asked, so the hook sees a fully loaded record that already
                                // carries the channel's id.
                                __channel.LoadRecord<TimeChartGraphGroupProperties>( __newRecord, __converter, __factory );
                                // The id is set after LoadRecord, so the channel's key is what the
                                // record ends up with even if the loaded data held a different
                                // value.
                                __newRecord.AnalysisChannelId = __recordKey;
                                // A missing ShouldAdd hook means every new record is added. When
                                // the hook is present it can veto the addition, and the loaded
                                // record is then discarded.
                                if (__factory.ShouldAdd == null || __factory.ShouldAdd( __recordKey, __newRecord ))
                                {
                                    // A record refused by ShouldAdd has already been created and
                                    // loaded, and it is dropped. Nothing records the refusal, so a
                                    // later load with the same channel calls Create and ShouldAdd
                                    // again.
                                    __collection.Add( __newRecord );
                                }
                            }
                        }
                    }

                    // Whatever is left in the lookup matched no store channel. Each is removed
                    // unless a ShouldDelete hook is present and returns false.
                    foreach (var __record in __collectionDictionary.Values)
                    {
                        // The removal loop enumerates the dictionary's values, not __collection.
                        // Calling Remove therefore does not change the sequence being enumerated.
                        if (__factory.ShouldDelete == null || __factory.ShouldDelete( __record ))
                        {
                            // A record kept because ShouldDelete returned false was not reloaded
                            // in this pass, so it keeps the values it had before this load.
                            __collection.Remove( __record );
                        }
                    }
                }
            }

            #line 1 "Type.Property"
            {
                // The *Source properties have no default tier. When the key is absent they are
                // always reset to null, so a value from an earlier load never survives.
                var __value = __store.GetPropertyObject( "PaneIndexSource" );
                // PaneIndexSource is read from its own key. It is not derived from PaneIndex or
                // from the tier PaneIndex came from, so a stored PaneIndex with no PaneIndexSource
                // still gives null here.
                if (__value != null)
                {
                    // A stored value that is not already a string goes through the converter, just
                    // like the typed properties.
                    if (__value is string __typedValue)
                    {
                        PaneIndexSource = __typedValue;
                    }
                    else
                    {
                        // A non-string value under a Source key, such as a number, is turned into
                        // text by ChangeType<string>, just as for the string settings above.
                        PaneIndexSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    PaneIndexSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                // Example: a store with PaneHeightSource "x" but no PaneHeight key gives
                // PaneHeightSource "x", while PaneHeight itself still resolves through its default
                // tiers.
                var __value = __store.GetPropertyObject( "PaneHeightSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        PaneHeightSource = __typedValue;
                    }
                    else
                    {
                        PaneHeightSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    PaneHeightSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                // BorderColorSource never calls HasDefaultValue. A per-type default registered
                // under the name BorderColorSource is therefore never consulted during the load.
                var __value = __store.GetPropertyObject( "BorderColorSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        BorderColorSource = __typedValue;
                    }
                    else
                    {
                        BorderColorSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    BorderColorSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                // A stored empty string under DefaultFontFamilySource is non-null and stays empty.
                // Only a null lookup turns the property into null.
                var __value = __store.GetPropertyObject( "DefaultFontFamilySource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        DefaultFontFamilySource = __typedValue;
                    }
                    else
                    {
                        DefaultFontFamilySource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    DefaultFontFamilySource = null;
                }
            }

            #line 1 "Type.Property"
            {
                // Example across two loads of one instance: the first store holds
                // DefaultGraphMarginSource "a", the second holds nothing under that key. After the
                // second load the property is null, not "a".
                var __value = __store.GetPropertyObject( "DefaultGraphMarginSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        DefaultGraphMarginSource = __typedValue;
                    }
                    else
                    {
                        DefaultGraphMarginSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    DefaultGraphMarginSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                // DefaultGroupMarginSource is set after all nested records and the graph-group
                // sync. It reads only its own key, so its value does not depend on that position.
                var __value = __store.GetPropertyObject( "DefaultGroupMarginSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        DefaultGroupMarginSource = __typedValue;
                    }
                    else
                    {
                        DefaultGroupMarginSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    DefaultGroupMarginSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                // BorderWidthSource is independent of BorderWidth. Storing one key without the
                // other leaves the other to its own rules.
                var __value = __store.GetPropertyObject( "BorderWidthSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        BorderWidthSource = __typedValue;
                    }
                    else
                    {
                        BorderWidthSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    BorderWidthSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                // A stored boolean under BorderRoundingSource, for example true, is not a string
                // and is turned into text by the converter.
                var __value = __store.GetPropertyObject( "BorderRoundingSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        BorderRoundingSource = __typedValue;
                    }
                    else
                    {
                        BorderRoundingSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    BorderRoundingSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                // BorderPaddingSource follows the same two-way rule: the stored text or converted
                // text, else null.
                var __value = __store.GetPropertyObject( "BorderPaddingSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        BorderPaddingSource = __typedValue;
                    }
                    else
                    {
                        BorderPaddingSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    BorderPaddingSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                // ChartInkDataSource resets to null when absent, whereas ChartInkData itself falls
                // back to the empty string. The two properties therefore differ in what "nothing
                // stored" yields.
                var __value = __store.GetPropertyObject( "ChartInkDataSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        ChartInkDataSource = __typedValue;
                    }
                    else
                    {
                        ChartInkDataSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    ChartInkDataSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                // DefaultObservationLabelTextSource is not checked against the template it sits
                // beside. Any stored text is accepted as is.
                var __value = __store.GetPropertyObject( "DefaultObservationLabelTextSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        DefaultObservationLabelTextSource = __typedValue;
                    }
                    else
                    {
                        DefaultObservationLabelTextSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    DefaultObservationLabelTextSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                // The vertical and horizontal axis value label Source entries read separate keys,
                // just like their templates.
                var __value = __store.GetPropertyObject( "DefaultAxisValueLabelTextSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        DefaultAxisValueLabelTextSource = __typedValue;
                    }
                    else
                    {
                        DefaultAxisValueLabelTextSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    DefaultAxisValueLabelTextSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                // DefaultHorizontalAxisValueLabelTextSource resets to null independently of
                // DefaultAxisValueLabelTextSource.
                var __value = __store.GetPropertyObject( "DefaultHorizontalAxisValueLabelTextSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        DefaultHorizontalAxisValueLabelTextSource = __typedValue;
                    }
                    else
                    {
                        DefaultHorizontalAxisValueLabelTextSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    DefaultHorizontalAxisValueLabelTextSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                // LocaleNameSource resets to null when absent, while LocaleName falls back to the
                // empty string, so the two can differ even when neither key is stored.
                var __value = __store.GetPropertyObject( "LocaleNameSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        LocaleNameSource = __typedValue;
                    }
                    else
                    {
                        LocaleNameSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    LocaleNameSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                // RightAxisDesignatorSource and LeftAxisDesignatorSource are separate entries.
                // Storing one leaves the other null.
                var __value = __store.GetPropertyObject( "RightAxisDesignatorSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        RightAxisDesignatorSource = __typedValue;
                    }
                    else
                    {
                        RightAxisDesignatorSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    RightAxisDesignatorSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                var __value = __store.GetPropertyObject( "LeftAxisDesignatorSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        LeftAxisDesignatorSource = __typedValue;
                    }
                    else
                    {
                        LeftAxisDesignatorSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    LeftAxisDesignatorSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                // ThousandSeparatorSource is text even though ThousandSeparator is a bool; a
                // stored bool here is converted to a string.
                var __value = __store.GetPropertyObject( "ThousandSeparatorSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        ThousandSeparatorSource = __typedValue;
                    }
                    else
                    {
                        ThousandSeparatorSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    ThousandSeparatorSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                // PaneMarginSource follows the same rule as the other pane Source entries: stored
                // text, converted text, or null.
                var __value = __store.GetPropertyObject( "PaneMarginSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        PaneMarginSource = __typedValue;
                    }
                    else
                    {
                        PaneMarginSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    PaneMarginSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                // IncludeSeriesAutomaticallySource is not consulted by the graph-group sync above,
                // which has already finished by this point.
                var __value = __store.GetPropertyObject( "IncludeSeriesAutomaticallySource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        IncludeSeriesAutomaticallySource = __typedValue;
                    }
                    else
                    {
                        IncludeSeriesAutomaticallySource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    IncludeSeriesAutomaticallySource = null;
                }
            }

            #line 1 "Type.Property"
            {
                var __value = __store.GetPropertyObject( "DefaultLegendTextSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        DefaultLegendTextSource = __typedValue;
                    }
                    else
                    {
                        DefaultLegendTextSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    DefaultLegendTextSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                // The label-switch Source entries are read one per key with no link to the switch
                // values resolved earlier.
                var __value = __store.GetPropertyObject( "DefaultAxisValueLabelsIsEnabledSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        DefaultAxisValueLabelsIsEnabledSource = __typedValue;
                    }
                    else
                    {
                        DefaultAxisValueLabelsIsEnabledSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    DefaultAxisValueLabelsIsEnabledSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                var __value = __store.GetPropertyObject( "DefaultHorizontalAxisValueLabelsIsEnabledSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        DefaultHorizontalAxisValueLabelsIsEnabledSource = __typedValue;
                    }
                    else
                    {
                        DefaultHorizontalAxisValueLabelsIsEnabledSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    DefaultHorizontalAxisValueLabelsIsEnabledSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                var __value = __store.GetPropertyObject( "DefaultAxisAnnotationLabelsIsEnabledSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        DefaultAxisAnnotationLabelsIsEnabledSource = __typedValue;
                    }
                    else
                    {
                        DefaultAxisAnnotationLabelsIsEnabledSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    DefaultAxisAnnotationLabelsIsEnabledSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                // DataLanguageSource is text regardless of the Language type of DataLanguage, and
                // a non-string value is converted to a string.
                var __value = __store.GetPropertyObject( "DataLanguageSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        DataLanguageSource = __typedValue;
                    }
                    else
                    {
                        DataLanguageSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    DataLanguageSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                // AnimateStateSource is stored as text. An AnimateWhenState value stored here goes
                // through ChangeType<string> rather than being rejected.
                var __value = __store.GetPropertyObject( "AnimateStateSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        AnimateStateSource = __typedValue;
                    }
                    else
                    {
                        AnimateStateSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    AnimateStateSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                var __value = __store.GetPropertyObject( "AnimationDelaySource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        AnimationDelaySource = __typedValue;
                    }
                    else
                    {
                        AnimationDelaySource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    AnimationDelaySource = null;
                }
            }

            #line 1 "Type.Property"
            {
                // The animation Source entries reset to null individually. Storing
                // AnimationDurationSource leaves AnimationDelaySource and AnimationEndDelaySource
                // null.
                var __value = __store.GetPropertyObject( "AnimationDurationSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        AnimationDurationSource = __typedValue;
                    }
                    else
                    {
                        AnimationDurationSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    AnimationDurationSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                var __value = __store.GetPropertyObject( "ShowValuesOnHoverSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        ShowValuesOnHoverSource = __typedValue;
                    }
                    else
                    {
                        ShowValuesOnHoverSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    ShowValuesOnHoverSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                var __value = __store.GetPropertyObject( "AnimationEndDelaySource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        AnimationEndDelaySource = __typedValue;
                    }
                    else
                    {
                        AnimationEndDelaySource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    AnimationEndDelaySource = null;
                }
            }

            #line 1 "Type.Property"
            {
                // The four indentation Source entries behave identically, and each resets to null
                // when its key is absent.
                var __value = __store.GetPropertyObject( "MinimumIndentationLeftSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        MinimumIndentationLeftSource = __typedValue;
                    }
                    else
                    {
                        MinimumIndentationLeftSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    MinimumIndentationLeftSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                var __value = __store.GetPropertyObject( "MinimumIndentationRightSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        MinimumIndentationRightSource = __typedValue;
                    }
                    else
                    {
                        MinimumIndentationRightSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    MinimumIndentationRightSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                var __value = __store.GetPropertyObject( "MinimumIndentationTopSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        MinimumIndentationTopSource = __typedValue;
                    }
                    else
                    {
                        MinimumIndentationTopSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    MinimumIndentationTopSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                var __value = __store.GetPropertyObject( "MinimumIndentationBottomSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        MinimumIndentationBottomSource = __typedValue;
                    }
                    else
                    {
                        MinimumIndentationBottomSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    MinimumIndentationBottomSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                // UnitSource is plain text even though Unit itself may have come from CreateType.
                // No link between the two is made here.
                var __value = __store.GetPropertyObject( "UnitSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        UnitSource = __typedValue;
                    }
                    else
                    {
                        UnitSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    UnitSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                var __value = __store.GetPropertyObject( "PresentationSizeInUnitSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        PresentationSizeInUnitSource = __typedValue;
                    }
                    else
                    {
                        PresentationSizeInUnitSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    PresentationSizeInUnitSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                // IsFixedSizeSource follows the same rule and is independent of IsFixedSize.
                var __value = __store.GetPropertyObject( "IsFixedSizeSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        IsFixedSizeSource = __typedValue;
                    }
                    else
                    {
                        IsFixedSizeSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    IsFixedSizeSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                var __value = __store.GetPropertyObject( "ShowLabelsSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        ShowLabelsSource = __typedValue;
                    }
                    else
                    {
                        ShowLabelsSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    ShowLabelsSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                // IsLegacyShowLabelsSource and ShowLabelsSource reset independently, mirroring how
                // their flags were resolved.
                var __value = __store.GetPropertyObject( "IsLegacyShowLabelsSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        IsLegacyShowLabelsSource = __typedValue;
                    }
                    else
                    {
                        IsLegacyShowLabelsSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    IsLegacyShowLabelsSource = null;
                }
            }

            #line 1 "Type.Property"
            {
                // BackgroundSource is the last store read before the completion call. It is loaded
                // after the Background gradient and plays no part in how that gradient was
                // resolved above.
                var __value = __store.GetPropertyObject( "BackgroundSource" );
                if (__value != null)
                {
                    if (__value is string __typedValue)
                    {
                        BackgroundSource = __typedValue;
                    }
                    else
                    {
                        BackgroundSource =  __converter.ChangeType<string>( __value );
                    }
                }
                else
                {
                    BackgroundSource = null;
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
    #line default
}
