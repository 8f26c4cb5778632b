/*
 * Holds the settings for an annotation line on a time chart axis. Each public property wraps a
 * private field. Value and style properties are written through UpdateProperty, while each of the
 * ten Source strings is written through SetProperty and linked by its VariableTargets entry to
 * exactly one of those properties. The Manuscript attributes give each member a display name and a
 * default, and flag style settings with IsStyle and variable sources with IsSource. Nested objects
 * carry the axis value label and the ornament label settings.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Entities;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart;

[ManuscriptGenerator, CLSCompliant(false)]
public partial class AxisAnnotationProperties : ChannelIdPropertiesBase
{
   /// <summary>
   /// IsStyle = true marks this as a style setting. The declared default of false matches the
   /// field's uninitialized value.
   /// </summary>
   [ManuscriptProperty("In foreground", IsStyle = true, Default = false)]
   public bool IsForeground
   {
      get => m_isForeground;
      set { UpdateProperty(ref m_isForeground, value); }
   }

   [ManuscriptProperty("Use alternate scale", IsStyle = true, Default = false)]
   public bool UseAlternateScale
   {
      get => m_useAlternateScale;
      set => UpdateProperty(ref m_useAlternateScale, value);
   }

   [ManuscriptProperty("Draw between ticks", IsStyle = true, Default = false)]
   public bool DrawBetweenObservations
   {
      get => m_drawBetweenObservations;
      set => UpdateProperty(ref m_drawBetweenObservations, value);
   }

   /// <summary>
   /// Orientation.Horizontal is the zero value of the WPF Orientation enum, so the uninitialized
   /// field already equals the declared default. This property is not flagged as a style setting.
   /// </summary>
   [ManuscriptProperty("Orientation", Default = Orientation.Horizontal)]
   public Orientation Orientation
   {
      get => m_orientation;
      set { UpdateProperty(ref m_orientation, value); }
   }

   /// <summary>
   /// Holds the annotation's position as a plain number. The field is explicitly initialized to 0,
   /// which matches the declared default.
   /// </summary>
   [ManuscriptProperty("Position", Default = 0d)]
   public double PositionValue
   {
      get => m_positionValue;
      set { UpdateProperty(ref m_positionValue, value); }
   }

   /// <summary>
   /// Shares the display name "Position" with PositionValue but holds the position as a
   /// PointInTime. Its field starts at PointInTime.Empty.
   /// </summary>
   [ManuscriptProperty("Position", Default = "")]
   public PointInTime PositionPointInTime
   {
      get => m_positionPointInTime;
      set { UpdateProperty(ref m_positionPointInTime, value); }
   }

   [ManuscriptProperty("Use custom style", IsStyle = true, Default = false)]
   public bool UseCustomStyle
   {
      get => m_useCustomStyle;
      set => UpdateProperty(ref m_useCustomStyle, value);
   }

   /// <summary>
   /// The default is given as the color name "LightBlue". The field is initialized to
   /// Colors.LightBlue, so a new instance already agrees with that default.
   /// </summary>
   [ManuscriptProperty("Line color", Default = "LightBlue", IsStyle = true)]
   public Color Color
   {
      get => m_color;
      set => UpdateProperty(ref m_color, value);
   }

   /// <summary>
   /// The field initializer of 1.0 matches this declared default.
   /// </summary>
   [ManuscriptProperty("Line width", Default = 1.0, IsStyle = true)]
   public double LineWidth
   {
      get => m_lineWidth;
      set { UpdateProperty(ref m_lineWidth, value); }
   }

   [ManuscriptProperty("Line dash style", Default = LineDashStyle.Solid, IsStyle = true)]
   public LineDashStyle LineDashStyle
   {
      get => m_lineDashStyle;
      set { UpdateProperty(ref m_lineDashStyle, value); }
   }

   /// <summary>
   /// Marked as a nested property group rather than a single value. The backing field has no
   /// initializer and the constructor sets nothing, so this is null on a new instance until
   /// assigned.
   /// </summary>
   [ManuscriptNestedProperty]
   public AxisAnnotationValueLabelProperties AxisLabel
   {
      get => m_axisLabel;
      set { UpdateProperty(ref m_axisLabel, value); }
   }

   /// <summary>
   /// Like AxisLabel, this starts as null because neither the field nor the constructor creates an
   /// OrnamentProperties.
   /// </summary>
   [ManuscriptNestedProperty]
   public OrnamentProperties Label
   {
      get => m_label;
      set { UpdateProperty(ref m_label, value); }
   }

   /// <summary>
   /// VariableTargets uses nameof, so renaming IsForeground also updates this link. The same
   /// pattern pairs each Source string below with its own target.
   /// </summary>
   [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(IsForeground)])]
   public string IsForegroundSource
   {
      get => m_isForegroundSource;
      // The Source strings are written through SetProperty, while the values they target go
      // through UpdateProperty.
      set { SetProperty(ref m_isForegroundSource, value); }
   }

   [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(UseAlternateScale)])]
   public string UseAlternateScaleSource
   {
      get => m_useAlternateScaleSource;
      set { SetProperty(ref m_useAlternateScaleSource, value); }
   }

   [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(DrawBetweenObservations)])]
   public string DrawBetweenObservationsSource
   {
      get => m_drawBetweenObservationsSource;
      set { SetProperty(ref m_drawBetweenObservationsSource, value); }
   }

   [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(Orientation)])]
   public string OrientationSource
   {
      get => m_orientationSource;
      set { SetProperty(ref m_orientationSource, value); }
   }

   [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(PositionValue)])]
   public string PositionValueSource
   {
      get => m_positionValueSource;
      set { SetProperty(ref m_positionValueSource, value); }
   }

   [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(PositionPointInTime)])]
   public string PositionPointInTimeSource
   {
      get => m_positionPointInTimeSource;
      set { SetProperty(ref m_positionPointInTimeSource, value); }
   }

   [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(UseCustomStyle)])]
   public string UseCustomStyleSource
   {
      get => m_useCustomStyleSource;
      set { SetProperty(ref m_useCustomStyleSource, value); }
   }

   [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(Color)])]
   public string ColorSource
   {
      get => m_colorSource;
      set { SetProperty(ref m_colorSource, value); }
   }

   [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(LineWidth)])]
   public string LineWidthSource
   {
      get => m_lineWidthSource;
      set { SetProperty(ref m_lineWidthSource, value); }
   }

   [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(LineDashStyle)])]
   public string LineDashStyleSource
   {
      get => m_lineDashStyleSource;
      set { SetProperty(ref m_lineDashStyleSource, value); }
   }

   /// <summary>
   /// The constructor does no work. Every initial value comes from the field initializers or the
   /// type defaults.
   /// </summary>
   public AxisAnnotationProperties()
   {
   }

   #region --- Private --------------------------------------------------------------

   /// <summary>
   /// Fields without initializers start at the type default: false, the enum's zero value, or null
   /// for the strings and nested objects.
   /// </summary>
   private bool m_isForeground;
   private bool m_useAlternateScale;
   private Orientation m_orientation;
   private double m_positionValue = 0;
   private PointInTime m_positionPointInTime = PointInTime.Empty;
   private bool m_useCustomStyle;
   private Color m_color = Colors.LightBlue;
   private double m_lineWidth = 1.0;
   private AxisAnnotationValueLabelProperties m_axisLabel;
   private bool m_drawBetweenObservations;
   private OrnamentProperties m_label;
   /// <summary>
   /// No initializer here, so this starts at the LineDashStyle zero value.
   /// </summary>
   private LineDashStyle m_lineDashStyle;
   private string m_isForegroundSource;
   private string m_useAlternateScaleSource;
   private string m_drawBetweenObservationsSource;
   private string m_orientationSource;
   private string m_positionValueSource;
   private string m_positionPointInTimeSource;
   private string m_useCustomStyleSource;
   private string m_colorSource;
   private string m_lineWidthSource;
   private string m_lineDashStyleSource;

   #endregion
}
