/*
 * Resolves chart template style settings that are bound to document variables, writing the results
 * into the shared property store. For each setting, the method reads a companion key ending in
 * "Source". When that key holds a string starting with "Variable\", the method looks up that exact
 * string in the variables dictionary, pulls a value of the expected type from the variable,
 * coerces it through the converter if needed, and stores it under the setting's own key. A source
 * whose variable is missing from the dictionary is reset to null instead. Gradient settings also
 * write their start color to a flat key and a nested record, and font settings spread over five
 * separate keys.
 */
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Enums;
using System;
using System.Collections.Generic;
using System.Reflection;
using ZallaRen.AnalyticsProperties.Variables;
using System.Text.Json;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Windows.Media;
using System.Windows;
using System.Diagnostics.CodeAnalysis;
#pragma warning disable CA2227 // Collection properties should be read only
#pragma warning disable CA1806 // Do not ignore method results

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    public partial class TemplateGraphProperties: PropertyChangedBase, IPropertyDefault, IGraphTemplate
    {
        
		    /// <summary>
		    /// Mutates __store in place and returns nothing. __variables is keyed by the full
		    /// source text, prefix included, so a source of "Variable\Accent" is looked up as that
		    /// whole string. __converter coerces values of the wrong type, matches gradient
		    /// defaults and is handed to StoreRecord for nested records. Blocks run top to bottom,
		    /// each reading and writing only its own keys. An exception from any call ends the
		    /// method and leaves the writes of earlier blocks in place.
		    /// </summary>
		    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string,DocumentVariable> __variables, IConverter __converter)
		    {
			    // The braceless outer if guards the whole inner if/else below it. A missing, null
			    // or unprefixed source skips this setting, leaving both the source key and
			    // "GradientColor" as they are. The prefix test is ordinal, so "variable\" in lower
			    // case does not match. If the variable is absent from the dictionary, only the
			    // source key is set to null and the stored gradient is not touched.
			    if(__store.GetProperty<string>("GradientColorSource",null!) is {} GradientColorSource && GradientColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(GradientColorSource, out var fromGradientColorColor))
					    __store.StoreProperty("GradientColorSource",null!);
				    else
				    {
					    // Requests a GradientColor with a null field name, unlike the font blocks
					    // further down, which name a field. If the result is null, nothing below
					    // runs for this setting and the source key keeps pointing at the variable.
					    var _fromGradientColorColor = fromGradientColorColor.ValueFromField(typeof(Analyses.GradientColor), null);
					    if(_fromGradientColorColor is not null)
					    {
							    // Values already of type GradientColor are used as they are, and
							    // anything else is passed to ChangeType. The cast on the
							    // StartColor line depends on this step, because it expects a
							    // GradientColor and would fail on any other type.
							    if(_fromGradientColorColor is not Analyses.GradientColor)
   	    						    _fromGradientColorColor = __converter.ChangeType(typeof(Analyses.GradientColor), _fromGradientColorColor)!;
							    // The start color is boxed into object so it can be compared with
							    // a default that may have a different type. Only the start color
							    // is inspected here, and the gradient value itself goes unchanged
							    // into the nested record below.
							    object _color =((Analyses.GradientColor)_fromGradientColorColor).StartColor;
							    // For the main gradient the default is default(Color), which is
							    // already a Color. When StartColor is also a Color, no conversion
							    // takes place and the comparison below is direct. The other
							    // gradient blocks use string defaults and rely on the converter
							    // instead.
							    object _defaultColor = default(Color);
							    // If StartColor is null, the default check is skipped and null is
							    // written to the flat key below.
							    if(_color is not null&& _defaultColor is not null)
							    {
									    // The default is converted to the start color's runtime
									    // type only when the two types differ and TryChangeType
									    // succeeds. If the conversion fails, the default keeps its
									    // original type.
									    if(_color.GetType()!=_defaultColor.GetType() && __converter.TryChangeType(_color.GetType(), _defaultColor, out var _defaultValue))
										    _defaultColor=_defaultValue;
									    // When the boxed start color equals the default, null is
									    // stored in its place, so the flat key holds a value only
									    // for non-default colors. For example, a StartColor equal
									    // to default(Color) writes null to "Color", and any other
									    // Color is written as it is. If the types still differ,
									    // Equals returns false and the color is kept.
									    if(_color.Equals(_defaultColor))
										    _color=null!;
							    }
						    
						    // The flat "Color" key is written before the nested record. It is
						    // overwritten even when _color is null, which replaces any earlier
						    // value.
						    __store.StoreProperty("Color", _color);
						    // GetOrCreateNestedProperty returns a child store for the
						    // "GradientColor" key. StoreRecord then writes the whole gradient into
						    // that child, using the same converter and a null third argument.
						    var __storeDotGeneratedTestingDotGradientColorDotCs = __store.GetOrCreateNestedProperty("GradientColor");
						    __storeDotGeneratedTestingDotGradientColorDotCs.StoreRecord(_fromGradientColorColor,__converter, null!);
						    // The child's tree is read only after StoreRecord has run, so the
						    // value stored under "GradientColor" reflects the record just written.
						    // The cast requires ManuscriptPropertyStore to hold an
						    // ImmutableSearchTree<string,object> at runtime.
						    __store.StoreProperty("GradientColor", (ImmutableSearchTree<string,object>)__storeDotGeneratedTestingDotGradientColorDotCs.ManuscriptPropertyStore);
						    
	    
					    }
				    }
				    // A plain color block and the simplest form of the pattern: resolve the
				    // variable, coerce it to System.Windows.Media.Color if needed, and store it
				    // under "UpColor". Unlike the gradient blocks, there is no comparison with a
				    // default, so any color the variable yields, including a default one, is
				    // stored as a value rather than null.
				    if(__store.GetProperty<string>("UpColorSource",null!) is {} UpColorSource && UpColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(UpColorSource, out var fromUpColorColor))
					    __store.StoreProperty("UpColorSource",null!);
				    else
				    {
					    // Even though typeof(Color) is requested, the test on the next line still
					    // guards against another type coming back. In that case ChangeType is
					    // asked to produce a Color.
					    var _fromUpColorColor = fromUpColorColor.ValueFromField(typeof(Color), null);
					    if(_fromUpColorColor is not null)
					    {
							    if(_fromUpColorColor is not System.Windows.Media.Color)
   	    						    _fromUpColorColor = __converter.ChangeType(typeof(Color), _fromUpColorColor)!;
						    
						    // The source key is left pointing at the variable, so a later call
						    // resolves this setting again from the current variable value.
						    __store.StoreProperty("UpColor", _fromUpColorColor);
						    
					    }
				    }
				    // Works the same way as the UpColor block but on its own keys. One of the two
				    // variables may be missing, which clears "DownColorSource", while
				    // "UpColorSource" still resolves.
				    if(__store.GetProperty<string>("DownColorSource",null!) is {} DownColorSource && DownColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(DownColorSource, out var fromDownColorColor))
					    __store.StoreProperty("DownColorSource",null!);
				    else
				    {
					    var _fromDownColorColor = fromDownColorColor.ValueFromField(typeof(Color), null);
					    if(_fromDownColorColor is not null)
					    {
							    if(_fromDownColorColor is not System.Windows.Media.Color)
   	    						    _fromDownColorColor = __converter.ChangeType(typeof(Color), _fromDownColorColor)!;
						    
						    __store.StoreProperty("DownColor", _fromDownColorColor);
						    
					    }
				    }
				    // Border color of the main series. It follows the same plain color steps and
				    // writes to "BorderColor".
				    if(__store.GetProperty<string>("BorderColorSource",null!) is {} BorderColorSource && BorderColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(BorderColorSource, out var fromBorderColorColor))
					    __store.StoreProperty("BorderColorSource",null!);
				    else
				    {
					    var _fromBorderColorColor = fromBorderColorColor.ValueFromField(typeof(Color), null);
					    if(_fromBorderColorColor is not null)
					    {
							    if(_fromBorderColorColor is not System.Windows.Media.Color)
   	    						    _fromBorderColorColor = __converter.ChangeType(typeof(Color), _fromBorderColorColor)!;
						    
						    __store.StoreProperty("BorderColor", _fromBorderColorColor);
						    
					    }
				    }
				    // A numeric block with target type double. For example, a variable that yields
				    // a boxed double 2.5 is stored as 2.5 unchanged. One that yields a boxed int 3
				    // fails the is-not-double test and goes to ChangeType for typeof(double), and
				    // whatever that returns is stored. No range check is made here, so zero or
				    // negative widths pass through.
				    if(__store.GetProperty<string>("LineWidthSource",null!) is {} LineWidthSource && LineWidthSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(LineWidthSource, out var fromLineWidthColor))
					    __store.StoreProperty("LineWidthSource",null!);
				    else
				    {
					    var _fromLineWidthColor = fromLineWidthColor.ValueFromField(typeof(double), null);
					    if(_fromLineWidthColor is not null)
					    {
							    if(_fromLineWidthColor is not double)
   	    						    _fromLineWidthColor = __converter.ChangeType(typeof(double), _fromLineWidthColor)!;
						    
						    __store.StoreProperty("LineWidth", _fromLineWidthColor);
						    
					    }
				    }
				    // Border width of the main series, with the same double handling as
				    // "LineWidth". The two are read from separate source keys and can be bound to
				    // different variables.
				    if(__store.GetProperty<string>("BorderWidthSource",null!) is {} BorderWidthSource && BorderWidthSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(BorderWidthSource, out var fromBorderWidthColor))
					    __store.StoreProperty("BorderWidthSource",null!);
				    else
				    {
					    var _fromBorderWidthColor = fromBorderWidthColor.ValueFromField(typeof(double), null);
					    if(_fromBorderWidthColor is not null)
					    {
							    if(_fromBorderWidthColor is not double)
   	    						    _fromBorderWidthColor = __converter.ChangeType(typeof(double), _fromBorderWidthColor)!;
						    
						    __store.StoreProperty("BorderWidth", _fromBorderWidthColor);
						    
					    }
				    }
				    // An enum target, checked against Analyses.LineDashStyle. A value already of
				    // that type is stored directly under "LineDashStyle", and any other type is
				    // converted by ChangeType first.
				    if(__store.GetProperty<string>("LineDashStyleSource",null!) is {} LineDashStyleSource && LineDashStyleSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(LineDashStyleSource, out var fromLineDashStyleColor))
					    __store.StoreProperty("LineDashStyleSource",null!);
				    else
				    {
					    var _fromLineDashStyleColor = fromLineDashStyleColor.ValueFromField(typeof(Analyses.LineDashStyle), null);
					    if(_fromLineDashStyleColor is not null)
					    {
							    if(_fromLineDashStyleColor is not Analyses.LineDashStyle)
   	    						    _fromLineDashStyleColor = __converter.ChangeType(typeof(Analyses.LineDashStyle), _fromLineDashStyleColor)!;
						    
						    __store.StoreProperty("LineDashStyle", _fromLineDashStyleColor);
						    
					    }
				    }
				    // Marker style of the main series. The type test names
				    // ZallaRen.Common.Enums.MarkerStyle in full, while ValueFromField and
				    // ChangeType use the short name MarkerStyle.
				    if(__store.GetProperty<string>("MarkerStyleSource",null!) is {} MarkerStyleSource && MarkerStyleSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(MarkerStyleSource, out var fromMarkerStyleColor))
					    __store.StoreProperty("MarkerStyleSource",null!);
				    else
				    {
					    var _fromMarkerStyleColor = fromMarkerStyleColor.ValueFromField(typeof(MarkerStyle), null);
					    if(_fromMarkerStyleColor is not null)
					    {
							    if(_fromMarkerStyleColor is not ZallaRen.Common.Enums.MarkerStyle)
   	    						    _fromMarkerStyleColor = __converter.ChangeType(typeof(MarkerStyle), _fromMarkerStyleColor)!;
						    
						    __store.StoreProperty("MarkerStyle", _fromMarkerStyleColor);
						    
					    }
				    }
				    // Marker color of the main series, with plain color handling and no default
				    // comparison.
				    if(__store.GetProperty<string>("MarkerColorSource",null!) is {} MarkerColorSource && MarkerColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(MarkerColorSource, out var fromMarkerColorColor))
					    __store.StoreProperty("MarkerColorSource",null!);
				    else
				    {
					    var _fromMarkerColorColor = fromMarkerColorColor.ValueFromField(typeof(Color), null);
					    if(_fromMarkerColorColor is not null)
					    {
							    if(_fromMarkerColorColor is not System.Windows.Media.Color)
   	    						    _fromMarkerColorColor = __converter.ChangeType(typeof(Color), _fromMarkerColorColor)!;
						    
						    __store.StoreProperty("MarkerColor", _fromMarkerColorColor);
						    
					    }
				    }
				    // Marker size as a double. As with the widths, any value the variable or
				    // converter supplies is stored without bounds.
				    if(__store.GetProperty<string>("MarkerSizeSource",null!) is {} MarkerSizeSource && MarkerSizeSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(MarkerSizeSource, out var fromMarkerSizeColor))
					    __store.StoreProperty("MarkerSizeSource",null!);
				    else
				    {
					    var _fromMarkerSizeColor = fromMarkerSizeColor.ValueFromField(typeof(double), null);
					    if(_fromMarkerSizeColor is not null)
					    {
							    if(_fromMarkerSizeColor is not double)
   	    						    _fromMarkerSizeColor = __converter.ChangeType(typeof(double), _fromMarkerSizeColor)!;
						    
						    __store.StoreProperty("MarkerSize", _fromMarkerSizeColor);
						    
					    }
				    }
				    // The gradient block for the forecast series. The start color goes to
				    // "ForecastColor" and the whole record to "ForecastGradientColor", so the flat
				    // and nested key names differ here just as "Color" and "GradientColor" do for
				    // the main series.
				    if(__store.GetProperty<string>("ForecastGradientColorSource",null!) is {} ForecastGradientColorSource && ForecastGradientColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(ForecastGradientColorSource, out var fromForecastGradientColorColor))
					    __store.StoreProperty("ForecastGradientColorSource",null!);
				    else
				    {
					    var _fromForecastGradientColorColor = fromForecastGradientColorColor.ValueFromField(typeof(Analyses.GradientColor), null);
					    if(_fromForecastGradientColorColor is not null)
					    {
							    if(_fromForecastGradientColorColor is not Analyses.GradientColor)
   	    						    _fromForecastGradientColorColor = __converter.ChangeType(typeof(Analyses.GradientColor), _fromForecastGradientColorColor)!;
							    object _color =((Analyses.GradientColor)_fromForecastGradientColorColor).StartColor;
							    // The default here is the string "White". When StartColor is not a
							    // string, the check below asks the converter to turn "White" into
							    // StartColor's type. Only if that succeeds can a white start color
							    // be recognized and replaced with null. For example, a converter
							    // that maps "White" to the white Color makes a white start store
							    // null under "ForecastColor", while a red start stores red.
							    object _defaultColor = "White";
							    if(_color is not null&& _defaultColor is not null)
							    {
									    if(_color.GetType()!=_defaultColor.GetType() && __converter.TryChangeType(_color.GetType(), _defaultColor, out var _defaultValue))
										    _defaultColor=_defaultValue;
									    if(_color.Equals(_defaultColor))
										    _color=null!;
							    }
						    
						    // Written even when null, so a forecast gradient that starts at the
						    // default clears any earlier "ForecastColor".
						    __store.StoreProperty("ForecastColor", _color);
						    var __storeDotGeneratedTestingDotForecastGradientColorDotCs = __store.GetOrCreateNestedProperty("ForecastGradientColor");
						    __storeDotGeneratedTestingDotForecastGradientColorDotCs.StoreRecord(_fromForecastGradientColorColor,__converter, null!);
						    // As in the main gradient block, the child tree is read after
						    // StoreRecord and is cast to ImmutableSearchTree<string,object> before
						    // it is stored.
						    __store.StoreProperty("ForecastGradientColor", (ImmutableSearchTree<string,object>)__storeDotGeneratedTestingDotForecastGradientColorDotCs.ManuscriptPropertyStore);
						    
	    
					    }
				    }
				    // From here, the forecast blocks mirror the main series blocks one for one,
				    // writing keys with the Forecast prefix. Each reads its own Forecast…Source
				    // key, so a main setting and its forecast counterpart can be bound to
				    // different variables, or one bound and the other not.
				    if(__store.GetProperty<string>("ForecastUpColorSource",null!) is {} ForecastUpColorSource && ForecastUpColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(ForecastUpColorSource, out var fromForecastUpColorColor))
					    __store.StoreProperty("ForecastUpColorSource",null!);
				    else
				    {
					    var _fromForecastUpColorColor = fromForecastUpColorColor.ValueFromField(typeof(Color), null);
					    if(_fromForecastUpColorColor is not null)
					    {
							    if(_fromForecastUpColorColor is not System.Windows.Media.Color)
   	    						    _fromForecastUpColorColor = __converter.ChangeType(typeof(Color), _fromForecastUpColorColor)!;
						    
						    __store.StoreProperty("ForecastUpColor", _fromForecastUpColorColor);
						    
					    }
				    }
				    // Down color of the forecast series. It is independent of "DownColor", which
				    // is resolved from "DownColorSource" above.
				    if(__store.GetProperty<string>("ForecastDownColorSource",null!) is {} ForecastDownColorSource && ForecastDownColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(ForecastDownColorSource, out var fromForecastDownColorColor))
					    __store.StoreProperty("ForecastDownColorSource",null!);
				    else
				    {
					    var _fromForecastDownColorColor = fromForecastDownColorColor.ValueFromField(typeof(Color), null);
					    if(_fromForecastDownColorColor is not null)
					    {
							    if(_fromForecastDownColorColor is not System.Windows.Media.Color)
   	    						    _fromForecastDownColorColor = __converter.ChangeType(typeof(Color), _fromForecastDownColorColor)!;
						    
						    __store.StoreProperty("ForecastDownColor", _fromForecastDownColorColor);
						    
					    }
				    }
				    // Forecast border color, with plain color handling.
				    if(__store.GetProperty<string>("ForecastBorderColorSource",null!) is {} ForecastBorderColorSource && ForecastBorderColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(ForecastBorderColorSource, out var fromForecastBorderColorColor))
					    __store.StoreProperty("ForecastBorderColorSource",null!);
				    else
				    {
					    var _fromForecastBorderColorColor = fromForecastBorderColorColor.ValueFromField(typeof(Color), null);
					    if(_fromForecastBorderColorColor is not null)
					    {
							    if(_fromForecastBorderColorColor is not System.Windows.Media.Color)
   	    						    _fromForecastBorderColorColor = __converter.ChangeType(typeof(Color), _fromForecastBorderColorColor)!;
						    
						    __store.StoreProperty("ForecastBorderColor", _fromForecastBorderColorColor);
						    
					    }
				    }
				    // Forecast line width as a double. A boxed non-double value, such as an int 3,
				    // is passed to ChangeType before it is stored.
				    if(__store.GetProperty<string>("ForecastLineWidthSource",null!) is {} ForecastLineWidthSource && ForecastLineWidthSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(ForecastLineWidthSource, out var fromForecastLineWidthColor))
					    __store.StoreProperty("ForecastLineWidthSource",null!);
				    else
				    {
					    var _fromForecastLineWidthColor = fromForecastLineWidthColor.ValueFromField(typeof(double), null);
					    if(_fromForecastLineWidthColor is not null)
					    {
							    if(_fromForecastLineWidthColor is not double)
   	    						    _fromForecastLineWidthColor = __converter.ChangeType(typeof(double), _fromForecastLineWidthColor)!;
						    
						    __store.StoreProperty("ForecastLineWidth", _fromForecastLineWidthColor);
						    
					    }
				    }
				    // Forecast border width as a double, with no range check.
				    if(__store.GetProperty<string>("ForecastBorderWidthSource",null!) is {} ForecastBorderWidthSource && ForecastBorderWidthSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(ForecastBorderWidthSource, out var fromForecastBorderWidthColor))
					    __store.StoreProperty("ForecastBorderWidthSource",null!);
				    else
				    {
					    var _fromForecastBorderWidthColor = fromForecastBorderWidthColor.ValueFromField(typeof(double), null);
					    if(_fromForecastBorderWidthColor is not null)
					    {
							    if(_fromForecastBorderWidthColor is not double)
   	    						    _fromForecastBorderWidthColor = __converter.ChangeType(typeof(double), _fromForecastBorderWidthColor)!;
						    
						    __store.StoreProperty("ForecastBorderWidth", _fromForecastBorderWidthColor);
						    
					    }
				    }
				    // Forecast dash style, using the same enum type as the main series
				    // "LineDashStyle".
				    if(__store.GetProperty<string>("ForecastLineDashStyleSource",null!) is {} ForecastLineDashStyleSource && ForecastLineDashStyleSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(ForecastLineDashStyleSource, out var fromForecastLineDashStyleColor))
					    __store.StoreProperty("ForecastLineDashStyleSource",null!);
				    else
				    {
					    var _fromForecastLineDashStyleColor = fromForecastLineDashStyleColor.ValueFromField(typeof(Analyses.LineDashStyle), null);
					    if(_fromForecastLineDashStyleColor is not null)
					    {
							    if(_fromForecastLineDashStyleColor is not Analyses.LineDashStyle)
   	    						    _fromForecastLineDashStyleColor = __converter.ChangeType(typeof(Analyses.LineDashStyle), _fromForecastLineDashStyleColor)!;
						    
						    __store.StoreProperty("ForecastLineDashStyle", _fromForecastLineDashStyleColor);
						    
					    }
				    }
				    // Forecast marker style, checked against ZallaRen.Common.Enums.MarkerStyle
				    // like the main marker style.
				    if(__store.GetProperty<string>("ForecastMarkerStyleSource",null!) is {} ForecastMarkerStyleSource && ForecastMarkerStyleSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(ForecastMarkerStyleSource, out var fromForecastMarkerStyleColor))
					    __store.StoreProperty("ForecastMarkerStyleSource",null!);
				    else
				    {
					    var _fromForecastMarkerStyleColor = fromForecastMarkerStyleColor.ValueFromField(typeof(MarkerStyle), null);
					    if(_fromForecastMarkerStyleColor is not null)
					    {
							    if(_fromForecastMarkerStyleColor is not ZallaRen.Common.Enums.MarkerStyle)
   	    						    _fromForecastMarkerStyleColor = __converter.ChangeType(typeof(MarkerStyle), _fromForecastMarkerStyleColor)!;
						    
						    __store.StoreProperty("ForecastMarkerStyle", _fromForecastMarkerStyleColor);
						    
					    }
				    }
				    // Forecast marker color, with plain color handling.
				    if(__store.GetProperty<string>("ForecastMarkerColorSource",null!) is {} ForecastMarkerColorSource && ForecastMarkerColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(ForecastMarkerColorSource, out var fromForecastMarkerColorColor))
					    __store.StoreProperty("ForecastMarkerColorSource",null!);
				    else
				    {
					    var _fromForecastMarkerColorColor = fromForecastMarkerColorColor.ValueFromField(typeof(Color), null);
					    if(_fromForecastMarkerColorColor is not null)
					    {
							    if(_fromForecastMarkerColorColor is not System.Windows.Media.Color)
   	    						    _fromForecastMarkerColorColor = __converter.ChangeType(typeof(Color), _fromForecastMarkerColorColor)!;
						    
						    __store.StoreProperty("ForecastMarkerColor", _fromForecastMarkerColorColor);
						    
					    }
				    }
				    // Forecast marker size as a double. This is the last of the forecast blocks.
				    if(__store.GetProperty<string>("ForecastMarkerSizeSource",null!) is {} ForecastMarkerSizeSource && ForecastMarkerSizeSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(ForecastMarkerSizeSource, out var fromForecastMarkerSizeColor))
					    __store.StoreProperty("ForecastMarkerSizeSource",null!);
				    else
				    {
					    var _fromForecastMarkerSizeColor = fromForecastMarkerSizeColor.ValueFromField(typeof(double), null);
					    if(_fromForecastMarkerSizeColor is not null)
					    {
							    if(_fromForecastMarkerSizeColor is not double)
   	    						    _fromForecastMarkerSizeColor = __converter.ChangeType(typeof(double), _fromForecastMarkerSizeColor)!;
						    
						    __store.StoreProperty("ForecastMarkerSize", _fromForecastMarkerSizeColor);
						    
					    }
				    }
				    // Background gradient for legend labels. The start color goes to
				    // "LegendLabelBackgroundColor", and the record goes to the nested
				    // "LegendLabelBackground" key.
				    if(__store.GetProperty<string>("LegendLabelBackgroundSource",null!) is {} LegendLabelBackgroundSource && LegendLabelBackgroundSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(LegendLabelBackgroundSource, out var fromLegendLabelBackgroundColor))
					    __store.StoreProperty("LegendLabelBackgroundSource",null!);
				    else
				    {
					    var _fromLegendLabelBackgroundColor = fromLegendLabelBackgroundColor.ValueFromField(typeof(Analyses.GradientColor), null);
					    if(_fromLegendLabelBackgroundColor is not null)
					    {
							    if(_fromLegendLabelBackgroundColor is not Analyses.GradientColor)
   	    						    _fromLegendLabelBackgroundColor = __converter.ChangeType(typeof(Analyses.GradientColor), _fromLegendLabelBackgroundColor)!;
							    object _color =((Analyses.GradientColor)_fromLegendLabelBackgroundColor).StartColor;
							    // An ARGB hex string default. The same TryChangeType step used for
							    // "White" decides whether it can be compared with the start color.
							    // If the conversion fails, the start color is always kept.
							    object _defaultColor = "#40C0C0C0";
							    if(_color is not null&& _defaultColor is not null)
							    {
									    if(_color.GetType()!=_defaultColor.GetType() && __converter.TryChangeType(_color.GetType(), _defaultColor, out var _defaultValue))
										    _defaultColor=_defaultValue;
									    if(_color.Equals(_defaultColor))
										    _color=null!;
							    }
						    
						    // Null when the start color matched the converted default, otherwise
						    // the start color itself.
						    __store.StoreProperty("LegendLabelBackgroundColor", _color);
						    var __storeDotGeneratedTestingDotLegendLabelBackgroundDotCs = __store.GetOrCreateNestedProperty("LegendLabelBackground");
						    __storeDotGeneratedTestingDotLegendLabelBackgroundDotCs.StoreRecord(_fromLegendLabelBackgroundColor,__converter, null!);
						    // The nested legend background record is read back after StoreRecord
						    // and stored under the same key used to create the child store.
						    __store.StoreProperty("LegendLabelBackground", (ImmutableSearchTree<string,object>)__storeDotGeneratedTestingDotLegendLabelBackgroundDotCs.ManuscriptPropertyStore);
						    
	    
					    }
				    }
				    // Text color of legend labels, with plain color handling.
				    if(__store.GetProperty<string>("LegendLabelTextColorSource",null!) is {} LegendLabelTextColorSource && LegendLabelTextColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(LegendLabelTextColorSource, out var fromLegendLabelTextColorColor))
					    __store.StoreProperty("LegendLabelTextColorSource",null!);
				    else
				    {
					    var _fromLegendLabelTextColorColor = fromLegendLabelTextColorColor.ValueFromField(typeof(Color), null);
					    if(_fromLegendLabelTextColorColor is not null)
					    {
							    if(_fromLegendLabelTextColorColor is not System.Windows.Media.Color)
   	    						    _fromLegendLabelTextColorColor = __converter.ChangeType(typeof(Color), _fromLegendLabelTextColorColor)!;
						    
						    __store.StoreProperty("LegendLabelTextColor", _fromLegendLabelTextColorColor);
						    
					    }
				    }
				    // One font variable feeds five keys. Its source is cleared once if the
				    // variable is missing, and otherwise each field is read separately below.
				    if(__store.GetProperty<string>("LegendLabelFontSource",null!) is {} LegendLabelFontSource && LegendLabelFontSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(LegendLabelFontSource, out var fromLegendLabelFont))
					    __store.StoreProperty("LegendLabelFontSource",null!);
				    else
				    {
					    
					    {
						    // Each field sits in its own braces so the local name can be reused,
						    // and a null for one field skips only that key. For example, if
						    // ValueFromField returns values for "Family" and "Size" but null for
						    // "Weight", then LegendLabelFontFamily and LegendLabelFontSize are
						    // written and LegendLabelFontWeight keeps its old value.
						    var _fromLegendLabelFont = fromLegendLabelFont.ValueFromField(typeof(FontFamily), "Family");
						    if(_fromLegendLabelFont is not null)
						    {
								    if(_fromLegendLabelFont is not FontFamily)
   	    							    _fromLegendLabelFont = __converter.ChangeType(typeof(FontFamily), _fromLegendLabelFont)!;
							    // The family goes to "LegendLabelFontFamily" as a
							    // System.Windows.Media.FontFamily, after conversion if
							    // ValueFromField returned some other type.
							    __store.StoreProperty("LegendLabelFontFamily", _fromLegendLabelFont);
							    
						    }
					    }
					    
					    {
						    // The "Size" field is requested as a double and written to
						    // "LegendLabelFontSize".
						    var _fromLegendLabelFont = fromLegendLabelFont.ValueFromField(typeof(double), "Size");
						    if(_fromLegendLabelFont is not null)
						    {
								    if(_fromLegendLabelFont is not double)
   	    							    _fromLegendLabelFont = __converter.ChangeType(typeof(double), _fromLegendLabelFont)!;
							    __store.StoreProperty("LegendLabelFontSize", _fromLegendLabelFont);
							    
						    }
					    }
					    
					    {
						    // The "Style" field is checked against the System.Windows FontStyle
						    // struct before it is stored.
						    var _fromLegendLabelFont = fromLegendLabelFont.ValueFromField(typeof(FontStyle), "Style");
						    if(_fromLegendLabelFont is not null)
						    {
								    if(_fromLegendLabelFont is not FontStyle)
   	    							    _fromLegendLabelFont = __converter.ChangeType(typeof(FontStyle), _fromLegendLabelFont)!;
							    __store.StoreProperty("LegendLabelFontStyle", _fromLegendLabelFont);
							    
						    }
					    }
					    
					    {
						    // The "Weight" field is checked against the System.Windows FontWeight
						    // struct and converted otherwise.
						    var _fromLegendLabelFont = fromLegendLabelFont.ValueFromField(typeof(FontWeight), "Weight");
						    if(_fromLegendLabelFont is not null)
						    {
								    if(_fromLegendLabelFont is not FontWeight)
   	    							    _fromLegendLabelFont = __converter.ChangeType(typeof(FontWeight), _fromLegendLabelFont)!;
							    __store.StoreProperty("LegendLabelFontWeight", _fromLegendLabelFont);
							    
						    }
					    }
					    
					    {
						    // The "Stretch" field is the last of the five font keys. Like the
						    // others, it runs even if earlier fields returned null.
						    var _fromLegendLabelFont = fromLegendLabelFont.ValueFromField(typeof(FontStretch), "Stretch");
						    if(_fromLegendLabelFont is not null)
						    {
								    if(_fromLegendLabelFont is not FontStretch)
   	    							    _fromLegendLabelFont = __converter.ChangeType(typeof(FontStretch), _fromLegendLabelFont)!;
							    __store.StoreProperty("LegendLabelFontStretch", _fromLegendLabelFont);
							    
						    }
					    }
					    
				    }
				    // Border color of legend labels, with plain color handling.
				    if(__store.GetProperty<string>("LegendLabelBorderColorSource",null!) is {} LegendLabelBorderColorSource && LegendLabelBorderColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(LegendLabelBorderColorSource, out var fromLegendLabelBorderColorColor))
					    __store.StoreProperty("LegendLabelBorderColorSource",null!);
				    else
				    {
					    var _fromLegendLabelBorderColorColor = fromLegendLabelBorderColorColor.ValueFromField(typeof(Color), null);
					    if(_fromLegendLabelBorderColorColor is not null)
					    {
							    if(_fromLegendLabelBorderColorColor is not System.Windows.Media.Color)
   	    						    _fromLegendLabelBorderColorColor = __converter.ChangeType(typeof(Color), _fromLegendLabelBorderColorColor)!;
						    
						    __store.StoreProperty("LegendLabelBorderColor", _fromLegendLabelBorderColorColor);
						    
					    }
				    }
				    // Legend label border width as a double.
				    if(__store.GetProperty<string>("LegendLabelBorderWidthSource",null!) is {} LegendLabelBorderWidthSource && LegendLabelBorderWidthSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(LegendLabelBorderWidthSource, out var fromLegendLabelBorderWidthColor))
					    __store.StoreProperty("LegendLabelBorderWidthSource",null!);
				    else
				    {
					    var _fromLegendLabelBorderWidthColor = fromLegendLabelBorderWidthColor.ValueFromField(typeof(double), null);
					    if(_fromLegendLabelBorderWidthColor is not null)
					    {
							    if(_fromLegendLabelBorderWidthColor is not double)
   	    						    _fromLegendLabelBorderWidthColor = __converter.ChangeType(typeof(double), _fromLegendLabelBorderWidthColor)!;
						    
						    __store.StoreProperty("LegendLabelBorderWidth", _fromLegendLabelBorderWidthColor);
						    
					    }
				    }
				    // A boolean target. A boxed bool passes straight through, and anything else
				    // goes through ChangeType for typeof(bool) before it is stored under
				    // "LegendLabelBorderRounding".
				    if(__store.GetProperty<string>("LegendLabelBorderRoundingSource",null!) is {} LegendLabelBorderRoundingSource && LegendLabelBorderRoundingSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(LegendLabelBorderRoundingSource, out var fromLegendLabelBorderRoundingColor))
					    __store.StoreProperty("LegendLabelBorderRoundingSource",null!);
				    else
				    {
					    var _fromLegendLabelBorderRoundingColor = fromLegendLabelBorderRoundingColor.ValueFromField(typeof(bool), null);
					    if(_fromLegendLabelBorderRoundingColor is not null)
					    {
							    if(_fromLegendLabelBorderRoundingColor is not bool)
   	    						    _fromLegendLabelBorderRoundingColor = __converter.ChangeType(typeof(bool), _fromLegendLabelBorderRoundingColor)!;
						    
						    __store.StoreProperty("LegendLabelBorderRounding", _fromLegendLabelBorderRoundingColor);
						    
					    }
				    }
				    // The legend label margin is resolved and stored as a single double.
				    if(__store.GetProperty<string>("LegendLabelMarginSource",null!) is {} LegendLabelMarginSource && LegendLabelMarginSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(LegendLabelMarginSource, out var fromLegendLabelMarginColor))
					    __store.StoreProperty("LegendLabelMarginSource",null!);
				    else
				    {
					    var _fromLegendLabelMarginColor = fromLegendLabelMarginColor.ValueFromField(typeof(double), null);
					    if(_fromLegendLabelMarginColor is not null)
					    {
							    if(_fromLegendLabelMarginColor is not double)
   	    						    _fromLegendLabelMarginColor = __converter.ChangeType(typeof(double), _fromLegendLabelMarginColor)!;
						    
						    __store.StoreProperty("LegendLabelMargin", _fromLegendLabelMarginColor);
						    
					    }
				    }
				    // Background gradient for value labels. It uses the same "#40C0C0C0" default
				    // as the legend label background but writes to its own keys,
				    // "ValueLabelBackgroundColor" and "ValueLabelBackground".
				    if(__store.GetProperty<string>("ValueLabelBackgroundSource",null!) is {} ValueLabelBackgroundSource && ValueLabelBackgroundSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(ValueLabelBackgroundSource, out var fromValueLabelBackgroundColor))
					    __store.StoreProperty("ValueLabelBackgroundSource",null!);
				    else
				    {
					    var _fromValueLabelBackgroundColor = fromValueLabelBackgroundColor.ValueFromField(typeof(Analyses.GradientColor), null);
					    if(_fromValueLabelBackgroundColor is not null)
					    {
							    if(_fromValueLabelBackgroundColor is not Analyses.GradientColor)
   	    						    _fromValueLabelBackgroundColor = __converter.ChangeType(typeof(Analyses.GradientColor), _fromValueLabelBackgroundColor)!;
							    object _color =((Analyses.GradientColor)_fromValueLabelBackgroundColor).StartColor;
							    // The default is converted to the start color's type before
							    // comparison, and left as a string if that fails.
							    object _defaultColor = "#40C0C0C0";
							    if(_color is not null&& _defaultColor is not null)
							    {
									    if(_color.GetType()!=_defaultColor.GetType() && __converter.TryChangeType(_color.GetType(), _defaultColor, out var _defaultValue))
										    _defaultColor=_defaultValue;
									    if(_color.Equals(_defaultColor))
										    _color=null!;
							    }
						    
						    __store.StoreProperty("ValueLabelBackgroundColor", _color);
						    var __storeDotGeneratedTestingDotValueLabelBackgroundDotCs = __store.GetOrCreateNestedProperty("ValueLabelBackground");
						    __storeDotGeneratedTestingDotValueLabelBackgroundDotCs.StoreRecord(_fromValueLabelBackgroundColor,__converter, null!);
						    // The nested value label background record is read back after
						    // StoreRecord and stored under "ValueLabelBackground".
						    __store.StoreProperty("ValueLabelBackground", (ImmutableSearchTree<string,object>)__storeDotGeneratedTestingDotValueLabelBackgroundDotCs.ManuscriptPropertyStore);
						    
	    
					    }
				    }
				    // Text color of value labels, with plain color handling.
				    if(__store.GetProperty<string>("ValueLabelTextColorSource",null!) is {} ValueLabelTextColorSource && ValueLabelTextColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(ValueLabelTextColorSource, out var fromValueLabelTextColorColor))
					    __store.StoreProperty("ValueLabelTextColorSource",null!);
				    else
				    {
					    var _fromValueLabelTextColorColor = fromValueLabelTextColorColor.ValueFromField(typeof(Color), null);
					    if(_fromValueLabelTextColorColor is not null)
					    {
							    if(_fromValueLabelTextColorColor is not System.Windows.Media.Color)
   	    						    _fromValueLabelTextColorColor = __converter.ChangeType(typeof(Color), _fromValueLabelTextColorColor)!;
						    
						    __store.StoreProperty("ValueLabelTextColor", _fromValueLabelTextColorColor);
						    
					    }
				    }
				    // The value label font follows the same five-field pattern as the legend label
				    // font, each field optional on its own.
				    if(__store.GetProperty<string>("ValueLabelFontSource",null!) is {} ValueLabelFontSource && ValueLabelFontSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(ValueLabelFontSource, out var fromValueLabelFont))
					    __store.StoreProperty("ValueLabelFontSource",null!);
				    else
				    {
					    
					    {
						    // Family field, written to "ValueLabelFontFamily".
						    var _fromValueLabelFont = fromValueLabelFont.ValueFromField(typeof(FontFamily), "Family");
						    if(_fromValueLabelFont is not null)
						    {
								    if(_fromValueLabelFont is not FontFamily)
   	    							    _fromValueLabelFont = __converter.ChangeType(typeof(FontFamily), _fromValueLabelFont)!;
							    __store.StoreProperty("ValueLabelFontFamily", _fromValueLabelFont);
							    
						    }
					    }
					    
					    {
						    // Size field as a double, written to "ValueLabelFontSize" without
						    // bounds.
						    var _fromValueLabelFont = fromValueLabelFont.ValueFromField(typeof(double), "Size");
						    if(_fromValueLabelFont is not null)
						    {
								    if(_fromValueLabelFont is not double)
   	    							    _fromValueLabelFont = __converter.ChangeType(typeof(double), _fromValueLabelFont)!;
							    __store.StoreProperty("ValueLabelFontSize", _fromValueLabelFont);
							    
						    }
					    }
					    
					    {
						    // Style field, checked against FontStyle.
						    var _fromValueLabelFont = fromValueLabelFont.ValueFromField(typeof(FontStyle), "Style");
						    if(_fromValueLabelFont is not null)
						    {
								    if(_fromValueLabelFont is not FontStyle)
   	    							    _fromValueLabelFont = __converter.ChangeType(typeof(FontStyle), _fromValueLabelFont)!;
							    __store.StoreProperty("ValueLabelFontStyle", _fromValueLabelFont);
							    
						    }
					    }
					    
					    {
						    // Weight field, checked against FontWeight.
						    var _fromValueLabelFont = fromValueLabelFont.ValueFromField(typeof(FontWeight), "Weight");
						    if(_fromValueLabelFont is not null)
						    {
								    if(_fromValueLabelFont is not FontWeight)
   	    							    _fromValueLabelFont = __converter.ChangeType(typeof(FontWeight), _fromValueLabelFont)!;
							    __store.StoreProperty("ValueLabelFontWeight", _fromValueLabelFont);
							    
						    }
					    }
					    
					    {
						    // Stretch field, which completes the value label font keys.
						    var _fromValueLabelFont = fromValueLabelFont.ValueFromField(typeof(FontStretch), "Stretch");
						    if(_fromValueLabelFont is not null)
						    {
								    if(_fromValueLabelFont is not FontStretch)
   	    							    _fromValueLabelFont = __converter.ChangeType(typeof(FontStretch), _fromValueLabelFont)!;
							    __store.StoreProperty("ValueLabelFontStretch", _fromValueLabelFont);
							    
						    }
					    }
					    
				    }
				    // Border color of value labels.
				    if(__store.GetProperty<string>("ValueLabelBorderColorSource",null!) is {} ValueLabelBorderColorSource && ValueLabelBorderColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(ValueLabelBorderColorSource, out var fromValueLabelBorderColorColor))
					    __store.StoreProperty("ValueLabelBorderColorSource",null!);
				    else
				    {
					    var _fromValueLabelBorderColorColor = fromValueLabelBorderColorColor.ValueFromField(typeof(Color), null);
					    if(_fromValueLabelBorderColorColor is not null)
					    {
							    if(_fromValueLabelBorderColorColor is not System.Windows.Media.Color)
   	    						    _fromValueLabelBorderColorColor = __converter.ChangeType(typeof(Color), _fromValueLabelBorderColorColor)!;
						    
						    __store.StoreProperty("ValueLabelBorderColor", _fromValueLabelBorderColorColor);
						    
					    }
				    }
				    // Value label border width as a double.
				    if(__store.GetProperty<string>("ValueLabelBorderWidthSource",null!) is {} ValueLabelBorderWidthSource && ValueLabelBorderWidthSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(ValueLabelBorderWidthSource, out var fromValueLabelBorderWidthColor))
					    __store.StoreProperty("ValueLabelBorderWidthSource",null!);
				    else
				    {
					    var _fromValueLabelBorderWidthColor = fromValueLabelBorderWidthColor.ValueFromField(typeof(double), null);
					    if(_fromValueLabelBorderWidthColor is not null)
					    {
							    if(_fromValueLabelBorderWidthColor is not double)
   	    						    _fromValueLabelBorderWidthColor = __converter.ChangeType(typeof(double), _fromValueLabelBorderWidthColor)!;
						    
						    __store.StoreProperty("ValueLabelBorderWidth", _fromValueLabelBorderWidthColor);
						    
					    }
				    }
				    // Value label border rounding as a bool, converted if the variable yields
				    // another type.
				    if(__store.GetProperty<string>("ValueLabelBorderRoundingSource",null!) is {} ValueLabelBorderRoundingSource && ValueLabelBorderRoundingSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(ValueLabelBorderRoundingSource, out var fromValueLabelBorderRoundingColor))
					    __store.StoreProperty("ValueLabelBorderRoundingSource",null!);
				    else
				    {
					    var _fromValueLabelBorderRoundingColor = fromValueLabelBorderRoundingColor.ValueFromField(typeof(bool), null);
					    if(_fromValueLabelBorderRoundingColor is not null)
					    {
							    if(_fromValueLabelBorderRoundingColor is not bool)
   	    						    _fromValueLabelBorderRoundingColor = __converter.ChangeType(typeof(bool), _fromValueLabelBorderRoundingColor)!;
						    
						    __store.StoreProperty("ValueLabelBorderRounding", _fromValueLabelBorderRoundingColor);
						    
					    }
				    }
				    // Value label margin as a single double.
				    if(__store.GetProperty<string>("ValueLabelMarginSource",null!) is {} ValueLabelMarginSource && ValueLabelMarginSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(ValueLabelMarginSource, out var fromValueLabelMarginColor))
					    __store.StoreProperty("ValueLabelMarginSource",null!);
				    else
				    {
					    var _fromValueLabelMarginColor = fromValueLabelMarginColor.ValueFromField(typeof(double), null);
					    if(_fromValueLabelMarginColor is not null)
					    {
							    if(_fromValueLabelMarginColor is not double)
   	    						    _fromValueLabelMarginColor = __converter.ChangeType(typeof(double), _fromValueLabelMarginColor)!;
						    
						    __store.StoreProperty("ValueLabelMargin", _fromValueLabelMarginColor);
						    
					    }
				    }
				    // Background gradient for axis value labels. It differs from the other label
				    // backgrounds only in its default, "#FFF5F5F5", and its keys.
				    if(__store.GetProperty<string>("AxisValueLabelBackgroundSource",null!) is {} AxisValueLabelBackgroundSource && AxisValueLabelBackgroundSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(AxisValueLabelBackgroundSource, out var fromAxisValueLabelBackgroundColor))
					    __store.StoreProperty("AxisValueLabelBackgroundSource",null!);
				    else
				    {
					    var _fromAxisValueLabelBackgroundColor = fromAxisValueLabelBackgroundColor.ValueFromField(typeof(Analyses.GradientColor), null);
					    if(_fromAxisValueLabelBackgroundColor is not null)
					    {
							    if(_fromAxisValueLabelBackgroundColor is not Analyses.GradientColor)
   	    						    _fromAxisValueLabelBackgroundColor = __converter.ChangeType(typeof(Analyses.GradientColor), _fromAxisValueLabelBackgroundColor)!;
							    object _color =((Analyses.GradientColor)_fromAxisValueLabelBackgroundColor).StartColor;
							    // This string default goes through the same TryChangeType step as
							    // the other string defaults before the equality test.
							    object _defaultColor = "#FFF5F5F5";
							    if(_color is not null&& _defaultColor is not null)
							    {
									    if(_color.GetType()!=_defaultColor.GetType() && __converter.TryChangeType(_color.GetType(), _defaultColor, out var _defaultValue))
										    _defaultColor=_defaultValue;
									    if(_color.Equals(_defaultColor))
										    _color=null!;
							    }
						    
						    __store.StoreProperty("AxisValueLabelBackgroundColor", _color);
						    var __storeDotGeneratedTestingDotAxisValueLabelBackgroundDotCs = __store.GetOrCreateNestedProperty("AxisValueLabelBackground");
						    __storeDotGeneratedTestingDotAxisValueLabelBackgroundDotCs.StoreRecord(_fromAxisValueLabelBackgroundColor,__converter, null!);
						    // The nested axis value label background record is stored under
						    // "AxisValueLabelBackground" once StoreRecord has filled the child
						    // store.
						    __store.StoreProperty("AxisValueLabelBackground", (ImmutableSearchTree<string,object>)__storeDotGeneratedTestingDotAxisValueLabelBackgroundDotCs.ManuscriptPropertyStore);
						    
	    
					    }
				    }
				    // Text color of axis value labels.
				    if(__store.GetProperty<string>("AxisValueLabelTextColorSource",null!) is {} AxisValueLabelTextColorSource && AxisValueLabelTextColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(AxisValueLabelTextColorSource, out var fromAxisValueLabelTextColorColor))
					    __store.StoreProperty("AxisValueLabelTextColorSource",null!);
				    else
				    {
					    var _fromAxisValueLabelTextColorColor = fromAxisValueLabelTextColorColor.ValueFromField(typeof(Color), null);
					    if(_fromAxisValueLabelTextColorColor is not null)
					    {
							    if(_fromAxisValueLabelTextColorColor is not System.Windows.Media.Color)
   	    						    _fromAxisValueLabelTextColorColor = __converter.ChangeType(typeof(Color), _fromAxisValueLabelTextColorColor)!;
						    
						    __store.StoreProperty("AxisValueLabelTextColor", _fromAxisValueLabelTextColorColor);
						    
					    }
				    }
				    // The axis value label font follows the same five-field pattern, writing keys
				    // with the AxisValueLabelFont prefix.
				    if(__store.GetProperty<string>("AxisValueLabelFontSource",null!) is {} AxisValueLabelFontSource && AxisValueLabelFontSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(AxisValueLabelFontSource, out var fromAxisValueLabelFont))
					    __store.StoreProperty("AxisValueLabelFontSource",null!);
				    else
				    {
					    
					    {
						    // Family field of the axis label font.
						    var _fromAxisValueLabelFont = fromAxisValueLabelFont.ValueFromField(typeof(FontFamily), "Family");
						    if(_fromAxisValueLabelFont is not null)
						    {
								    if(_fromAxisValueLabelFont is not FontFamily)
   	    							    _fromAxisValueLabelFont = __converter.ChangeType(typeof(FontFamily), _fromAxisValueLabelFont)!;
							    __store.StoreProperty("AxisValueLabelFontFamily", _fromAxisValueLabelFont);
							    
						    }
					    }
					    
					    {
						    // Size field of the axis label font, as a double.
						    var _fromAxisValueLabelFont = fromAxisValueLabelFont.ValueFromField(typeof(double), "Size");
						    if(_fromAxisValueLabelFont is not null)
						    {
								    if(_fromAxisValueLabelFont is not double)
   	    							    _fromAxisValueLabelFont = __converter.ChangeType(typeof(double), _fromAxisValueLabelFont)!;
							    __store.StoreProperty("AxisValueLabelFontSize", _fromAxisValueLabelFont);
							    
						    }
					    }
					    
					    {
						    // Style field of the axis label font.
						    var _fromAxisValueLabelFont = fromAxisValueLabelFont.ValueFromField(typeof(FontStyle), "Style");
						    if(_fromAxisValueLabelFont is not null)
						    {
								    if(_fromAxisValueLabelFont is not FontStyle)
   	    							    _fromAxisValueLabelFont = __converter.ChangeType(typeof(FontStyle), _fromAxisValueLabelFont)!;
							    __store.StoreProperty("AxisValueLabelFontStyle", _fromAxisValueLabelFont);
							    
						    }
					    }
					    
					    {
						    // Weight field of the axis label font.
						    var _fromAxisValueLabelFont = fromAxisValueLabelFont.ValueFromField(typeof(FontWeight), "Weight");
						    if(_fromAxisValueLabelFont is not null)
						    {
								    if(_fromAxisValueLabelFont is not FontWeight)
   	    							    _fromAxisValueLabelFont = __converter.ChangeType(typeof(FontWeight), _fromAxisValueLabelFont)!;
							    __store.StoreProperty("AxisValueLabelFontWeight", _fromAxisValueLabelFont);
							    
						    }
					    }
					    
					    {
						    // Stretch field of the axis label font.
						    var _fromAxisValueLabelFont = fromAxisValueLabelFont.ValueFromField(typeof(FontStretch), "Stretch");
						    if(_fromAxisValueLabelFont is not null)
						    {
								    if(_fromAxisValueLabelFont is not FontStretch)
   	    							    _fromAxisValueLabelFont = __converter.ChangeType(typeof(FontStretch), _fromAxisValueLabelFont)!;
							    __store.StoreProperty("AxisValueLabelFontStretch", _fromAxisValueLabelFont);
							    
						    }
					    }
					    
				    }
				    // The target is System.Windows.TextAlignment, stored under
				    // "AxisValueLabelAlignment". This is separate from the horizontal alignment
				    // handled at the end.
				    if(__store.GetProperty<string>("AxisValueLabelAlignmentSource",null!) is {} AxisValueLabelAlignmentSource && AxisValueLabelAlignmentSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(AxisValueLabelAlignmentSource, out var fromAxisValueLabelAlignmentColor))
					    __store.StoreProperty("AxisValueLabelAlignmentSource",null!);
				    else
				    {
					    var _fromAxisValueLabelAlignmentColor = fromAxisValueLabelAlignmentColor.ValueFromField(typeof(TextAlignment), null);
					    if(_fromAxisValueLabelAlignmentColor is not null)
					    {
							    if(_fromAxisValueLabelAlignmentColor is not TextAlignment)
   	    						    _fromAxisValueLabelAlignmentColor = __converter.ChangeType(typeof(TextAlignment), _fromAxisValueLabelAlignmentColor)!;
						    
						    __store.StoreProperty("AxisValueLabelAlignment", _fromAxisValueLabelAlignmentColor);
						    
					    }
				    }
				    // Border color of axis value labels.
				    if(__store.GetProperty<string>("AxisValueLabelBorderColorSource",null!) is {} AxisValueLabelBorderColorSource && AxisValueLabelBorderColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(AxisValueLabelBorderColorSource, out var fromAxisValueLabelBorderColorColor))
					    __store.StoreProperty("AxisValueLabelBorderColorSource",null!);
				    else
				    {
					    var _fromAxisValueLabelBorderColorColor = fromAxisValueLabelBorderColorColor.ValueFromField(typeof(Color), null);
					    if(_fromAxisValueLabelBorderColorColor is not null)
					    {
							    if(_fromAxisValueLabelBorderColorColor is not System.Windows.Media.Color)
   	    						    _fromAxisValueLabelBorderColorColor = __converter.ChangeType(typeof(Color), _fromAxisValueLabelBorderColorColor)!;
						    
						    __store.StoreProperty("AxisValueLabelBorderColor", _fromAxisValueLabelBorderColorColor);
						    
					    }
				    }
				    // Axis value label border width as a double.
				    if(__store.GetProperty<string>("AxisValueLabelBorderWidthSource",null!) is {} AxisValueLabelBorderWidthSource && AxisValueLabelBorderWidthSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(AxisValueLabelBorderWidthSource, out var fromAxisValueLabelBorderWidthColor))
					    __store.StoreProperty("AxisValueLabelBorderWidthSource",null!);
				    else
				    {
					    var _fromAxisValueLabelBorderWidthColor = fromAxisValueLabelBorderWidthColor.ValueFromField(typeof(double), null);
					    if(_fromAxisValueLabelBorderWidthColor is not null)
					    {
							    if(_fromAxisValueLabelBorderWidthColor is not double)
   	    						    _fromAxisValueLabelBorderWidthColor = __converter.ChangeType(typeof(double), _fromAxisValueLabelBorderWidthColor)!;
						    
						    __store.StoreProperty("AxisValueLabelBorderWidth", _fromAxisValueLabelBorderWidthColor);
						    
					    }
				    }
				    // Axis value label border rounding as a bool.
				    if(__store.GetProperty<string>("AxisValueLabelBorderRoundingSource",null!) is {} AxisValueLabelBorderRoundingSource && AxisValueLabelBorderRoundingSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(AxisValueLabelBorderRoundingSource, out var fromAxisValueLabelBorderRoundingColor))
					    __store.StoreProperty("AxisValueLabelBorderRoundingSource",null!);
				    else
				    {
					    var _fromAxisValueLabelBorderRoundingColor = fromAxisValueLabelBorderRoundingColor.ValueFromField(typeof(bool), null);
					    if(_fromAxisValueLabelBorderRoundingColor is not null)
					    {
							    if(_fromAxisValueLabelBorderRoundingColor is not bool)
   	    						    _fromAxisValueLabelBorderRoundingColor = __converter.ChangeType(typeof(bool), _fromAxisValueLabelBorderRoundingColor)!;
						    
						    __store.StoreProperty("AxisValueLabelBorderRounding", _fromAxisValueLabelBorderRoundingColor);
						    
					    }
				    }
				    // Axis value label margin as a double.
				    if(__store.GetProperty<string>("AxisValueLabelMarginSource",null!) is {} AxisValueLabelMarginSource && AxisValueLabelMarginSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(AxisValueLabelMarginSource, out var fromAxisValueLabelMarginColor))
					    __store.StoreProperty("AxisValueLabelMarginSource",null!);
				    else
				    {
					    var _fromAxisValueLabelMarginColor = fromAxisValueLabelMarginColor.ValueFromField(typeof(double), null);
					    if(_fromAxisValueLabelMarginColor is not null)
					    {
							    if(_fromAxisValueLabelMarginColor is not double)
   	    						    _fromAxisValueLabelMarginColor = __converter.ChangeType(typeof(double), _fromAxisValueLabelMarginColor)!;
						    
						    __store.StoreProperty("AxisValueLabelMargin", _fromAxisValueLabelMarginColor);
						    
					    }
				    }
				    // The only block with an extra mapping step between reading the variable and
				    // checking the type. The rest of its structure, including clearing a source
				    // whose variable is missing, matches the other blocks.
				    if(__store.GetProperty<string>("AxisValueLabelHorizontalAlignmentSource",null!) is {} AxisValueLabelHorizontalAlignmentSource && AxisValueLabelHorizontalAlignmentSource.StartsWith("Variable\\", StringComparison.Ordinal))
				    if(!__variables.TryGetValue(AxisValueLabelHorizontalAlignmentSource, out var fromAxisValueLabelHorizontalAlignment))
					    __store.StoreProperty("AxisValueLabelHorizontalAlignmentSource",null!);
				    else
				    {
					    
					    // The requested type is HorizontalAlignment, but the next step treats a
					    // non-null result as a boxed bool. The cast succeeds only when
					    // ValueFromField actually returns a bool.
					    var _fromAxisValueLabelHorizontalAlignment = fromAxisValueLabelHorizontalAlignment.ValueFromField(typeof(HorizontalAlignment), null);
					    
					    // Whatever ConvertHorizontalAlignment returns for the bool replaces the
					    // value. A null result is caught by the following test, and then nothing
					    // is stored.
					    if(_fromAxisValueLabelHorizontalAlignment is not null)
						    _fromAxisValueLabelHorizontalAlignment=ConvertHorizontalAlignment((bool)_fromAxisValueLabelHorizontalAlignment);
					    
					    if(_fromAxisValueLabelHorizontalAlignment is not null)
					    {
							    // A result already of type HorizontalAlignment is stored directly,
							    // and anything else is passed to ChangeType for that type first.
							    if(_fromAxisValueLabelHorizontalAlignment is not HorizontalAlignment)
   	    						    _fromAxisValueLabelHorizontalAlignment = __converter.ChangeType(typeof(HorizontalAlignment), _fromAxisValueLabelHorizontalAlignment)!;
						    
						    // The last write of the method. Together with the other blocks, it
						    // leaves each bound setting holding its resolved value and each source
						    // with a missing variable reset to null.
						    __store.StoreProperty("AxisValueLabelHorizontalAlignment", _fromAxisValueLabelHorizontalAlignment);
						    
					    }
				    } 
		    }
		
    }
}
