using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart {
[ManuscriptGenerator]
[CLSCompliant(false)]
public class AxisAnnotationProperties : ChannelIdPropertiesBase, IGeneratedApplyProperties<AxisAnnotationProperties>, IGeneratedLoadRecord
{
	static AxisAnnotationProperties()
	{
		ManuscriptUtilities.RegisterApplyVariables<AxisAnnotationProperties>(ApplyVariablesGenerated);
	}
	#region Explicit interface definitions
	void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, System.Func<object, string, bool> filter)
	{
		ApplyTo((AxisAnnotationProperties) target, recordFactory, filter);
	}
	#endregion Explicit interface definitions
	#region Properties

	bool m_isForeground;

	[ManuscriptPropertyAttribute("In foreground", Default = false, IsStyle = true)]
	public bool IsForeground
	{
		get => m_isForeground;
		set => UpdateProperty(ref m_isForeground, value, nameof(IsForeground));
	}

	bool m_useAlternateScale;

	[ManuscriptPropertyAttribute("Use alternate scale", Default = false, IsStyle = true)]
	public bool UseAlternateScale
	{
		get => m_useAlternateScale;
		set => UpdateProperty(ref m_useAlternateScale, value, nameof(UseAlternateScale));
	}

	bool m_drawBetweenObservations;

	[ManuscriptPropertyAttribute("Draw between ticks", Default = false, IsStyle = true)]
	public bool DrawBetweenObservations
	{
		get => m_drawBetweenObservations;
		set => UpdateProperty(ref m_drawBetweenObservations, value, nameof(DrawBetweenObservations));
	}

	Orientation m_orientation;

	[ManuscriptPropertyAttribute("Orientation", Default = Orientation.Horizontal)]
	public Orientation Orientation
	{
		get => m_orientation;
		set => UpdateProperty(ref m_orientation, value, nameof(Orientation));
	}

	double m_positionValue;

	[ManuscriptPropertyAttribute("Position", Default = 0.0)]
	public double PositionValue
	{
		get => m_positionValue;
		set => UpdateProperty(ref m_positionValue, value, nameof(PositionValue));
	}

	PointInTime m_positionPointInTime = PointInTime.Empty;

	[ManuscriptPropertyAttribute("Position", Default = "")]
	public PointInTime PositionPointInTime
	{
		get => m_positionPointInTime;
		set => UpdateProperty(ref m_positionPointInTime, value, nameof(PositionPointInTime));
	
	}

	bool m_useCustomStyle;

	[ManuscriptPropertyAttribute("Use custom style", Default = false, IsStyle = true)]
	public bool UseCustomStyle
	{
		get => m_useCustomStyle;
		set => UpdateProperty(ref m_useCustomStyle, value, nameof(UseCustomStyle));
	}

	System.Windows.Media.Color m_color = Colors.LightBlue;

	[ManuscriptPropertyAttribute("Line color", Default = "LightBlue", IsStyle = true)]
	public System.Windows.Media.Color Color
	{
		get => m_color;
		set => UpdateProperty(ref m_color, value, nameof(Color));
	}

	double m_lineWidth = 1.0;

	[ManuscriptPropertyAttribute("Line width", Default = 1.0, IsStyle = true)]
	public double LineWidth
	{
		get => m_lineWidth;
		set => UpdateProperty(ref m_lineWidth, value, nameof(LineWidth));
	}

	LineDashStyle m_lineDashStyle;

	[ManuscriptPropertyAttribute("Line dash style", Default = LineDashStyle.Solid, IsStyle = true)]
	public LineDashStyle LineDashStyle
	{
		get { return m_lineDashStyle; }
		set { UpdateProperty(ref m_lineDashStyle, value, nameof(LineDashStyle)); }
	}

	AxisAnnotationValueLabelProperties m_axisLabel;

	[ManuscriptNestedPropertyAttribute]
	public AxisAnnotationValueLabelProperties AxisLabel
	{
		get => m_axisLabel;
		set => UpdateProperty(ref m_axisLabel, value, nameof(AxisLabel));
	}

	OrnamentProperties m_label;

	[ManuscriptNestedPropertyAttribute]
	public OrnamentProperties Label
	{
		get => m_label;
		set => UpdateProperty(ref m_label, value, nameof(Label));
	}

	#endregion Properties

	#region Apply methods

	public virtual void ApplyTo(AxisAnnotationProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
	{
		if(target == null) throw new ArgumentNullException(nameof(target));
		if(filter == null || filter(this, nameof(IsForeground)))
			target.IsForeground = IsForeground;
		if(filter == null || filter(this, nameof(UseAlternateScale)))
			target.UseAlternateScale = UseAlternateScale;
		if(filter == null || filter(this, nameof(DrawBetweenObservations)))
			target.DrawBetweenObservations = DrawBetweenObservations;
		if(filter == null || filter(this, nameof(Orientation)))
			target.Orientation = Orientation;
		if(filter == null || filter(this, nameof(PositionValue)))
			target.PositionValue = PositionValue;
		if(filter == null || filter(this, nameof(PositionPointInTime)))
			target.PositionPointInTime = PositionPointInTime;
		if(filter == null || filter(this, nameof(UseCustomStyle)))
			target.UseCustomStyle = UseCustomStyle;
		if(filter == null || filter(this, nameof(Color)))
			target.Color = Color;
		if(filter == null || filter(this, nameof(LineWidth)))
			target.LineWidth = LineWidth;
		if(filter == null || filter(this, nameof(LineDashStyle)))
			target.LineDashStyle = LineDashStyle;

		if(filter == null || filter(this, nameof(IsForegroundSource)))
			target.IsForegroundSource = IsForegroundSource;
		if(filter == null || filter(this, nameof(UseAlternateScaleSource)))
			target.UseAlternateScaleSource = UseAlternateScaleSource;
		if(filter == null || filter(this, nameof(DrawBetweenObservationsSource)))
			target.DrawBetweenObservationsSource = DrawBetweenObservationsSource;
		if(filter == null || filter(this, nameof(OrientationSource)))
			target.OrientationSource = OrientationSource;
		if(filter == null || filter(this, nameof(PositionValueSource)))
			target.PositionValueSource = PositionValueSource;
		if(filter == null || filter(this, nameof(PositionPointInTimeSource)))
			target.PositionPointInTimeSource = PositionPointInTimeSource;
		if(filter == null || filter(this, nameof(UseCustomStyleSource)))
			target.UseCustomStyleSource = UseCustomStyleSource;
		if(filter == null || filter(this, nameof(ColorSource)))
			target.ColorSource = ColorSource;
		if(filter == null || filter(this, nameof(LineWidthSource)))
			target.LineWidthSource = LineWidthSource;
		if(filter == null || filter(this, nameof(LineDashStyleSource)))
			target.LineDashStyleSource = LineDashStyleSource;

		if(filter == null || filter(this, nameof(AxisLabel))) {
			var source = AxisLabel;
			if(source == null) {
				throw new ArgumentException("Nested property 'AxisLabel' in source must not be null.");
			}
			var value__ = target.AxisLabel;
			if(value__ == null) {
				value__ = (AxisAnnotationValueLabelProperties) recordFactory.Create(typeof(AxisAnnotationValueLabelProperties), "AxisLabel", source)
					?? new AxisAnnotationValueLabelProperties();
				target.AxisLabel = value__;
			}
			ManuscriptUtilities.ApplyProperties2(source, value__, recordFactory, filter);
		}
		if(filter == null || filter(this, nameof(Label))) {
			var source = Label;
			if(source == null) {
				throw new ArgumentException("Nested property 'Label' in source must not be null.");
			}
			var value__ = target.Label;
			if(value__ == null) {
				value__ = (OrnamentProperties) recordFactory.Create(typeof(OrnamentProperties), "Label", source)
					?? new OrnamentProperties();
				target.Label = value__;
			}
			ManuscriptUtilities.ApplyProperties2(source, value__, recordFactory, filter);
		}
	}

	#endregion
	#region ApplyVariables

	private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, IConverter __converter)
	{
		if(__store.TryGetNestedProperty("AxisLabel", out var nestedAxisLabel)) {
			nestedAxisLabel.ApplyVariables(typeof(AxisAnnotationValueLabelProperties), __variables, __converter);
			__store.StoreProperty("AxisLabel", nestedAxisLabel.ManuscriptPropertyStore);
		}
		if(__store.TryGetNestedProperty("Label", out var nestedLabel)) {
			nestedLabel.ApplyVariables(typeof(OrnamentProperties), __variables, __converter);
			__store.StoreProperty("Label", nestedLabel.ManuscriptPropertyStore);
		}

		var isForegroundSourceValue = __store.GetProperty<string>("IsForegroundSource", null);
		if(isForegroundSourceValue != null && isForegroundSourceValue.StartsWith("Variable\\", StringComparison.Ordinal)) {
			if(! __variables.TryGetValue(isForegroundSourceValue, out DocumentVariable variable__isForegroundSourceValue)) {
				__store.StoreProperty("IsForegroundSource", null);
			}
			else {
				object fieldValue__isForegroundSourceValue = variable__isForegroundSourceValue.ValueFromField(typeof(bool), null);
				if(fieldValue__isForegroundSourceValue != null) {
					if(! (fieldValue__isForegroundSourceValue is bool)) {
						fieldValue__isForegroundSourceValue = __converter.ChangeType(typeof(bool), fieldValue__isForegroundSourceValue);
					}
					__store.StoreProperty("IsForeground", fieldValue__isForegroundSourceValue);
				}
			}
		}
		var useAlternateScaleSourceValue = __store.GetProperty<string>("UseAlternateScaleSource", null);
		if(useAlternateScaleSourceValue != null && useAlternateScaleSourceValue.StartsWith("Variable\\", StringComparison.Ordinal)) {
			if(! __variables.TryGetValue(useAlternateScaleSourceValue, out DocumentVariable variable__useAlternateScaleSourceValue)) {
				__store.StoreProperty("UseAlternateScaleSource", null);
			}
			else {
				object fieldValue__useAlternateScaleSourceValue = variable__useAlternateScaleSourceValue.ValueFromField(typeof(bool), null);
				if(fieldValue__useAlternateScaleSourceValue != null) {
					if(! (fieldValue__useAlternateScaleSourceValue is bool)) {
						fieldValue__useAlternateScaleSourceValue = __converter.ChangeType(typeof(bool), fieldValue__useAlternateScaleSourceValue);
					}
					__store.StoreProperty("UseAlternateScale", fieldValue__useAlternateScaleSourceValue);
				}
			}
		}
		var drawBetweenObservationsSourceValue = __store.GetProperty<string>("DrawBetweenObservationsSource", null);
		if(drawBetweenObservationsSourceValue != null && drawBetweenObservationsSourceValue.StartsWith("Variable\\", StringComparison.Ordinal)) {
			if(! __variables.TryGetValue(drawBetweenObservationsSourceValue, out DocumentVariable variable__drawBetweenObservationsSourceValue)) {
				__store.StoreProperty("DrawBetweenObservationsSource", null);
			}
			else {
				object fieldValue__drawBetweenObservationsSourceValue = variable__drawBetweenObservationsSourceValue.ValueFromField(typeof(bool), null);
				if(fieldValue__drawBetweenObservationsSourceValue != null) {
					if(! (fieldValue__drawBetweenObservationsSourceValue is bool)) {
						fieldValue__drawBetweenObservationsSourceValue = __converter.ChangeType(typeof(bool), fieldValue__drawBetweenObservationsSourceValue);
					}
					__store.StoreProperty("DrawBetweenObservations", fieldValue__drawBetweenObservationsSourceValue);
				}
			}
		}
		var orientationSourceValue = __store.GetProperty<string>("OrientationSource", null);
		if(orientationSourceValue != null && orientationSourceValue.StartsWith("Variable\\", StringComparison.Ordinal)) {
			if(! __variables.TryGetValue(orientationSourceValue, out DocumentVariable variable__orientationSourceValue)) {
				__store.StoreProperty("OrientationSource", null);
			}
			else {
				object fieldValue__orientationSourceValue = variable__orientationSourceValue.ValueFromField(typeof(global::System.Windows.Controls.Orientation), null);
				if(fieldValue__orientationSourceValue != null) {
					if(! (fieldValue__orientationSourceValue is global::System.Windows.Controls.Orientation)) {
						fieldValue__orientationSourceValue = __converter.ChangeType(typeof(global::System.Windows.Controls.Orientation), fieldValue__orientationSourceValue);
					}
					__store.StoreProperty("Orientation", fieldValue__orientationSourceValue);
				}
			}
		}
		var positionValueSourceValue = __store.GetProperty<string>("PositionValueSource", null);
		if(positionValueSourceValue != null && positionValueSourceValue.StartsWith("Variable\\", StringComparison.Ordinal)) {
			if(! __variables.TryGetValue(positionValueSourceValue, out DocumentVariable variable__positionValueSourceValue)) {
				__store.StoreProperty("PositionValueSource", null);
			}
			else {
				object fieldValue__positionValueSourceValue = variable__positionValueSourceValue.ValueFromField(typeof(double), null);
				if(fieldValue__positionValueSourceValue != null) {
					if(! (fieldValue__positionValueSourceValue is double)) {
						fieldValue__positionValueSourceValue = __converter.ChangeType(typeof(double), fieldValue__positionValueSourceValue);
					}
					__store.StoreProperty("PositionValue", fieldValue__positionValueSourceValue);
				}
			}
		}
		var positionPointInTimeSourceValue = __store.GetProperty<string>("PositionPointInTimeSource", null);
		if(positionPointInTimeSourceValue != null && positionPointInTimeSourceValue.StartsWith("Variable\\", StringComparison.Ordinal)) {
			if(! __variables.TryGetValue(positionPointInTimeSourceValue, out DocumentVariable variable__positionPointInTimeSourceValue)) {
				__store.StoreProperty("PositionPointInTimeSource", null);
			}
			else {
				object fieldValue__positionPointInTimeSourceValue = variable__positionPointInTimeSourceValue.ValueFromField(typeof(ZallaRen.Common.Entities.PointInTime), null);
				if(fieldValue__positionPointInTimeSourceValue != null) {
					if(! (fieldValue__positionPointInTimeSourceValue is ZallaRen.Common.Entities.PointInTime)) {
						fieldValue__positionPointInTimeSourceValue = __converter.ChangeType(typeof(ZallaRen.Common.Entities.PointInTime), fieldValue__positionPointInTimeSourceValue);
					}
					__store.StoreProperty("PositionPointInTime", fieldValue__positionPointInTimeSourceValue);
				}
			}
		}
		var useCustomStyleSourceValue = __store.GetProperty<string>("UseCustomStyleSource", null);
		if(useCustomStyleSourceValue != null && useCustomStyleSourceValue.StartsWith("Variable\\", StringComparison.Ordinal)) {
			if(! __variables.TryGetValue(useCustomStyleSourceValue, out DocumentVariable variable__useCustomStyleSourceValue)) {
				__store.StoreProperty("UseCustomStyleSource", null);
			}
			else {
				object fieldValue__useCustomStyleSourceValue = variable__useCustomStyleSourceValue.ValueFromField(typeof(bool), null);
				if(fieldValue__useCustomStyleSourceValue != null) {
					if(! (fieldValue__useCustomStyleSourceValue is bool)) {
						fieldValue__useCustomStyleSourceValue = __converter.ChangeType(typeof(bool), fieldValue__useCustomStyleSourceValue);
					}
					__store.StoreProperty("UseCustomStyle", fieldValue__useCustomStyleSourceValue);
				}
			}
		}
		var colorSourceValue = __store.GetProperty<string>("ColorSource", null);
		if(colorSourceValue != null && colorSourceValue.StartsWith("Variable\\", StringComparison.Ordinal)) {
			if(! __variables.TryGetValue(colorSourceValue, out DocumentVariable variable__colorSourceValue)) {
				__store.StoreProperty("ColorSource", null);
			}
			else {
				object fieldValue__colorSourceValue = variable__colorSourceValue.ValueFromField(typeof(global::System.Windows.Media.Color), null);
				if(fieldValue__colorSourceValue != null) {
					if(! (fieldValue__colorSourceValue is global::System.Windows.Media.Color)) {
						fieldValue__colorSourceValue = __converter.ChangeType(typeof(global::System.Windows.Media.Color), fieldValue__colorSourceValue);
					}
					__store.StoreProperty("Color", fieldValue__colorSourceValue);
				}
			}
		}
		var lineWidthSourceValue = __store.GetProperty<string>("LineWidthSource", null);
		if(lineWidthSourceValue != null && lineWidthSourceValue.StartsWith("Variable\\", StringComparison.Ordinal)) {
			if(! __variables.TryGetValue(lineWidthSourceValue, out DocumentVariable variable__lineWidthSourceValue)) {
				__store.StoreProperty("LineWidthSource", null);
			}
			else {
				object fieldValue__lineWidthSourceValue = variable__lineWidthSourceValue.ValueFromField(typeof(double), null);
				if(fieldValue__lineWidthSourceValue != null) {
					if(! (fieldValue__lineWidthSourceValue is double)) {
						fieldValue__lineWidthSourceValue = __converter.ChangeType(typeof(double), fieldValue__lineWidthSourceValue);
					}
					__store.StoreProperty("LineWidth", fieldValue__lineWidthSourceValue);
				}
			}
		}
		var lineDashStyleSourceValue = __store.GetProperty<string>("LineDashStyleSource", null);
		if(lineDashStyleSourceValue != null && lineDashStyleSourceValue.StartsWith("Variable\\", StringComparison.Ordinal)) {
			if(! __variables.TryGetValue(lineDashStyleSourceValue, out DocumentVariable variable__lineDashStyleSourceValue)) {
				__store.StoreProperty("LineDashStyleSource", null);
				return;
			}
			object fieldValue__lineDashStyleSourceValue = variable__lineDashStyleSourceValue.ValueFromField(typeof(ZallaRen.AnalyticsProperties.Analyses.LineDashStyle), null);
			if(fieldValue__lineDashStyleSourceValue != null) {
				if(! (fieldValue__lineDashStyleSourceValue is ZallaRen.AnalyticsProperties.Analyses.LineDashStyle)) {
					fieldValue__lineDashStyleSourceValue = __converter.ChangeType(typeof(ZallaRen.AnalyticsProperties.Analyses.LineDashStyle), fieldValue__lineDashStyleSourceValue);
				}
				__store.StoreProperty("LineDashStyle", fieldValue__lineDashStyleSourceValue);
			}
		}
	}
	#endregion ApplyVariables
	#region GeneratedLoadRecord

	void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
	{
		LoadRecordFromStoreGenerated(__store, __converter, __factory);
	}

	protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
	{
		var propValue__IsForeground = __store.GetPropertyObject("IsForeground");
		if (propValue__IsForeground != null) {
			if (propValue__IsForeground is bool __typedValue__IsForeground) {
				IsForeground = __typedValue__IsForeground;
			} else {
				IsForeground = __converter.ChangeType<bool>(propValue__IsForeground);
			}
		} else {
			if (this is IPropertyDefault __store__IsForeground && __store__IsForeground.HasDefaultValue("IsForeground")
				&& __store__IsForeground.GetDefaultValue("IsForeground") is var propDefault__IsForeground) {
				if (propDefault__IsForeground is bool __typedDefault__IsForeground) {
					IsForeground = __typedDefault__IsForeground;
				} else if (propDefault__IsForeground != null) {
					IsForeground = __converter.ChangeType<bool>(propDefault__IsForeground);
				}
			} else {
				IsForeground = false;
			}
		}
		var propValue__UseAlternateScale = __store.GetPropertyObject("UseAlternateScale");
		if (propValue__UseAlternateScale != null) {
			if (propValue__UseAlternateScale is bool __typedValue__UseAlternateScale) {
				UseAlternateScale = __typedValue__UseAlternateScale;
			} else {
				UseAlternateScale = __converter.ChangeType<bool>(propValue__UseAlternateScale);
			}
		} else {
			if (this is IPropertyDefault __store__UseAlternateScale && __store__UseAlternateScale.HasDefaultValue("UseAlternateScale")
				&& __store__UseAlternateScale.GetDefaultValue("UseAlternateScale") is var propDefault__UseAlternateScale) {
				if (propDefault__UseAlternateScale is bool __typedDefault__UseAlternateScale) {
					UseAlternateScale = __typedDefault__UseAlternateScale;
				} else if (propDefault__UseAlternateScale != null) {
					UseAlternateScale = __converter.ChangeType<bool>(propDefault__UseAlternateScale);
				}
			} else {
				UseAlternateScale = false;
			}
		}
		var propValue__DrawBetweenObservations = __store.GetPropertyObject("DrawBetweenObservations");
		if (propValue__DrawBetweenObservations != null) {
			if (propValue__DrawBetweenObservations is bool __typedValue__DrawBetweenObservations) {
				DrawBetweenObservations = __typedValue__DrawBetweenObservations;
			} else {
				DrawBetweenObservations = __converter.ChangeType<bool>(propValue__DrawBetweenObservations);
			}
		} else {
			if (this is IPropertyDefault __store__DrawBetweenObservations && __store__DrawBetweenObservations.HasDefaultValue("DrawBetweenObservations")
				&& __store__DrawBetweenObservations.GetDefaultValue("DrawBetweenObservations") is var propDefault__DrawBetweenObservations) {
				if (propDefault__DrawBetweenObservations is bool __typedDefault__DrawBetweenObservations) {
					DrawBetweenObservations = __typedDefault__DrawBetweenObservations;
				} else if (propDefault__DrawBetweenObservations != null) {
					DrawBetweenObservations = __converter.ChangeType<bool>(propDefault__DrawBetweenObservations);
				}
			} else {
				DrawBetweenObservations = false;
			}
		}
		var propValue__Orientation = __store.GetPropertyObject("Orientation");
		if (propValue__Orientation != null) {
			if (propValue__Orientation is Orientation __typedValue__Orientation) {
				Orientation = __typedValue__Orientation;
			} else {
				Orientation = __converter.ChangeType<Orientation>(propValue__Orientation);
			}
		} else {
			if (this is IPropertyDefault __store__Orientation && __store__Orientation.HasDefaultValue("Orientation")
				&& __store__Orientation.GetDefaultValue("Orientation") is var propDefault__Orientation) {
				if (propDefault__Orientation is Orientation __typedDefault__Orientation) {
					Orientation = __typedDefault__Orientation;
				} else if (propDefault__Orientation != null) {
					Orientation = __converter.ChangeType<Orientation>(propDefault__Orientation);
				}
			} else {
				Orientation = Orientation.Horizontal;
			}
		}
		var propValue__PositionValue = __store.GetPropertyObject("PositionValue");
		if (propValue__PositionValue != null) {
			if (propValue__PositionValue is double __typedValue__PositionValue) {
				PositionValue = __typedValue__PositionValue;
			} else {
				PositionValue = __converter.ChangeType<double>(propValue__PositionValue);
			}
		} else {
			if (this is IPropertyDefault __store__PositionValue && __store__PositionValue.HasDefaultValue("PositionValue")
				&& __store__PositionValue.GetDefaultValue("PositionValue") is var propDefault__PositionValue) {
				if (propDefault__PositionValue is double __typedDefault__PositionValue) {
					PositionValue = __typedDefault__PositionValue;
				} else if (propDefault__PositionValue != null) {
					PositionValue = __converter.ChangeType<double>(propDefault__PositionValue);
				}
			} else {
				PositionValue = 0;
			}
		}
		var propValue__PositionPointInTime = __store.GetPropertyObject("PositionPointInTime");
		if (propValue__PositionPointInTime != null) {
			if (propValue__PositionPointInTime is ZallaRen.Common.Entities.PointInTime __typedValue__PositionPointInTime) {
				PositionPointInTime = __typedValue__PositionPointInTime;
			} else {
				PositionPointInTime = __converter.ChangeType<ZallaRen.Common.Entities.PointInTime>(propValue__PositionPointInTime);
			}
		} else {
			if (this is IPropertyDefault __store__PositionPointInTime && __store__PositionPointInTime.HasDefaultValue("PositionPointInTime")
				&& __store__PositionPointInTime.GetDefaultValue("PositionPointInTime") is var propDefault__PositionPointInTime) {
				if (propDefault__PositionPointInTime is ZallaRen.Common.Entities.PointInTime __typedDefault__PositionPointInTime) {
					PositionPointInTime = __typedDefault__PositionPointInTime;
				} else if (propDefault__PositionPointInTime != null) {
					PositionPointInTime = __converter.ChangeType<ZallaRen.Common.Entities.PointInTime>(propDefault__PositionPointInTime);
				} else {
					PositionPointInTime = null;
				}
			} else {
				PositionPointInTime = __converter.ChangeType<ZallaRen.Common.Entities.PointInTime>("");
			}
		}
		var propValue__UseCustomStyle = __store.GetPropertyObject("UseCustomStyle");
		if (propValue__UseCustomStyle != null) {
			if (propValue__UseCustomStyle is bool __typedValue__UseCustomStyle) {
				UseCustomStyle = __typedValue__UseCustomStyle;
			} else {
				UseCustomStyle = __converter.ChangeType<bool>(propValue__UseCustomStyle);
			}
		} else {
			if (this is IPropertyDefault __store__UseCustomStyle && __store__UseCustomStyle.HasDefaultValue("UseCustomStyle")
				&& __store__UseCustomStyle.GetDefaultValue("UseCustomStyle") is var propDefault__UseCustomStyle) {
				if (propDefault__UseCustomStyle is bool __typedDefault__UseCustomStyle) {
					UseCustomStyle = __typedDefault__UseCustomStyle;
				} else if (propDefault__UseCustomStyle != null) {
					UseCustomStyle = __converter.ChangeType<bool>(propDefault__UseCustomStyle);
				}
			} else {
				UseCustomStyle = false;
			}
		}
		var propValue__Color = __store.GetPropertyObject("Color");
		if (propValue__Color != null) {
			if (propValue__Color is global::System.Windows.Media.Color __typedValue__Color) {
				Color = __typedValue__Color;
			} else {
				Color = __converter.ChangeType<global::System.Windows.Media.Color>(propValue__Color);
			}
		} else {
			if (this is IPropertyDefault __store__Color && __store__Color.HasDefaultValue("Color")
				&& __store__Color.GetDefaultValue("Color") is var propDefault__Color) {
				if (propDefault__Color is global::System.Windows.Media.Color __typedDefault__Color) {
					Color = __typedDefault__Color;
				} else if (propDefault__Color != null) {
					Color = __converter.ChangeType<global::System.Windows.Media.Color>(propDefault__Color);
				}
			} else {
				Color = __converter.ChangeType<global::System.Windows.Media.Color>("LightBlue");
			}
		}
		var propValue__LineWidth = __store.GetPropertyObject("LineWidth");
		if (propValue__LineWidth != null) {
			if (propValue__LineWidth is double __typedValue__LineWidth) {
				LineWidth = __typedValue__LineWidth;
			} else {
				LineWidth = __converter.ChangeType<double>(propValue__LineWidth);
			}
		} else {
			if (this is IPropertyDefault __store__LineWidth && __store__LineWidth.HasDefaultValue("LineWidth")
				&& __store__LineWidth.GetDefaultValue("LineWidth") is var propDefault__LineWidth) {
				if (propDefault__LineWidth is double __typedDefault__LineWidth) {
					LineWidth = __typedDefault__LineWidth;
				} else if (propDefault__LineWidth != null) {
					LineWidth = __converter.ChangeType<double>(propDefault__LineWidth);
				}
			} else {
				LineWidth = 1.0;
			}
		}
		var propValue__LineDashStyle = __store.GetPropertyObject("LineDashStyle");
		if (propValue__LineDashStyle != null) {
			if (propValue__LineDashStyle is ZallaRen.AnalyticsProperties.Analyses.LineDashStyle __typedValue__LineDashStyle) {
				LineDashStyle = __typedValue__LineDashStyle;
			} else {
				LineDashStyle = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>(propValue__LineDashStyle);
			}
		} else {
			if (this is IPropertyDefault __store__LineDashStyle && __store__LineDashStyle.HasDefaultValue("LineDashStyle")
				&& __store__LineDashStyle.GetDefaultValue("LineDashStyle") is var propDefault__LineDashStyle) {
				if (propDefault__LineDashStyle is ZallaRen.AnalyticsProperties.Analyses.LineDashStyle __typedDefault__LineDashStyle) {
					LineDashStyle = __typedDefault__LineDashStyle;
				} else if (propDefault__LineDashStyle != null) {
					LineDashStyle = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>(propDefault__LineDashStyle);
				}
			} else {
				LineDashStyle = ZallaRen.AnalyticsProperties.Analyses.LineDashStyle.Solid;
			}
		}
		var propNested__AxisLabel = __store.GetPropertyObject("AxisLabel") as ImmutableSearchTree<string, object>;
		var value__AxisLabel = AxisLabel;
		if (value__AxisLabel != null) {
			new AnalysisChannelProperties("AxisLabel", (ImmutableSearchTree<string, object>)propNested__AxisLabel?? ImmutableSearchTree<string, object>.Empty)
				.LoadRecord<AxisAnnotationValueLabelProperties>(value__AxisLabel, __converter, __factory);
		} else {
			var nestedStore = new AnalysisChannelProperties("AxisLabel", (ImmutableSearchTree<string, object>)propNested__AxisLabel?? ImmutableSearchTree<string, object>.Empty);
			var nestedValue = (AxisAnnotationValueLabelProperties)__factory.Create(typeof(AxisAnnotationValueLabelProperties), "AxisLabel", nestedStore);
			if(nestedValue != null) {
				nestedStore.LoadRecord<AxisAnnotationValueLabelProperties>(nestedValue, __converter, __factory);
				AxisLabel = nestedValue;
			}
		}
		var propNested__Label = __store.GetPropertyObject("Label") as ImmutableSearchTree<string, object>;
		var value__Label = Label;
		if (value__Label != null) {
			new AnalysisChannelProperties("Label", (ImmutableSearchTree<string, object>)propNested__Label?? ImmutableSearchTree<string, object>.Empty)
				.LoadRecord<OrnamentProperties>(value__Label, __converter, __factory);
		} else {
			var nestedStore = new AnalysisChannelProperties("Label", (ImmutableSearchTree<string, object>)propNested__Label?? ImmutableSearchTree<string, object>.Empty);
			var nestedValue = (OrnamentProperties)__factory.Create(typeof(OrnamentProperties), "Label", nestedStore);
			if(nestedValue != null) {
				nestedStore.LoadRecord<OrnamentProperties>(nestedValue, __converter, __factory);
				Label = nestedValue;
			}
		}
		var propValue__IsForegroundSource = __store.GetPropertyObject("IsForegroundSource");
		if (propValue__IsForegroundSource != null) {
			if (propValue__IsForegroundSource is string __typedValue__IsForegroundSource) {
				IsForegroundSource = __typedValue__IsForegroundSource;
			} else {
				IsForegroundSource = __converter.ChangeType<string>(propValue__IsForegroundSource);
			}
		} else {
			IsForegroundSource = null;
		}
		var propValue__UseAlternateScaleSource = __store.GetPropertyObject("UseAlternateScaleSource");
		if (propValue__UseAlternateScaleSource != null) {
			if (propValue__UseAlternateScaleSource is string __typedValue__UseAlternateScaleSource) {
				UseAlternateScaleSource = __typedValue__UseAlternateScaleSource;
			} else {
				UseAlternateScaleSource = __converter.ChangeType<string>(propValue__UseAlternateScaleSource);
			}
		} else {
			UseAlternateScaleSource = null;
		}
		var propValue__DrawBetweenObservationsSource = __store.GetPropertyObject("DrawBetweenObservationsSource");
		if (propValue__DrawBetweenObservationsSource != null) {
			if (propValue__DrawBetweenObservationsSource is string __typedValue__DrawBetweenObservationsSource) {
				DrawBetweenObservationsSource = __typedValue__DrawBetweenObservationsSource;
			} else {
				DrawBetweenObservationsSource = __converter.ChangeType<string>(propValue__DrawBetweenObservationsSource);
			}
		} else {
			DrawBetweenObservationsSource = null;
		}
		var propValue__OrientationSource = __store.GetPropertyObject("OrientationSource");
		if (propValue__OrientationSource != null) {
			if (propValue__OrientationSource is string __typedValue__OrientationSource) {
				OrientationSource = __typedValue__OrientationSource;
			} else {
				OrientationSource = __converter.ChangeType<string>(propValue__OrientationSource);
			}
		} else {
			OrientationSource = null;
		}
		var propValue__PositionValueSource = __store.GetPropertyObject("PositionValueSource");
		if (propValue__PositionValueSource != null) {
			if (propValue__PositionValueSource is string __typedValue__PositionValueSource) {
				PositionValueSource = __typedValue__PositionValueSource;
			} else {
				PositionValueSource = __converter.ChangeType<string>(propValue__PositionValueSource);
			}
		} else {
			PositionValueSource = null;
		}
		var propValue__PositionPointInTimeSource = __store.GetPropertyObject("PositionPointInTimeSource");
		if (propValue__PositionPointInTimeSource != null) {
			if (propValue__PositionPointInTimeSource is string __typedValue__PositionPointInTimeSource) {
				PositionPointInTimeSource = __typedValue__PositionPointInTimeSource;
			} else {
				PositionPointInTimeSource = __converter.ChangeType<string>(propValue__PositionPointInTimeSource);
			}
		} else {
			PositionPointInTimeSource = null;
		}
		var propValue__UseCustomStyleSource = __store.GetPropertyObject("UseCustomStyleSource");
		if (propValue__UseCustomStyleSource != null) {
			if (propValue__UseCustomStyleSource is string __typedValue__UseCustomStyleSource) {
				UseCustomStyleSource = __typedValue__UseCustomStyleSource;
			} else {
				UseCustomStyleSource = __converter.ChangeType<string>(propValue__UseCustomStyleSource);
			}
		} else {
			UseCustomStyleSource = null;
		}
		var propValue__ColorSource = __store.GetPropertyObject("ColorSource");
		if (propValue__ColorSource != null) {
			if (propValue__ColorSource is string __typedValue__ColorSource) {
				ColorSource = __typedValue__ColorSource;
			} else {
				ColorSource = __converter.ChangeType<string>(propValue__ColorSource);
			}
		} else {
			ColorSource = null;
		}
		var propValue__LineWidthSource = __store.GetPropertyObject("LineWidthSource");
		if (propValue__LineWidthSource != null) {
			if (propValue__LineWidthSource is string __typedValue__LineWidthSource) {
				LineWidthSource = __typedValue__LineWidthSource;
			} else {
				LineWidthSource = __converter.ChangeType<string>(propValue__LineWidthSource);
			}
		} else {
			LineWidthSource = null;
		}
		var propValue__LineDashStyleSource = __store.GetPropertyObject("LineDashStyleSource");
		if (propValue__LineDashStyleSource != null) {
			if (propValue__LineDashStyleSource is string __typedValue__LineDashStyleSource) {
				LineDashStyleSource = __typedValue__LineDashStyleSource;
			} else {
				LineDashStyleSource = __converter.ChangeType<string>(propValue__LineDashStyleSource);
			}
		} else {
			LineDashStyleSource = null;
		}
		(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
	}

	#endregion
	#region SourceProperties

	string m_isForegroundSource;

	[ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] {nameof(IsForeground)})]
	public string IsForegroundSource
	{
		get => m_isForegroundSource;
		set => SetProperty(ref m_isForegroundSource, value, nameof(IsForegroundSource));
	}

	string m_useAlternateScaleSource;

	[ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] {nameof(UseAlternateScale)})]
	public string UseAlternateScaleSource
	{
		get => m_useAlternateScaleSource;
		set => SetProperty(ref m_useAlternateScaleSource, value, nameof(UseAlternateScaleSource));
	}

	string m_drawBetweenObservationsSource;

	[ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] {nameof(DrawBetweenObservations)})]
	public string DrawBetweenObservationsSource
	{
		get => m_drawBetweenObservationsSource;
		set => SetProperty(ref m_drawBetweenObservationsSource, value, nameof(DrawBetweenObservationsSource));
	}

	string m_orientationSource;

	[ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] {nameof(Orientation)})]
	public string OrientationSource
	{
		get => m_orientationSource;
		set => SetProperty(ref m_orientationSource, value, nameof(OrientationSource));
	}

	string m_positionValueSource;

	[ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] {nameof(PositionValue)})]
	public string PositionValueSource
	{
		get => m_positionValueSource;
		set => SetProperty(ref m_positionValueSource, value, nameof(PositionValueSource));
	}

	string m_positionPointInTimeSource;

	[ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] {nameof(PositionPointInTime)})]
	public string PositionPointInTimeSource
	{
		get => m_positionPointInTimeSource;
		set => SetProperty(ref m_positionPointInTimeSource, value, nameof(PositionPointInTimeSource));
	}

	string m_useCustomStyleSource;

	[ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] {nameof(UseCustomStyle)})]
	public string UseCustomStyleSource
	{
		get => m_useCustomStyleSource;
		set => SetProperty(ref m_useCustomStyleSource, value, nameof(UseCustomStyleSource));
	}

	string m_colorSource;

	[ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] {nameof(Color)})]
	public string ColorSource
	{
		get => m_colorSource;
		set => SetProperty(ref m_colorSource, value, nameof(ColorSource));
	}

	string m_lineWidthSource;

	[ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] {nameof(LineWidth)})]
	public string LineWidthSource
	{
		get => m_lineWidthSource;
		set => SetProperty(ref m_lineWidthSource, value, nameof(LineWidthSource));
	}

	string m_lineDashStyleSource;

	[ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] {nameof(LineDashStyle)})]
	public string LineDashStyleSource
	{
		get => m_lineDashStyleSource;
		set => SetProperty(ref m_lineDashStyleSource, value, nameof(LineDashStyleSource));
	}

	#endregion
}
} // namespace
