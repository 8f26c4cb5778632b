using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.Json.Serialization;
using System.Windows.Media;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public class GraphTemplateProperties : PropertyChangedBase, IPropertyDefault, IGraphTemplate,
        IGeneratedApplyProperties<GraphTemplateProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        [JsonConstructor]
        public GraphTemplateProperties(int index)
        {
            Index = index;
        }

        /// <summary>
        /// Create a template without an index, to be used as a default.
        /// </summary>
        public GraphTemplateProperties()
            : this(0)
        {
        }

        /// <inheritdoc />
        [ManuscriptProperty("Graph template height")]
        public double Height
        {
            get { return m_height; }
            set { UpdateProperty(ref m_height, value, nameof(Height)); }
        }

        [ManuscriptProperty("Graph template color", Default = nameof(Colors.White), ReadOnly = true)]
        [JsonIgnore]
        public Color Color
        {
            get { return m_color; }
            set { UpdateProperty(ref m_color, value, nameof(Color)); }
        }

        [ManuscriptNestedProperty(TreatAsValueType = true, Default = nameof(Colors.White), IsStyle = true)]
        [ManuscriptPropertyMirror("StartColor", nameof(Color), TransferBack = nameof(GradientColor.ApplyLegacy))]
        public GradientColor GradientColor
        {
            get { return m_gradientColor; }
            set { UpdateProperty(ref m_gradientColor, value, nameof(GradientColor)); }
        }

        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "DarkBlue", IsStyle = true)]
        public GradientColor GradientColorTwo
        {
            get { return m_gradientColorTwo; }
            set { UpdateProperty(ref m_gradientColorTwo, value, nameof(GradientColorTwo)); }
        }

        [ManuscriptProperty("Graph template border color", IsStyle = true)]
        public Color BorderColor
        {
            get { return m_borderColor; }
            set { UpdateProperty(ref m_borderColor, value, nameof(BorderColor)); }
        }

        [ManuscriptProperty("Graph template line width", IsStyle = true)]
        public double LineWidth
        {
            get { return m_lineWidth; }
            set { UpdateProperty(ref m_lineWidth, value, nameof(LineWidth)); }
        }

        [ManuscriptProperty("Graph template border width", IsStyle = true)]
        public double BorderWidth
        {
            get { return m_borderWidth; }
            set { UpdateProperty(ref m_borderWidth, value, nameof(BorderWidth)); }
        }

        [ManuscriptProperty("Graph template line dash style", IsStyle = true)]
        public LineDashStyle LineDashStyle
        {
            get { return m_lineDashStyle; }
            set { UpdateProperty(ref m_lineDashStyle, value, nameof(LineDashStyle)); }
        }

        [ManuscriptProperty("Graph template marker style", IsStyle = true)]
        public MarkerStyle MarkerStyle
        {
            get { return m_markerStyle; }
            set { UpdateProperty(ref m_markerStyle, value, nameof(MarkerStyle)); }
        }

        [ManuscriptProperty("Graph template marker color", IsStyle = true)]
        public Color MarkerColor
        {
            get { return m_markerColor; }
            set { UpdateProperty(ref m_markerColor, value, nameof(MarkerColor)); }
        }

        [ManuscriptProperty("Graph template marker size", IsStyle = true)]
        public double MarkerSize
        {
            get { return m_markerSize; }
            set { UpdateProperty(ref m_markerSize, value, nameof(MarkerSize)); }
        }

        [JsonPropertyName("index")]
        public int Index { get; }

        [ManuscriptProperty("Graph template forecast color", Default = nameof(Colors.White), ReadOnly = true)]
        [JsonIgnore]
        public Color ForecastColor
        {
            get { return m_forecastColor; }
            set { UpdateProperty(ref m_forecastColor, value, nameof(ForecastColor)); }
        }

        [ManuscriptNestedProperty(TreatAsValueType = true, Default = nameof(Colors.White), IsStyle = true)]
        [ManuscriptPropertyMirror("StartColor", nameof(ForecastColor), TransferBack = nameof(GradientColor.ApplyLegacy))]
        public GradientColor ForecastGradientColor
        {
            get { return m_forecastGradientColor; }
            set { UpdateProperty(ref m_forecastGradientColor, value, nameof(ForecastGradientColor)); }
        }

        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "Blue", IsStyle = true)]
        public GradientColor ForecastGradientColorTwo
        {
            get { return m_forecastGradientColorTwo; }
            set { UpdateProperty(ref m_forecastGradientColorTwo, value, nameof(ForecastGradientColorTwo)); }
        }

        [ManuscriptProperty("Graph template forecast border color", IsStyle = true)]
        public Color ForecastBorderColor
        {
            get { return m_forecastBorderColor; }
            set { UpdateProperty(ref m_forecastBorderColor, value, nameof(ForecastBorderColor)); }
        }

        [ManuscriptProperty("Graph template forecast line width", IsStyle = true)]
        public double ForecastLineWidth
        {
            get { return m_forecastLineWidth; }
            set { UpdateProperty(ref m_forecastLineWidth, value, nameof(ForecastLineWidth)); }
        }

        [ManuscriptProperty("Graph template forecast border width", IsStyle = true)]
        public double ForecastBorderWidth
        {
            get { return m_forecastBorderWidth; }
            set { UpdateProperty(ref m_forecastBorderWidth, value, nameof(ForecastBorderWidth)); }
        }

        [ManuscriptProperty("Graph template forecast line dash style", IsStyle = true)]
        public LineDashStyle ForecastLineDashStyle
        {
            get { return m_forecastLineDashStyle; }
            set { UpdateProperty(ref m_forecastLineDashStyle, value, nameof(ForecastLineDashStyle)); }
        }

        [ManuscriptProperty("Graph template forecast marker style", IsStyle = true)]
        public MarkerStyle ForecastMarkerStyle
        {
            get { return m_forecastMarkerStyle; }
            set { UpdateProperty(ref m_forecastMarkerStyle, value, nameof(ForecastMarkerStyle)); }
        }

        [ManuscriptProperty("Graph template forecast marker color", IsStyle = true)]
        public Color ForecastMarkerColor
        {
            get { return m_forecastMarkerColor; }
            set { UpdateProperty(ref m_forecastMarkerColor, value, nameof(ForecastMarkerColor)); }
        }

        [ManuscriptProperty("Graph template forecast marker size", IsStyle = true)]
        public double ForecastMarkerSize
        {
            get { return m_forecastMarkerSize; }
            set { UpdateProperty(ref m_forecastMarkerSize, value, nameof(ForecastMarkerSize)); }
        }

        #region default

        /// <inheritdoc />
        public bool HasDefaultValue(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(Height):
                case nameof(Color):
                case nameof(GradientColor):
                case nameof(LineDashStyle):
                case nameof(ForecastColor):
                case nameof(BorderColor):
                case nameof(MarkerColor):
                case nameof(BorderWidth):
                case nameof(MarkerStyle):
                case nameof(LineWidth):
                case nameof(MarkerSize):
                case nameof(ForecastGradientColor):
                case nameof(ForecastLineDashStyle):
                case nameof(ForecastBorderColor):
                case nameof(ForecastMarkerColor):
                case nameof(ForecastBorderWidth):
                case nameof(ForecastMarkerStyle):
                case nameof(ForecastLineWidth):
                case nameof(ForecastMarkerSize):
                    return true;
                default:
                    return false;
            }
        }

        public object GetDefaultValue(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(Height):
                    return 20d;
                case nameof(Color):
                    return GetTemplateColor();
                case nameof(GradientColor):
                    return new GradientColor(GetTemplateColor());
                case nameof(ForecastColor):
                    return ColorUtilities.MakeHalfTransparent(GetTemplateColor());
                case nameof(ForecastGradientColor):
                    return new GradientColor(ColorUtilities.MakeHalfTransparent(GetTemplateColor()));
                case nameof(BorderColor):
                case nameof(ForecastBorderColor):
                    return ColorUtilities.MakeHalfTransparent(Colors.Black);
                case nameof(LineWidth):
                case nameof(ForecastLineWidth):
                    return (Index / 16 + 1) * 2d;
                case nameof(BorderWidth):
                case nameof(ForecastBorderWidth):
                    return 0d;
                case nameof(LineDashStyle):
                case nameof(ForecastLineDashStyle):
                    return LineDashStyle.Solid;
                case nameof(MarkerStyle):
                case nameof(ForecastMarkerStyle):
                    return GetTemplateMarkerStyle();
                case nameof(MarkerColor):
                    return GetTemplateColor();
                case nameof(ForecastMarkerColor):
                    return ColorUtilities.MakeHalfTransparent(GetTemplateColor());
                case nameof(MarkerSize):
                case nameof(ForecastMarkerSize):
                    return 8d;
                default:
                    throw new ArgumentOutOfRangeException(nameof(propertyName), propertyName, "No default.");
            }
        }
        
        Color GetTemplateColor()
        {
            switch (Index % 8)
            {
                case 0:
                    return ColorUtilities.TemplateColor1;
                case 1:
                    return ColorUtilities.TemplateColor2;
                case 2:
                    return ColorUtilities.TemplateColor3;
                case 3:
                    return ColorUtilities.TemplateColor4;
                case 4:
                    return ColorUtilities.TemplateColor5;
                case 5:
                    return ColorUtilities.TemplateColor6;
                case 6:
                    return ColorUtilities.TemplateColor7;
                default:
                    return Colors.Black;
            }
        }

        MarkerStyle GetTemplateMarkerStyle()
        {
            return (MarkerStyle)(Index % 6);
        }

        #endregion

        #region Copy generated - do not edit.
        // Copied from ApplyVariablesGenerated
        static GraphTemplateProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<GraphTemplateProperties>(ApplyVariablesGenerated);
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget
            (object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((GraphTemplateProperties)target, recordFactory, filter);
        }

        public virtual void ApplyTo
            (GraphTemplateProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            if (filter == null || filter(this, nameof(Height)))
                target.Height = Height;

            if (filter == null || filter(this, nameof(Color)))
                target.Color = Color;

            if (filter == null || filter(this, nameof(BorderColor)))
                target.BorderColor = BorderColor;

            if (filter == null || filter(this, nameof(LineWidth)))
                target.LineWidth = LineWidth;

            if (filter == null || filter(this, nameof(BorderWidth)))
                target.BorderWidth = BorderWidth;

            if (filter == null || filter(this, nameof(LineDashStyle)))
                target.LineDashStyle = LineDashStyle;

            if (filter == null || filter(this, nameof(MarkerStyle)))
                target.MarkerStyle = MarkerStyle;

            if (filter == null || filter(this, nameof(MarkerColor)))
                target.MarkerColor = MarkerColor;

            if (filter == null || filter(this, nameof(MarkerSize)))
                target.MarkerSize = MarkerSize;

            if (filter == null || filter(this, nameof(ForecastColor)))
                target.ForecastColor = ForecastColor;

            if (filter == null || filter(this, nameof(ForecastBorderColor)))
                target.ForecastBorderColor = ForecastBorderColor;

            if (filter == null || filter(this, nameof(ForecastLineWidth)))
                target.ForecastLineWidth = ForecastLineWidth;

            if (filter == null || filter(this, nameof(ForecastBorderWidth)))
                target.ForecastBorderWidth = ForecastBorderWidth;

            if (filter == null || filter(this, nameof(ForecastLineDashStyle)))
                target.ForecastLineDashStyle = ForecastLineDashStyle;

            if (filter == null || filter(this, nameof(ForecastMarkerStyle)))
                target.ForecastMarkerStyle = ForecastMarkerStyle;

            if (filter == null || filter(this, nameof(ForecastMarkerColor)))
                target.ForecastMarkerColor = ForecastMarkerColor;

            if (filter == null || filter(this, nameof(ForecastMarkerSize)))
                target.ForecastMarkerSize = ForecastMarkerSize;

            if (filter == null || filter(this, nameof(HeightSource)))
                target.HeightSource = HeightSource;

            if (filter == null || filter(this, nameof(GradientColorSource)))
                target.GradientColorSource = GradientColorSource;

            if (filter == null || filter(this, nameof(GradientColorTwoSource)))
                target.GradientColorTwoSource = GradientColorTwoSource;

            if (filter == null || filter(this, nameof(BorderColorSource)))
                target.BorderColorSource = BorderColorSource;

            if (filter == null || filter(this, nameof(LineWidthSource)))
                target.LineWidthSource = LineWidthSource;

            if (filter == null || filter(this, nameof(BorderWidthSource)))
                target.BorderWidthSource = BorderWidthSource;

            if (filter == null || filter(this, nameof(LineDashStyleSource)))
                target.LineDashStyleSource = LineDashStyleSource;

            if (filter == null || filter(this, nameof(MarkerStyleSource)))
                target.MarkerStyleSource = MarkerStyleSource;

            if (filter == null || filter(this, nameof(MarkerColorSource)))
                target.MarkerColorSource = MarkerColorSource;

            if (filter == null || filter(this, nameof(MarkerSizeSource)))
                target.MarkerSizeSource = MarkerSizeSource;

            if (filter == null || filter(this, nameof(ForecastGradientColorSource)))
                target.ForecastGradientColorSource = ForecastGradientColorSource;

            if (filter == null || filter(this, nameof(ForecastGradientColorTwoSource)))
                target.ForecastGradientColorTwoSource = ForecastGradientColorTwoSource;

            if (filter == null || filter(this, nameof(ForecastBorderColorSource)))
                target.ForecastBorderColorSource = ForecastBorderColorSource;

            if (filter == null || filter(this, nameof(ForecastLineWidthSource)))
                target.ForecastLineWidthSource = ForecastLineWidthSource;

            if (filter == null || filter(this, nameof(ForecastBorderWidthSource)))
                target.ForecastBorderWidthSource = ForecastBorderWidthSource;

            if (filter == null || filter(this, nameof(ForecastLineDashStyleSource)))
                target.ForecastLineDashStyleSource = ForecastLineDashStyleSource;

            if (filter == null || filter(this, nameof(ForecastMarkerStyleSource)))
                target.ForecastMarkerStyleSource = ForecastMarkerStyleSource;

            if (filter == null || filter(this, nameof(ForecastMarkerColorSource)))
                target.ForecastMarkerColorSource = ForecastMarkerColorSource;

            if (filter == null || filter(this, nameof(ForecastMarkerSizeSource)))
                target.ForecastMarkerSizeSource = ForecastMarkerSizeSource;

            if (filter == null || filter(this, nameof(GradientColor)))
            {
                var originalNestedProperty = GradientColor;
                if (originalNestedProperty == null)
                    throw new ArgumentException("Nested property 'GradientColor' in source must not be null.");
                var nestedProperty =
                    (GradientColor)recordFactory.Create(typeof(GradientColor), "GradientColor",
                        originalNestedProperty) ?? Activator.CreateInstance<GradientColor>();
                if (nestedProperty == null)
                    throw new InvalidOperationException("Could not create nested value for GradientColor");
                ManuscriptUtilities.ApplyProperties2(originalNestedProperty, nestedProperty, recordFactory, filter);
                target.GradientColor = nestedProperty;
            }

            if (filter == null || filter(this, nameof(GradientColorTwo)))
            {
                var originalNestedProperty = GradientColorTwo;
                if (originalNestedProperty == null)
                    throw new ArgumentException("Nested property 'GradientColorTwo' in source must not be null.");
                var nestedProperty =
                    (GradientColor)recordFactory.Create(typeof(GradientColor), "GradientColorTwo",
                        originalNestedProperty) ?? Activator.CreateInstance<GradientColor>();
                if (nestedProperty == null)
                    throw new InvalidOperationException("Could not create nested value for GradientColorTwo");
                ManuscriptUtilities.ApplyProperties2(originalNestedProperty, nestedProperty, recordFactory, filter);
                target.GradientColorTwo = nestedProperty;
            }

            if (filter == null || filter(this, nameof(ForecastGradientColor)))
            {
                var originalNestedProperty = ForecastGradientColor;
                if (originalNestedProperty == null)
                    throw new ArgumentException("Nested property 'ForecastGradientColor' in source must not be null.");
                var nestedProperty =
                    (GradientColor)recordFactory.Create(typeof(GradientColor), "ForecastGradientColor",
                        originalNestedProperty) ?? Activator.CreateInstance<GradientColor>();
                if (nestedProperty == null)
                    throw new InvalidOperationException("Could not create nested value for ForecastGradientColor");
                ManuscriptUtilities.ApplyProperties2(originalNestedProperty, nestedProperty, recordFactory, filter);
                target.ForecastGradientColor = nestedProperty;
            }

            if (filter == null || filter(this, nameof(ForecastGradientColorTwo)))
            {
                var originalNestedProperty = ForecastGradientColorTwo;
                if (originalNestedProperty == null)
                    throw new ArgumentException("Nested property 'ForecastGradientColorTwo' in source must not be null.");
                var nestedProperty =
                    (GradientColor)recordFactory.Create(typeof(GradientColor), "ForecastGradientColorTwo",
                        originalNestedProperty) ?? Activator.CreateInstance<GradientColor>();
                if (nestedProperty == null)
                    throw new InvalidOperationException("Could not create nested value for ForecastGradientColorTwo");
                ManuscriptUtilities.ApplyProperties2(originalNestedProperty, nestedProperty, recordFactory, filter);
                target.ForecastGradientColorTwo = nestedProperty;
            }
        }

        // Copied from ApplyVariables
        static void ApplyVariablesGenerated
             (ManuscriptPropertiesBase __store,
              IReadOnlyDictionary<string, DocumentVariable> __variables,
              IConverter __converter)
        {
            {  // start of property HeightSource
                var sourceName = __store.GetProperty<string>(nameof(HeightSource), null);
                if (sourceName != null && sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable variable;
                    if (!__variables.TryGetValue(sourceName, out variable))
                    {
                        __store.StoreProperty(nameof(HeightSource), null);
                    }
                    else
                    {
                        var value = variable.ValueFromField(typeof(double), null);
                        if (value != null)
                        {
                            if (!(value is double))
                                value = __converter.ChangeType(typeof(double), value);
                            __store.StoreProperty(nameof(Height), value);
                        }
                    }
                }
            }  // end of property HeightSource

            {  // start of property GradientColorSource
                var sourceName = __store.GetProperty<string>(nameof(GradientColorSource), null);
                if (sourceName != null && sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable variable;
                    if (!__variables.TryGetValue(sourceName, out variable))
                    {
                        __store.StoreProperty(nameof(GradientColorSource), null);
                    }
                    else
                    {
                        var value = variable.ValueFromField(typeof(GradientColor), null);
                        if (value != null)
                        {
                            if (!(value is GradientColor))
                                value = __converter.ChangeType(typeof(GradientColor), value);
                            {
                                // Automatically generated apply legacy
                                object TempName = ((GradientColor)value).StartColor;
                                if (TempName != null)
                                {
                                    object TempDefault = nameof(Colors.White);
                                    if (TempDefault != null)
                                    {
                                        if (TempName.GetType() != TempDefault.GetType())
                                        {
                                            object convValue;
                                            if (__converter.TryChangeType(TempName.GetType(), TempDefault, out convValue))
                                                TempDefault = convValue;
                                        }
                                        if (TempName.Equals(TempDefault))
                                            TempName = null;
                                    }
                                }
                                __store.StoreProperty(nameof(Color), TempName);
                                var nestedProperty = __store.GetOrCreateNestedProperty(nameof(GradientColor));
                                nestedProperty.StoreRecord(value, __converter);
                                __store.StoreProperty(nameof(GradientColor), (ImmutableSearchTree<string, object>)nestedProperty.ManuscriptPropertyStore);
                            }
                        }
                    }
                }
            }  // end of property GradientColorSource

            {  // start of property GradientColorTwoSource
                var sourceName = __store.GetProperty<string>(nameof(GradientColorTwoSource), null);
                if (sourceName != null && sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable variable;
                    if (!__variables.TryGetValue(sourceName, out variable))
                    {
                        __store.StoreProperty(nameof(GradientColorTwoSource), null);
                    }
                    else
                    {
                        var value = variable.ValueFromField(typeof(GradientColor), null);
                        if (value != null)
                        {
                            if (!(value is GradientColor))
                                value = __converter.ChangeType(typeof(GradientColor), value);
                            var nestedProperty = __store.GetOrCreateNestedProperty(nameof(GradientColorTwo));
                            nestedProperty.StoreRecord(value, __converter);
                            __store.StoreProperty(nameof(GradientColorTwo), (ImmutableSearchTree<string, object>)nestedProperty.ManuscriptPropertyStore);
                        }
                    }
                }
            }  // end of property GradientColorTwoSource

            {  // start of property BorderColorSource
                var sourceName = __store.GetProperty<string>(nameof(BorderColorSource), null);
                if (sourceName != null && sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable variable;
                    if (!__variables.TryGetValue(sourceName, out variable))
                    {
                        __store.StoreProperty(nameof(BorderColorSource), null);
                    }
                    else
                    {
                        var value = variable.ValueFromField(typeof(Color), null);
                        if (value != null)
                        {
                            if (!(value is Color))
                                value = __converter.ChangeType(typeof(Color), value);
                            __store.StoreProperty(nameof(BorderColor), value);
                        }
                    }
                }
            }  // end of property BorderColorSource

            {  // start of property LineWidthSource
                var sourceName = __store.GetProperty<string>(nameof(LineWidthSource), null);
                if (sourceName != null && sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable variable;
                    if (!__variables.TryGetValue(sourceName, out variable))
                    {
                        __store.StoreProperty(nameof(LineWidthSource), null);
                    }
                    else
                    {
                        var value = variable.ValueFromField(typeof(double), null);
                        if (value != null)
                        {
                            if (!(value is double))
                                value = __converter.ChangeType(typeof(double), value);
                            __store.StoreProperty(nameof(LineWidth), value);
                        }
                    }
                }
            }  // end of property LineWidthSource

            {  // start of property BorderWidthSource
                var sourceName = __store.GetProperty<string>(nameof(BorderWidthSource), null);
                if (sourceName != null && sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable variable;
                    if (!__variables.TryGetValue(sourceName, out variable))
                    {
                        __store.StoreProperty(nameof(BorderWidthSource), null);
                    }
                    else
                    {
                        var value = variable.ValueFromField(typeof(double), null);
                        if (value != null)
                        {
                            if (!(value is double))
                                value = __converter.ChangeType(typeof(double), value);
                            __store.StoreProperty(nameof(BorderWidth), value);
                        }
                    }
                }
            }  // end of property BorderWidthSource

            {  // start of property LineDashStyleSource
                var sourceName = __store.GetProperty<string>(nameof(LineDashStyleSource), null);
                if (sourceName != null && sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable variable;
                    if (!__variables.TryGetValue(sourceName, out variable))
                    {
                        __store.StoreProperty(nameof(LineDashStyleSource), null);
                    }
                    else
                    {
                        var value = variable.ValueFromField(typeof(LineDashStyle), null);
                        if (value != null)
                        {
                            if (!(value is LineDashStyle))
                                value = __converter.ChangeType(typeof(LineDashStyle), value);
                            __store.StoreProperty(nameof(LineDashStyle), value);
                        }
                    }
                }
            }  // end of property LineDashStyleSource

            {  // start of property MarkerStyleSource
                var sourceName = __store.GetProperty<string>(nameof(MarkerStyleSource), null);
                if (sourceName != null && sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable variable;
                    if (!__variables.TryGetValue(sourceName, out variable))
                    {
                        __store.StoreProperty(nameof(MarkerStyleSource), null);
                    }
                    else
                    {
                        var value = variable.ValueFromField(typeof(MarkerStyle), null);
                        if (value != null)
                        {
                            if (!(value is MarkerStyle))
                                value = __converter.ChangeType(typeof(MarkerStyle), value);
                            __store.StoreProperty(nameof(MarkerStyle), value);
                        }
                    }
                }
            }  // end of property MarkerStyleSource

            {  // start of property MarkerColorSource
                var sourceName = __store.GetProperty<string>(nameof(MarkerColorSource), null);
                if (sourceName != null && sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable variable;
                    if (!__variables.TryGetValue(sourceName, out variable))
                    {
                        __store.StoreProperty(nameof(MarkerColorSource), null);
                    }
                    else
                    {
                        var value = variable.ValueFromField(typeof(Color), null);
                        if (value != null)
                        {
                            if (!(value is Color))
                                value = __converter.ChangeType(typeof(Color), value);
                            __store.StoreProperty(nameof(MarkerColor), value);
                        }
                    }
                }
            }  // end of property MarkerColorSource

            {  // start of property MarkerSizeSource
                var sourceName = __store.GetProperty<string>(nameof(MarkerSizeSource), null);
                if (sourceName != null && sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable variable;
                    if (!__variables.TryGetValue(sourceName, out variable))
                    {
                        __store.StoreProperty(nameof(MarkerSizeSource), null);
                    }
                    else
                    {
                        var value = variable.ValueFromField(typeof(double), null);
                        if (value != null)
                        {
                            if (!(value is double))
                                value = __converter.ChangeType(typeof(double), value);
                            __store.StoreProperty(nameof(MarkerSize), value);
                        }
                    }
                }
            }  // end of property MarkerSizeSource

            {  // start of property ForecastGradientColorSource
                var sourceName = __store.GetProperty<string>(nameof(ForecastGradientColorSource), null);
                if (sourceName != null && sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable variable;
                    if (!__variables.TryGetValue(sourceName, out variable))
                    {
                        __store.StoreProperty(nameof(ForecastGradientColorSource), null);
                    }
                    else
                    {
                        var value = variable.ValueFromField(typeof(GradientColor), null);
                        if (value != null)
                        {
                            if (!(value is GradientColor))
                                value = __converter.ChangeType(typeof(GradientColor), value);
                            {
                                // Automatically generated apply legacy
                                object TempName = ((GradientColor)value).StartColor;
                                if (TempName != null)
                                {
                                    object TempDefault = nameof(Colors.White);
                                    if (TempDefault != null)
                                    {
                                        if (TempName.GetType() != TempDefault.GetType())
                                        {
                                            object convValue;
                                            if (__converter.TryChangeType(TempName.GetType(), TempDefault, out convValue))
                                                TempDefault = convValue;
                                        }
                                        if (TempName.Equals(TempDefault))
                                            TempName = null;
                                    }
                                }
                                __store.StoreProperty(nameof(ForecastColor), TempName);
                                var nestedProperty = __store.GetOrCreateNestedProperty(nameof(ForecastGradientColor));
                                nestedProperty.StoreRecord(value, __converter);
                                __store.StoreProperty(nameof(ForecastGradientColor), (ImmutableSearchTree<string, object>)nestedProperty.ManuscriptPropertyStore);
                            }
                        }
                    }
                }
            }  // end of property ForecastGradientColorSource

            {  // start of property ForecastGradientColorTwoSource
                var sourceName = __store.GetProperty<string>(nameof(ForecastGradientColorTwoSource), null);
                if (sourceName != null && sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable variable;
                    if (!__variables.TryGetValue(sourceName, out variable))
                    {
                        __store.StoreProperty(nameof(ForecastGradientColorTwoSource), null);
                    }
                    else
                    {
                        var value = variable.ValueFromField(typeof(GradientColor), null);
                        if (value != null)
                        {
                            if (!(value is GradientColor))
                                value = __converter.ChangeType(typeof(GradientColor), value);
                            var nestedProperty = __store.GetOrCreateNestedProperty(nameof(ForecastGradientColorTwo));
                            nestedProperty.StoreRecord(value, __converter);
                            __store.StoreProperty(nameof(ForecastGradientColorTwo), (ImmutableSearchTree<string, object>)nestedProperty.ManuscriptPropertyStore);
                        }
                    }
                }
            }  // end of property ForecastGradientColorTwoSource

            {  // start of property ForecastBorderColorSource
                var sourceName = __store.GetProperty<string>(nameof(ForecastBorderColorSource), null);
                if (sourceName != null && sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable variable;
                    if (!__variables.TryGetValue(sourceName, out variable))
                    {
                        __store.StoreProperty(nameof(ForecastBorderColorSource), null);
                    }
                    else
                    {
                        var value = variable.ValueFromField(typeof(Color), null);
                        if (value != null)
                        {
                            if (!(value is Color))
                                value = __converter.ChangeType(typeof(Color), value);
                            __store.StoreProperty(nameof(ForecastBorderColor), value);
                        }
                    }
                }
            }  // end of property ForecastBorderColorSource

            {  // start of property ForecastLineWidthSource
                var sourceName = __store.GetProperty<string>(nameof(ForecastLineWidthSource), null);
                if (sourceName != null && sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable variable;
                    if (!__variables.TryGetValue(sourceName, out variable))
                    {
                        __store.StoreProperty(nameof(ForecastLineWidthSource), null);
                    }
                    else
                    {
                        var value = variable.ValueFromField(typeof(double), null);
                        if (value != null)
                        {
                            if (!(value is double))
                                value = __converter.ChangeType(typeof(double), value);
                            __store.StoreProperty(nameof(ForecastLineWidth), value);
                        }
                    }
                }
            }  // end of property ForecastLineWidthSource

            {  // start of property ForecastBorderWidthSource
                var sourceName = __store.GetProperty<string>(nameof(ForecastBorderWidthSource), null);
                if (sourceName != null && sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable variable;
                    if (!__variables.TryGetValue(sourceName, out variable))
                    {
                        __store.StoreProperty(nameof(ForecastBorderWidthSource), null);
                    }
                    else
                    {
                        var value = variable.ValueFromField(typeof(double), null);
                        if (value != null)
                        {
                            if (!(value is double))
                                value = __converter.ChangeType(typeof(double), value);
                            __store.StoreProperty(nameof(ForecastBorderWidth), value);
                        }
                    }
                }
            }  // end of property ForecastBorderWidthSource

            {  // start of property ForecastLineDashStyleSource
                var sourceName = __store.GetProperty<string>(nameof(ForecastLineDashStyleSource), null);
                if (sourceName != null && sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable variable;
                    if (!__variables.TryGetValue(sourceName, out variable))
                    {
                        __store.StoreProperty(nameof(ForecastLineDashStyleSource), null);
                    }
                    else
                    {
                        var value = variable.ValueFromField(typeof(LineDashStyle), null);
                        if (value != null)
                        {
                            if (!(value is LineDashStyle))
                                value = __converter.ChangeType(typeof(LineDashStyle), value);
                            __store.StoreProperty(nameof(ForecastLineDashStyle), value);
                        }
                    }
                }
            }  // end of property ForecastLineDashStyleSource

            {  // start of property ForecastMarkerStyleSource
                var sourceName = __store.GetProperty<string>(nameof(ForecastMarkerStyleSource), null);
                if (sourceName != null && sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable variable;
                    if (!__variables.TryGetValue(sourceName, out variable))
                    {
                        __store.StoreProperty(nameof(ForecastMarkerStyleSource), null);
                    }
                    else
                    {
                        var value = variable.ValueFromField(typeof(MarkerStyle), null);
                        if (value != null)
                        {
                            if (!(value is MarkerStyle))
                                value = __converter.ChangeType(typeof(MarkerStyle), value);
                            __store.StoreProperty(nameof(ForecastMarkerStyle), value);
                        }
                    }
                }
            }  // end of property ForecastMarkerStyleSource

            {  // start of property ForecastMarkerColorSource
                var sourceName = __store.GetProperty<string>(nameof(ForecastMarkerColorSource), null);
                if (sourceName != null && sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable variable;
                    if (!__variables.TryGetValue(sourceName, out variable))
                    {
                        __store.StoreProperty(nameof(ForecastMarkerColorSource), null);
                    }
                    else
                    {
                        var value = variable.ValueFromField(typeof(Color), null);
                        if (value != null)
                        {
                            if (!(value is Color))
                                value = __converter.ChangeType(typeof(Color), value);
                            __store.StoreProperty(nameof(ForecastMarkerColor), value);
                        }
                    }
                }
            }  // end of property ForecastMarkerColorSource

            {  // start of property ForecastMarkerSizeSource
                var sourceName = __store.GetProperty<string>(nameof(ForecastMarkerSizeSource), null);
                if (sourceName != null && sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable variable;
                    if (!__variables.TryGetValue(sourceName, out variable))
                    {
                        __store.StoreProperty(nameof(ForecastMarkerSizeSource), null);
                        return;
                    }
                    var value = variable.ValueFromField(typeof(double), null);
                    if (value != null)
                    {
                        if (!(value is double))
                            value = __converter.ChangeType(typeof(double), value);
                        __store.StoreProperty(nameof(ForecastMarkerSize), value);
                    }
                }
            }  // end of property ForecastMarkerSizeSource
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        protected virtual void LoadRecordFromStoreGenerated
            (ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            {  // start of property Height
                var loaded = __store.GetPropertyObject(nameof(Height));
                if (loaded != null)
                {
                    if (loaded is double)
                    {
                        Height = (double)loaded;
                    }
                    else
                    {
                        Height = __converter.ChangeType<double>(loaded);
                    }
                }
                else
                {
                    var withDefault = this as IPropertyDefault;
                    if (withDefault != null && withDefault.HasDefaultValue(nameof(Height)))
                    {
                        var defaultValue = withDefault.GetDefaultValue(nameof(Height));
                        if (defaultValue is double)
                        {
                            Height = (double)defaultValue;
                        }
                        else if (defaultValue != null)
                        {
                            Height = __converter.ChangeType<double>(defaultValue);
                        }
                    }
                    else
                    {
                        Height = (double)__converter.CreateType(typeof(double));
                    }
                }
            }  // end of property Height

            {  // start of property Color
                var loaded = __store.GetPropertyObject(nameof(Color));
                if (loaded != null)
                {
                    if (loaded is Color)
                    {
                        Color = (Color)loaded;
                    }
                    else
                    {
                        Color = __converter.ChangeType<Color>(loaded);
                    }
                }
                else
                {
                    var withDefault = this as IPropertyDefault;
                    if (withDefault != null && withDefault.HasDefaultValue(nameof(Color)))
                    {
                        var defaultValue = withDefault.GetDefaultValue(nameof(Color));
                        if (defaultValue is Color)
                        {
                            Color = (Color)defaultValue;
                        }
                        else if (defaultValue != null)
                        {
                            Color = __converter.ChangeType<Color>(defaultValue);
                        }
                    }
                    else
                    {
                        Color = __converter.ChangeType<Color>(nameof(Colors.White));
                    }
                }
            }  // end of property Color

            {  // start of property BorderColor
                var loaded = __store.GetPropertyObject(nameof(BorderColor));
                if (loaded != null)
                {
                    if (loaded is Color)
                    {
                        BorderColor = (Color)loaded;
                    }
                    else
                    {
                        BorderColor = __converter.ChangeType<Color>(loaded);
                    }
                }
                else
                {
                    var withDefault = this as IPropertyDefault;
                    if (withDefault != null && withDefault.HasDefaultValue(nameof(BorderColor)))
                    {
                        var defaultValue = withDefault.GetDefaultValue(nameof(BorderColor));
                        if (defaultValue is Color)
                        {
                            BorderColor = (Color)defaultValue;
                        }
                        else if (defaultValue != null)
                        {
                            BorderColor = __converter.ChangeType<Color>(defaultValue);
                        }
                    }
                    else
                    {
                        BorderColor = (Color)__converter.CreateType(typeof(Color));
                    }
                }
            }  // end of property BorderColor

            {  // start of property LineWidth
                var loaded = __store.GetPropertyObject(nameof(LineWidth));
                if (loaded != null)
                {
                    if (loaded is double)
                    {
                        LineWidth = (double)loaded;
                    }
                    else
                    {
                        LineWidth = __converter.ChangeType<double>(loaded);
                    }
                }
                else
                {
                    var withDefault = this as IPropertyDefault;
                    if (withDefault != null && withDefault.HasDefaultValue(nameof(LineWidth)))
                    {
                        var defaultValue = withDefault.GetDefaultValue(nameof(LineWidth));
                        if (defaultValue is double)
                        {
                            LineWidth = (double)defaultValue;
                        }
                        else if (defaultValue != null)
                        {
                            LineWidth = __converter.ChangeType<double>(defaultValue);
                        }
                    }
                    else
                    {
                        LineWidth = (double)__converter.CreateType(typeof(double));
                    }
                }
            }  // end of property LineWidth

            {  // start of property BorderWidth
                var loaded = __store.GetPropertyObject(nameof(BorderWidth));
                if (loaded != null)
                {
                    if (loaded is double)
                    {
                        BorderWidth = (double)loaded;
                    }
                    else
                    {
                        BorderWidth = __converter.ChangeType<double>(loaded);
                    }
                }
                else
                {
                    var withDefault = this as IPropertyDefault;
                    if (withDefault != null && withDefault.HasDefaultValue(nameof(BorderWidth)))
                    {
                        var defaultValue = withDefault.GetDefaultValue(nameof(BorderWidth));
                        if (defaultValue is double)
                        {
                            BorderWidth = (double)defaultValue;
                        }
                        else if (defaultValue != null)
                        {
                            BorderWidth = __converter.ChangeType<double>(defaultValue);
                        }
                    }
                    else
                    {
                        BorderWidth = (double)__converter.CreateType(typeof(double));
                    }
                }
            }  // end of property BorderWidth

            {  // start of property LineDashStyle
                var loaded = __store.GetPropertyObject(nameof(LineDashStyle));
                if (loaded != null)
                {
                    if (loaded is LineDashStyle)
                    {
                        LineDashStyle = (LineDashStyle)loaded;
                    }
                    else
                    {
                        LineDashStyle = __converter.ChangeType<LineDashStyle>(loaded);
                    }
                }
                else
                {
                    var withDefault = this as IPropertyDefault;
                    if (withDefault != null && withDefault.HasDefaultValue(nameof(LineDashStyle)))
                    {
                        var defaultValue = withDefault.GetDefaultValue(nameof(LineDashStyle));
                        if (defaultValue is LineDashStyle)
                        {
                            LineDashStyle = (LineDashStyle)defaultValue;
                        }
                        else if (defaultValue != null)
                        {
                            LineDashStyle = __converter.ChangeType<LineDashStyle>(defaultValue);
                        }
                    }
                    else
                    {
                        LineDashStyle = (LineDashStyle)__converter.CreateType(typeof(LineDashStyle));
                    }
                }
            }  // end of property LineDashStyle

            {  // start of property MarkerStyle
                var loaded = __store.GetPropertyObject(nameof(MarkerStyle));
                if (loaded != null)
                {
                    if (loaded is MarkerStyle)
                    {
                        MarkerStyle = (MarkerStyle)loaded;
                    }
                    else
                    {
                        MarkerStyle = __converter.ChangeType<MarkerStyle>(loaded);
                    }
                }
                else
                {
                    var withDefault = this as IPropertyDefault;
                    if (withDefault != null && withDefault.HasDefaultValue(nameof(MarkerStyle)))
                    {
                        var defaultValue = withDefault.GetDefaultValue(nameof(MarkerStyle));
                        if (defaultValue is MarkerStyle)
                        {
                            MarkerStyle = (MarkerStyle)defaultValue;
                        }
                        else if (defaultValue != null)
                        {
                            MarkerStyle = __converter.ChangeType<MarkerStyle>(defaultValue);
                        }
                    }
                    else
                    {
                        MarkerStyle = (MarkerStyle)__converter.CreateType(typeof(MarkerStyle));
                    }
                }
            }  // end of property MarkerStyle

            {  // start of property MarkerColor
                var loaded = __store.GetPropertyObject(nameof(MarkerColor));
                if (loaded != null)
                {
                    if (loaded is Color)
                    {
                        MarkerColor = (Color)loaded;
                    }
                    else
                    {
                        MarkerColor = __converter.ChangeType<Color>(loaded);
                    }
                }
                else
                {
                    var withDefault = this as IPropertyDefault;
                    if (withDefault != null && withDefault.HasDefaultValue(nameof(MarkerColor)))
                    {
                        var defaultValue = withDefault.GetDefaultValue(nameof(MarkerColor));
                        if (defaultValue is Color)
                        {
                            MarkerColor = (Color)defaultValue;
                        }
                        else if (defaultValue != null)
                        {
                            MarkerColor = __converter.ChangeType<Color>(defaultValue);
                        }
                    }
                    else
                    {
                        MarkerColor = (Color)__converter.CreateType(typeof(Color));
                    }
                }
            }  // end of property MarkerColor

            {  // start of property MarkerSize
                var loaded = __store.GetPropertyObject(nameof(MarkerSize));
                if (loaded != null)
                {
                    if (loaded is double)
                    {
                        MarkerSize = (double)loaded;
                    }
                    else
                    {
                        MarkerSize = __converter.ChangeType<double>(loaded);
                    }
                }
                else
                {
                    var withDefault = this as IPropertyDefault;
                    if (withDefault != null && withDefault.HasDefaultValue(nameof(MarkerSize)))
                    {
                        var defaultValue = withDefault.GetDefaultValue(nameof(MarkerSize));
                        if (defaultValue is double)
                        {
                            MarkerSize = (double)defaultValue;
                        }
                        else if (defaultValue != null)
                        {
                            MarkerSize = __converter.ChangeType<double>(defaultValue);
                        }
                    }
                    else
                    {
                        MarkerSize = (double)__converter.CreateType(typeof(double));
                    }
                }
            }  // end of property MarkerSize

            {  // start of property ForecastColor
                var loaded = __store.GetPropertyObject(nameof(ForecastColor));
                if (loaded != null)
                {
                    if (loaded is Color)
                    {
                        ForecastColor = (Color)loaded;
                    }
                    else
                    {
                        ForecastColor = __converter.ChangeType<Color>(loaded);
                    }
                }
                else
                {
                    var withDefault = this as IPropertyDefault;
                    if (withDefault != null && withDefault.HasDefaultValue(nameof(ForecastColor)))
                    {
                        var defaultValue = withDefault.GetDefaultValue(nameof(ForecastColor));
                        if (defaultValue is Color)
                        {
                            ForecastColor = (Color)defaultValue;
                        }
                        else if (defaultValue != null)
                        {
                            ForecastColor = __converter.ChangeType<Color>(defaultValue);
                        }
                    }
                    else
                    {
                        ForecastColor = __converter.ChangeType<Color>(nameof(Colors.White));
                    }
                }
            }  // end of property ForecastColor

            {  // start of property ForecastBorderColor
                var loaded = __store.GetPropertyObject(nameof(ForecastBorderColor));
                if (loaded != null)
                {
                    if (loaded is Color)
                    {
                        ForecastBorderColor = (Color)loaded;
                    }
                    else
                    {
                        ForecastBorderColor = __converter.ChangeType<Color>(loaded);
                    }
                }
                else
                {
                    var withDefault = this as IPropertyDefault;
                    if (withDefault != null && withDefault.HasDefaultValue(nameof(ForecastBorderColor)))
                    {
                        var defaultValue = withDefault.GetDefaultValue(nameof(ForecastBorderColor));
                        if (defaultValue is Color)
                        {
                            ForecastBorderColor = (Color)defaultValue;
                        }
                        else if (defaultValue != null)
                        {
                            ForecastBorderColor = __converter.ChangeType<Color>(defaultValue);
                        }
                    }
                    else
                    {
                        ForecastBorderColor = (Color)__converter.CreateType(typeof(Color));
                    }
                }
            }  // end of property ForecastBorderColor

            {  // start of property ForecastLineWidth
                var loaded = __store.GetPropertyObject(nameof(ForecastLineWidth));
                if (loaded != null)
                {
                    if (loaded is double)
                    {
                        ForecastLineWidth = (double)loaded;
                    }
                    else
                    {
                        ForecastLineWidth = __converter.ChangeType<double>(loaded);
                    }
                }
                else
                {
                    var withDefault = this as IPropertyDefault;
                    if (withDefault != null && withDefault.HasDefaultValue(nameof(ForecastLineWidth)))
                    {
                        var defaultValue = withDefault.GetDefaultValue(nameof(ForecastLineWidth));
                        if (defaultValue is double)
                        {
                            ForecastLineWidth = (double)defaultValue;
                        }
                        else if (defaultValue != null)
                        {
                            ForecastLineWidth = __converter.ChangeType<double>(defaultValue);
                        }
                    }
                    else
                    {
                        ForecastLineWidth = (double)__converter.CreateType(typeof(double));
                    }
                }
            }  // end of property ForecastLineWidth

            {  // start of property ForecastBorderWidth
                var loaded = __store.GetPropertyObject(nameof(ForecastBorderWidth));
                if (loaded != null)
                {
                    if (loaded is double)
                    {
                        ForecastBorderWidth = (double)loaded;
                    }
                    else
                    {
                        ForecastBorderWidth = __converter.ChangeType<double>(loaded);
                    }
                }
                else
                {
                    var withDefault = this as IPropertyDefault;
                    if (withDefault != null && withDefault.HasDefaultValue(nameof(ForecastBorderWidth)))
                    {
                        var defaultValue = withDefault.GetDefaultValue(nameof(ForecastBorderWidth));
                        if (defaultValue is double)
                        {
                            ForecastBorderWidth = (double)defaultValue;
                        }
                        else if (defaultValue != null)
                        {
                            ForecastBorderWidth = __converter.ChangeType<double>(defaultValue);
                        }
                    }
                    else
                    {
                        ForecastBorderWidth = (double)__converter.CreateType(typeof(double));
                    }
                }
            }  // end of property ForecastBorderWidth

            {  // start of property ForecastLineDashStyle
                var loaded = __store.GetPropertyObject(nameof(ForecastLineDashStyle));
                if (loaded != null)
                {
                    if (loaded is LineDashStyle)
                    {
                        ForecastLineDashStyle = (LineDashStyle)loaded;
                    }
                    else
                    {
                        ForecastLineDashStyle = __converter.ChangeType<LineDashStyle>(loaded);
                    }
                }
                else
                {
                    var withDefault = this as IPropertyDefault;
                    if (withDefault != null && withDefault.HasDefaultValue(nameof(ForecastLineDashStyle)))
                    {
                        var defaultValue = withDefault.GetDefaultValue(nameof(ForecastLineDashStyle));
                        if (defaultValue is LineDashStyle)
                        {
                            ForecastLineDashStyle = (LineDashStyle)defaultValue;
                        }
                        else if (defaultValue != null)
                        {
                            ForecastLineDashStyle = __converter.ChangeType<LineDashStyle>(defaultValue);
                        }
                    }
                    else
                    {
                        ForecastLineDashStyle = (LineDashStyle)__converter.CreateType(typeof(LineDashStyle));
                    }
                }
            }  // end of property ForecastLineDashStyle

            {  // start of property ForecastMarkerStyle
                var loaded = __store.GetPropertyObject(nameof(ForecastMarkerStyle));
                if (loaded != null)
                {
                    if (loaded is MarkerStyle)
                    {
                        ForecastMarkerStyle = (MarkerStyle)loaded;
                    }
                    else
                    {
                        ForecastMarkerStyle = __converter.ChangeType<MarkerStyle>(loaded);
                    }
                }
                else
                {
                    var withDefault = this as IPropertyDefault;
                    if (withDefault != null && withDefault.HasDefaultValue(nameof(ForecastMarkerStyle)))
                    {
                        var defaultValue = withDefault.GetDefaultValue(nameof(ForecastMarkerStyle));
                        if (defaultValue is MarkerStyle)
                        {
                            ForecastMarkerStyle = (MarkerStyle)defaultValue;
                        }
                        else if (defaultValue != null)
                        {
                            ForecastMarkerStyle = __converter.ChangeType<MarkerStyle>(defaultValue);
                        }
                    }
                    else
                    {
                        ForecastMarkerStyle = (MarkerStyle)__converter.CreateType(typeof(MarkerStyle));
                    }
                }
            }  // end of property ForecastMarkerStyle

            {  // start of property ForecastMarkerColor
                var loaded = __store.GetPropertyObject(nameof(ForecastMarkerColor));
                if (loaded != null)
                {
                    if (loaded is Color)
                    {
                        ForecastMarkerColor = (Color)loaded;
                    }
                    else
                    {
                        ForecastMarkerColor = __converter.ChangeType<Color>(loaded);
                    }
                }
                else
                {
                    var withDefault = this as IPropertyDefault;
                    if (withDefault != null && withDefault.HasDefaultValue(nameof(ForecastMarkerColor)))
                    {
                        var defaultValue = withDefault.GetDefaultValue(nameof(ForecastMarkerColor));
                        if (defaultValue is Color)
                        {
                            ForecastMarkerColor = (Color)defaultValue;
                        }
                        else if (defaultValue != null)
                        {
                            ForecastMarkerColor = __converter.ChangeType<Color>(defaultValue);
                        }
                    }
                    else
                    {
                        ForecastMarkerColor = (Color)__converter.CreateType(typeof(Color));
                    }
                }
            }  // end of property ForecastMarkerColor

            {  // start of property ForecastMarkerSize
                var loaded = __store.GetPropertyObject(nameof(ForecastMarkerSize));
                if (loaded != null)
                {
                    if (loaded is double)
                    {
                        ForecastMarkerSize = (double)loaded;
                    }
                    else
                    {
                        ForecastMarkerSize = __converter.ChangeType<double>(loaded);
                    }
                }
                else
                {
                    var withDefault = this as IPropertyDefault;
                    if (withDefault != null && withDefault.HasDefaultValue(nameof(ForecastMarkerSize)))
                    {
                        var defaultValue = withDefault.GetDefaultValue(nameof(ForecastMarkerSize));
                        if (defaultValue is double)
                        {
                            ForecastMarkerSize = (double)defaultValue;
                        }
                        else if (defaultValue != null)
                        {
                            ForecastMarkerSize = __converter.ChangeType<double>(defaultValue);
                        }
                    }
                    else
                    {
                        ForecastMarkerSize = (double)__converter.CreateType(typeof(double));
                    }
                }
            }  // end of property ForecastMarkerSize

            {  // start of nested property GradientColor
                var loaded = __store.GetPropertyObject(nameof(GradientColor)) as ImmutableSearchTree<string, object>;
                GradientColor value = null;
                if (loaded == null)
                {
                    var withDefault = this as IPropertyDefault;
                    if (withDefault != null && withDefault.HasDefaultValue(nameof(GradientColor)))
                    {
                        var defaultValue = withDefault.GetDefaultValue(nameof(GradientColor));
                        var possibleValue = defaultValue as GradientColor;
                        if (possibleValue != null)
                            value = possibleValue;
                        else if (defaultValue != null)
                             value = __converter.ChangeType<GradientColor>(defaultValue);
                    }
                    else
                    {
                        value = __converter.ChangeType<GradientColor>(nameof(Colors.White));
                    }
                }
                else
                {
                    var nested = new AnalysisChannelProperties(nameof(GradientColor), loaded);
                    value =
                        (GradientColor)__factory.Create(typeof(GradientColor), nameof(GradientColor), nested);
                    if (value != null)
                    {
                        ((ManuscriptPropertiesBase)nested).LoadRecord(value, __converter, __factory);
                    }
                }
                if (value != null)
                {
                    var legacyValue = __store.GetPropertyObject(nameof(Color));
                    if (legacyValue == null)
                    {
                        var withDefault = this as IPropertyDefault;
                        if (withDefault != null && withDefault.HasDefaultValue(nameof(Color)))
                        {
                            legacyValue = withDefault.GetDefaultValue(nameof(Color));
                        }
                        else
                        {
                            legacyValue = nameof(Colors.White);
                        }
                    }
                    if (legacyValue != null)
                    {
                        Color legacyValueConverted;
                        {
                            var possibleValue = legacyValue as Color?;
                            if (possibleValue != null)
                                legacyValueConverted = possibleValue ?? default(Color);
                            else
                                 legacyValueConverted = __converter.ChangeType<Color>(legacyValue);
                        }
                        value = GradientColor.ApplyLegacy( legacyValueConverted, value);
                    }
                }
                if (value != null)
                {
                    GradientColor = value;
                }
            }  // end of nested property GradientColor

            {  // start of nested property GradientColorTwo
                var loaded = __store.GetPropertyObject(nameof(GradientColorTwo)) as ImmutableSearchTree<string, object>;
                GradientColor value = null;
                if (loaded == null)
                {
                    var withDefault = this as IPropertyDefault;
                    if (withDefault != null && withDefault.HasDefaultValue(nameof(GradientColorTwo)))
                    {
                        var defaultValue = withDefault.GetDefaultValue(nameof(GradientColorTwo));
                        var possibleValue = defaultValue as GradientColor;
                        if (possibleValue != null)
                            value = possibleValue;
                        else if (defaultValue != null)
                             value = __converter.ChangeType<GradientColor>(defaultValue);
                    }
                    else
                    {
                        value = __converter.ChangeType<GradientColor>("DarkBlue");
                    }
                }
                else
                {
                    var nested = new AnalysisChannelProperties(nameof(GradientColorTwo), loaded);
                    value =
                        (GradientColor)__factory.Create(typeof(GradientColor), nameof(GradientColorTwo), nested);
                    if (value != null)
                    {
                        ((ManuscriptPropertiesBase)nested).LoadRecord(value, __converter, __factory);
                    }
                }
                if (value != null)
                {
                    GradientColorTwo = value;
                }
            }  // end of nested property GradientColorTwo

            {  // start of nested property ForecastGradientColor
                var loaded = __store.GetPropertyObject(nameof(ForecastGradientColor)) as ImmutableSearchTree<string, object>;
                GradientColor value = null;
                if (loaded == null)
                {
                    var withDefault = this as IPropertyDefault;
                    if (withDefault != null && withDefault.HasDefaultValue(nameof(ForecastGradientColor)))
                    {
                        var defaultValue = withDefault.GetDefaultValue(nameof(ForecastGradientColor));
                        var possibleValue = defaultValue as GradientColor;
                        if (possibleValue != null)
                            value = possibleValue;
                        else if (defaultValue != null)
                             value = __converter.ChangeType<GradientColor>(defaultValue);
                    }
                    else
                    {
                        value = __converter.ChangeType<GradientColor>(nameof(Colors.White));
                    }
                }
                else
                {
                    var nested = new AnalysisChannelProperties(nameof(ForecastGradientColor), loaded);
                    value =
                        (GradientColor)__factory.Create(typeof(GradientColor), nameof(ForecastGradientColor), nested);
                    if (value != null)
                    {
                        ((ManuscriptPropertiesBase)nested).LoadRecord(value, __converter, __factory);
                    }
                }
                if (value != null)
                {
                    var legacyValue = __store.GetPropertyObject(nameof(ForecastColor));
                    if (legacyValue == null)
                    {
                        var withDefault = this as IPropertyDefault;
                        if (withDefault != null && withDefault.HasDefaultValue(nameof(ForecastColor)))
                        {
                            legacyValue = withDefault.GetDefaultValue(nameof(ForecastColor));
                        }
                        else
                        {
                            legacyValue = nameof(Colors.White);
                        }
                    }
                    if (legacyValue != null)
                    {
                        Color legacyValueConverted;
                        {
                            var possibleValue = legacyValue as Color?;
                            if (possibleValue != null)
                                legacyValueConverted = possibleValue ?? default(Color);
                            else
                                 legacyValueConverted = __converter.ChangeType<Color>(legacyValue);
                        }
                        value = GradientColor.ApplyLegacy( legacyValueConverted, value);
                    }
                }
                if (value != null)
                {
                    ForecastGradientColor = value;
                }
            }  // end of nested property ForecastGradientColor

            {  // start of nested property ForecastGradientColorTwo
                var loaded = __store.GetPropertyObject(nameof(ForecastGradientColorTwo)) as ImmutableSearchTree<string, object>;
                GradientColor value = null;
                if (loaded == null)
                {
                    var withDefault = this as IPropertyDefault;
                    if (withDefault != null && withDefault.HasDefaultValue(nameof(ForecastGradientColorTwo)))
                    {
                        var defaultValue = withDefault.GetDefaultValue(nameof(ForecastGradientColorTwo));
                        var possibleValue = defaultValue as GradientColor;
                        if (possibleValue != null)
                            value = possibleValue;
                        else if (defaultValue != null)
                             value = __converter.ChangeType<GradientColor>(defaultValue);
                    }
                    else
                    {
                        value = __converter.ChangeType<GradientColor>("Blue");
                    }
                }
                else
                {
                    var nested = new AnalysisChannelProperties(nameof(ForecastGradientColorTwo), loaded);
                    value =
                        (GradientColor)__factory.Create(typeof(GradientColor), nameof(ForecastGradientColorTwo), nested);
                    if (value != null)
                    {
                        ((ManuscriptPropertiesBase)nested).LoadRecord(value, __converter, __factory);
                    }
                }
                if (value != null)
                {
                    ForecastGradientColorTwo = value;
                }
            }  // end of nested property ForecastGradientColorTwo

            {  // start of property HeightSource
                var could = __store.GetPropertyObject(nameof(HeightSource));
                if (could != null)
                {
                    var typed = could as string;
                    if (typed != null)
                    {
                        HeightSource = typed;
                    }
                    else
                    {
                        HeightSource = __converter.ChangeType<string>(could);
                    }
                }
                else
                {
                    HeightSource = null;
                }
            }  // end of property HeightSource

            {  // start of property BorderColorSource
                var could = __store.GetPropertyObject(nameof(BorderColorSource));
                if (could != null)
                {
                    var typed = could as string;
                    if (typed != null)
                    {
                        BorderColorSource = typed;
                    }
                    else
                    {
                        BorderColorSource = __converter.ChangeType<string>(could);
                    }
                }
                else
                {
                    BorderColorSource = null;
                }
            }  // end of property BorderColorSource

            {  // start of property LineWidthSource
                var could = __store.GetPropertyObject(nameof(LineWidthSource));
                if (could != null)
                {
                    var typed = could as string;
                    if (typed != null)
                    {
                        LineWidthSource = typed;
                    }
                    else
                    {
                        LineWidthSource = __converter.ChangeType<string>(could);
                    }
                }
                else
                {
                    LineWidthSource = null;
                }
            }  // end of property LineWidthSource

            {  // start of property BorderWidthSource
                var could = __store.GetPropertyObject(nameof(BorderWidthSource));
                if (could != null)
                {
                    var typed = could as string;
                    if (typed != null)
                    {
                        BorderWidthSource = typed;
                    }
                    else
                    {
                        BorderWidthSource = __converter.ChangeType<string>(could);
                    }
                }
                else
                {
                    BorderWidthSource = null;
                }
            }  // end of property BorderWidthSource

            {  // start of property LineDashStyleSource
                var could = __store.GetPropertyObject(nameof(LineDashStyleSource));
                if (could != null)
                {
                    var typed = could as string;
                    if (typed != null)
                    {
                        LineDashStyleSource = typed;
                    }
                    else
                    {
                        LineDashStyleSource = __converter.ChangeType<string>(could);
                    }
                }
                else
                {
                    LineDashStyleSource = null;
                }
            }  // end of property LineDashStyleSource

            {  // start of property MarkerStyleSource
                var could = __store.GetPropertyObject(nameof(MarkerStyleSource));
                if (could != null)
                {
                    var typed = could as string;
                    if (typed != null)
                    {
                        MarkerStyleSource = typed;
                    }
                    else
                    {
                        MarkerStyleSource = __converter.ChangeType<string>(could);
                    }
                }
                else
                {
                    MarkerStyleSource = null;
                }
            }  // end of property MarkerStyleSource

            {  // start of property MarkerColorSource
                var could = __store.GetPropertyObject(nameof(MarkerColorSource));
                if (could != null)
                {
                    var typed = could as string;
                    if (typed != null)
                    {
                        MarkerColorSource = typed;
                    }
                    else
                    {
                        MarkerColorSource = __converter.ChangeType<string>(could);
                    }
                }
                else
                {
                    MarkerColorSource = null;
                }
            }  // end of property MarkerColorSource

            {  // start of property MarkerSizeSource
                var could = __store.GetPropertyObject(nameof(MarkerSizeSource));
                if (could != null)
                {
                    var typed = could as string;
                    if (typed != null)
                    {
                        MarkerSizeSource = typed;
                    }
                    else
                    {
                        MarkerSizeSource = __converter.ChangeType<string>(could);
                    }
                }
                else
                {
                    MarkerSizeSource = null;
                }
            }  // end of property MarkerSizeSource

            {  // start of property ForecastBorderColorSource
                var could = __store.GetPropertyObject(nameof(ForecastBorderColorSource));
                if (could != null)
                {
                    var typed = could as string;
                    if (typed != null)
                    {
                        ForecastBorderColorSource = typed;
                    }
                    else
                    {
                        ForecastBorderColorSource = __converter.ChangeType<string>(could);
                    }
                }
                else
                {
                    ForecastBorderColorSource = null;
                }
            }  // end of property ForecastBorderColorSource

            {  // start of property ForecastLineWidthSource
                var could = __store.GetPropertyObject(nameof(ForecastLineWidthSource));
                if (could != null)
                {
                    var typed = could as string;
                    if (typed != null)
                    {
                        ForecastLineWidthSource = typed;
                    }
                    else
                    {
                        ForecastLineWidthSource = __converter.ChangeType<string>(could);
                    }
                }
                else
                {
                    ForecastLineWidthSource = null;
                }
            }  // end of property ForecastLineWidthSource

            {  // start of property ForecastBorderWidthSource
                var could = __store.GetPropertyObject(nameof(ForecastBorderWidthSource));
                if (could != null)
                {
                    var typed = could as string;
                    if (typed != null)
                    {
                        ForecastBorderWidthSource = typed;
                    }
                    else
                    {
                        ForecastBorderWidthSource = __converter.ChangeType<string>(could);
                    }
                }
                else
                {
                    ForecastBorderWidthSource = null;
                }
            }  // end of property ForecastBorderWidthSource

            {  // start of property ForecastLineDashStyleSource
                var could = __store.GetPropertyObject(nameof(ForecastLineDashStyleSource));
                if (could != null)
                {
                    var typed = could as string;
                    if (typed != null)
                    {
                        ForecastLineDashStyleSource = typed;
                    }
                    else
                    {
                        ForecastLineDashStyleSource = __converter.ChangeType<string>(could);
                    }
                }
                else
                {
                    ForecastLineDashStyleSource = null;
                }
            }  // end of property ForecastLineDashStyleSource

            {  // start of property ForecastMarkerStyleSource
                var could = __store.GetPropertyObject(nameof(ForecastMarkerStyleSource));
                if (could != null)
                {
                    var typed = could as string;
                    if (typed != null)
                    {
                        ForecastMarkerStyleSource = typed;
                    }
                    else
                    {
                        ForecastMarkerStyleSource = __converter.ChangeType<string>(could);
                    }
                }
                else
                {
                    ForecastMarkerStyleSource = null;
                }
            }  // end of property ForecastMarkerStyleSource

            {  // start of property ForecastMarkerColorSource
                var could = __store.GetPropertyObject(nameof(ForecastMarkerColorSource));
                if (could != null)
                {
                    var typed = could as string;
                    if (typed != null)
                    {
                        ForecastMarkerColorSource = typed;
                    }
                    else
                    {
                        ForecastMarkerColorSource = __converter.ChangeType<string>(could);
                    }
                }
                else
                {
                    ForecastMarkerColorSource = null;
                }
            }  // end of property ForecastMarkerColorSource

            {  // start of property ForecastMarkerSizeSource
                var could = __store.GetPropertyObject(nameof(ForecastMarkerSizeSource));
                if (could != null)
                {
                    var typed = could as string;
                    if (typed != null)
                    {
                        ForecastMarkerSizeSource = typed;
                    }
                    else
                    {
                        ForecastMarkerSizeSource = __converter.ChangeType<string>(could);
                    }
                }
                else
                {
                    ForecastMarkerSizeSource = null;
                }
            }  // end of property ForecastMarkerSizeSource

            {  // start of property GradientColorSource
                var could = __store.GetPropertyObject(nameof(GradientColorSource));
                if (could != null)
                {
                    var typed = could as string;
                    if (typed != null)
                    {
                        GradientColorSource = typed;
                    }
                    else
                    {
                        GradientColorSource = __converter.ChangeType<string>(could);
                    }
                }
                else
                {
                    GradientColorSource = null;
                }
            }  // end of property GradientColorSource

            {  // start of property GradientColorTwoSource
                var could = __store.GetPropertyObject(nameof(GradientColorTwoSource));
                if (could != null)
                {
                    var typed = could as string;
                    if (typed != null)
                    {
                        GradientColorTwoSource = typed;
                    }
                    else
                    {
                        GradientColorTwoSource = __converter.ChangeType<string>(could);
                    }
                }
                else
                {
                    GradientColorTwoSource = null;
                }
            }  // end of property GradientColorTwoSource

            {  // start of property ForecastGradientColorSource
                var could = __store.GetPropertyObject(nameof(ForecastGradientColorSource));
                if (could != null)
                {
                    var typed = could as string;
                    if (typed != null)
                    {
                        ForecastGradientColorSource = typed;
                    }
                    else
                    {
                        ForecastGradientColorSource = __converter.ChangeType<string>(could);
                    }
                }
                else
                {
                    ForecastGradientColorSource = null;
                }
            }  // end of property ForecastGradientColorSource

            {  // start of property ForecastGradientColorTwoSource
                var could = __store.GetPropertyObject(nameof(ForecastGradientColorTwoSource));
                if (could != null)
                {
                    var typed = could as string;
                    if (typed != null)
                    {
                        ForecastGradientColorTwoSource = typed;
                    }
                    else
                    {
                        ForecastGradientColorTwoSource = __converter.ChangeType<string>(could);
                    }
                }
                else
                {
                    ForecastGradientColorTwoSource = null;
                }
            }  // end of property ForecastGradientColorTwoSource

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Height) })]
        public string HeightSource
        {
            get { return m_heightSource; }
            set { SetProperty(ref m_heightSource, value, nameof(HeightSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(GradientColor) })]
        public string GradientColorSource
        {
            get { return m_gradientColorSource; }
            set { SetProperty(ref m_gradientColorSource, value, nameof(GradientColorSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(GradientColorTwo) })]
        public string GradientColorTwoSource
        {
            get { return m_gradientColorTwoSource; }
            set { SetProperty(ref m_gradientColorTwoSource, value, nameof(GradientColorTwoSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(BorderColor) })]
        public string BorderColorSource
        {
            get { return m_borderColorSource; }
            set { SetProperty(ref m_borderColorSource, value, nameof(BorderColorSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(LineWidth) })]
        public string LineWidthSource
        {
            get { return m_lineWidthSource; }
            set { SetProperty(ref m_lineWidthSource, value, nameof(LineWidthSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(BorderWidth) })]
        public string BorderWidthSource
        {
            get { return m_borderWidthSource; }
            set { SetProperty(ref m_borderWidthSource, value, nameof(BorderWidthSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(LineDashStyle) })]
        public string LineDashStyleSource
        {
            get { return m_lineDashStyleSource; }
            set { SetProperty(ref m_lineDashStyleSource, value, nameof(LineDashStyleSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(MarkerStyle) })]
        public string MarkerStyleSource
        {
            get { return m_markerStyleSource; }
            set { SetProperty(ref m_markerStyleSource, value, nameof(MarkerStyleSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(MarkerColor) })]
        public string MarkerColorSource
        {
            get { return m_markerColorSource; }
            set { SetProperty(ref m_markerColorSource, value, nameof(MarkerColorSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(MarkerSize) })]
        public string MarkerSizeSource
        {
            get { return m_markerSizeSource; }
            set { SetProperty(ref m_markerSizeSource, value, nameof(MarkerSizeSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ForecastGradientColor) })]
        public string ForecastGradientColorSource
        {
            get { return m_forecastGradientColorSource; }
            set { SetProperty(ref m_forecastGradientColorSource, value, nameof(ForecastGradientColorSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ForecastGradientColorTwo) })]
        public string ForecastGradientColorTwoSource
        {
            get { return m_forecastGradientColorTwoSource; }
            set { SetProperty(ref m_forecastGradientColorTwoSource, value, nameof(ForecastGradientColorTwoSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ForecastBorderColor) })]
        public string ForecastBorderColorSource
        {
            get { return m_forecastBorderColorSource; }
            set { SetProperty(ref m_forecastBorderColorSource, value, nameof(ForecastBorderColorSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ForecastLineWidth) })]
        public string ForecastLineWidthSource
        {
            get { return m_forecastLineWidthSource; }
            set { SetProperty(ref m_forecastLineWidthSource, value, nameof(ForecastLineWidthSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ForecastBorderWidth) })]
        public string ForecastBorderWidthSource
        {
            get { return m_forecastBorderWidthSource; }
            set { SetProperty(ref m_forecastBorderWidthSource, value, nameof(ForecastBorderWidthSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ForecastLineDashStyle) })]
        public string ForecastLineDashStyleSource
        {
            get { return m_forecastLineDashStyleSource; }
            set { SetProperty(ref m_forecastLineDashStyleSource, value, nameof(ForecastLineDashStyleSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ForecastMarkerStyle) })]
        public string ForecastMarkerStyleSource
        {
            get { return m_forecastMarkerStyleSource; }
            set { SetProperty(ref m_forecastMarkerStyleSource, value, nameof(ForecastMarkerStyleSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ForecastMarkerColor) })]
        public string ForecastMarkerColorSource
        {
            get { return m_forecastMarkerColorSource; }
            set { SetProperty(ref m_forecastMarkerColorSource, value, nameof(ForecastMarkerColorSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ForecastMarkerSize) })]
        public string ForecastMarkerSizeSource
        {
            get { return m_forecastMarkerSizeSource; }
            set { SetProperty(ref m_forecastMarkerSizeSource, value, nameof(ForecastMarkerSizeSource)); }
        }
        #endregion

        private GradientColor m_gradientColor = new GradientColor(default(Color));

        private GradientColor m_gradientColorTwo = new GradientColor(ColorUtilities.Parse("DarkBlue"));

        private double m_height;

        private Color m_color;

        private Color m_borderColor;

        private double m_lineWidth;

        private double m_borderWidth;

        private LineDashStyle m_lineDashStyle;

        private MarkerStyle m_markerStyle;

        private Color m_markerColor;

        private double m_markerSize;

        private GradientColor m_forecastGradientColor = new GradientColor(default(Color));

        private GradientColor m_forecastGradientColorTwo = new GradientColor(ColorUtilities.Parse("Blue"));

        private Color m_forecastColor;

        private Color m_forecastBorderColor;

        private double m_forecastLineWidth;

        private double m_forecastBorderWidth;

        private LineDashStyle m_forecastLineDashStyle;

        private double m_forecastMarkerSize;

        private Color m_forecastMarkerColor;

        private MarkerStyle m_forecastMarkerStyle;

        private string m_heightSource;

        private string m_gradientColorSource;

        private string m_gradientColorTwoSource;

        private string m_borderColorSource;

        private string m_lineWidthSource;

        private string m_borderWidthSource;

        private string m_lineDashStyleSource;

        private string m_markerStyleSource;

        private string m_markerColorSource;

        private string m_markerSizeSource;

        private string m_forecastGradientColorSource;

        private string m_forecastGradientColorTwoSource;

        private string m_forecastBorderColorSource;

        private string m_forecastLineWidthSource;

        private string m_forecastBorderWidthSource;

        private string m_forecastLineDashStyleSource;

        private string m_forecastMarkerStyleSource;

        private string m_forecastMarkerColorSource;

        private string m_forecastMarkerSizeSource;
    }
}
