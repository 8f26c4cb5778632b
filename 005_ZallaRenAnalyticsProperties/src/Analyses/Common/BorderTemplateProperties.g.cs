#pragma warning disable 1591 // Ignore XML Comment warning
#pragma warning disable 168 // Variable declared but not used
#pragma warning disable 169 // Private method is unused

namespace ZallaRen.AnalyticsProperties.Analyses.Common
{
    using System;
    using Analyses;
    using ZallaRen.Common;
    using ZallaRen.Common.Collections;
    using System.Windows;
    using ZallaRen.Common.Extensions;
    using System.Windows.Media;
    using System.Collections.Generic;
    using System.Text.Json.Serialization;
    
    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public partial class BorderTemplateProperties :
        PropertyChangedBase, 
        IGeneratedApplyProperties<BorderTemplateProperties>, 
        IGeneratedLoadRecord
    {
        private Color m_borderColor;
        private string m_backgroundSource;
        private string m_borderColorSource;
        private string m_uniformMarginSource;
        private string m_marginSource;
        private string m_margin2Source;
        private string m_borderWidthSource;
        private string m_borderRoundingSource;
        
        static BorderTemplateProperties ()
        {
            ManuscriptUtilities.RegisterApplyVariables<BorderTemplateProperties>(ApplyVariablesGenerated);
        }
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(
            object target, 
            IRecordFactory recordFactory, 
            Func<object, string, bool> filter)
        {
            ApplyTo((BorderTemplateProperties)target, recordFactory, filter);
        }
        public virtual void ApplyTo(
            BorderTemplateProperties target, 
            IRecordFactory recordFactory, 
            Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // > basic value: Color
            if (filter == null || filter(this, nameof(BackgroundColor))) target.BackgroundColor = BackgroundColor;

            // > basic value: Color
            if (filter == null || filter(this, nameof(BorderColor))) target.BorderColor = BorderColor;

            // > basic value: Boolean
            if (filter == null || filter(this, nameof(UniformMargin))) target.UniformMargin = UniformMargin;

            // field built in type: System.Double
            if (filter == null || filter(this, nameof(Margin))) target.Margin = Margin;

            // property built in type: System.Windows.Thickness
            if (filter == null || filter(this, nameof(Margin2))) target.Margin2 = Margin2;

            // field built in type: System.Double
            if (filter == null || filter(this, nameof(BorderWidth))) target.BorderWidth = BorderWidth;

            // field built in type: System.Boolean
            if (filter == null || filter(this, nameof(BorderRounding))) target.BorderRounding = BorderRounding;

            // > basic value: SourceReference
            if (filter == null || filter(this, nameof(BackgroundSource))) target.BackgroundSource = BackgroundSource;

            // > basic value: SourceReference
            if (filter == null || filter(this, nameof(BorderColorSource))) target.BorderColorSource = BorderColorSource;

            // > basic value: SourceReference
            if (filter == null || filter(this, nameof(UniformMarginSource))) target.UniformMarginSource = UniformMarginSource;

            // > basic value: SourceReference
            if (filter == null || filter(this, nameof(MarginSource))) target.MarginSource = MarginSource;

            // > basic value: SourceReference
            if (filter == null || filter(this, nameof(Margin2Source))) target.Margin2Source = Margin2Source;

            // > basic value: SourceReference
            if (filter == null || filter(this, nameof(BorderWidthSource))) target.BorderWidthSource = BorderWidthSource;

            // > basic value: SourceReference
            if (filter == null || filter(this, nameof(BorderRoundingSource))) target.BorderRoundingSource = BorderRoundingSource;

            // > nested template: GradientColor?
            if (filter == null || filter(this, nameof(Background)))
            {
                GradientColor sourcePropertyBackground = this.Background;
                if (sourcePropertyBackground == null) throw new ArgumentException(
                    "Nested property 'Background' in source must not be null.");
                GradientColor targetPropertyBackground = target.Background;
                GradientColor nestedTargetPropertyBackground =
                    (GradientColor)recordFactory.Create(
                        typeof(GradientColor),
                        nameof(target.Background),
                        sourcePropertyBackground) ?? new GradientColor();
                if (nestedTargetPropertyBackground == null) throw new InvalidOperationException(
                    "Could not create nested value for Background");
                ManuscriptUtilities.ApplyProperties2(
                    sourcePropertyBackground,
                    nestedTargetPropertyBackground,
                    recordFactory,
                    filter);
                target.Background = nestedTargetPropertyBackground;
            }

        }

        private static void ApplyVariablesGenerated(
            ManuscriptPropertiesBase __store,
            IReadOnlyDictionary<string, DocumentVariable> __variables,
            IConverter __converter)
            {
    // This section handles building the property store into a object dependent on variables
                // > source property for Background
                string backgroundSource = __store.GetProperty<string>(nameof(BackgroundSource), null);
                if (backgroundSource != null && backgroundSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable variableFromSourceBackground;
                    if (!__variables.TryGetValue(backgroundSource, out variableFromSourceBackground))
                    {
                        __store.StoreProperty(nameof(BackgroundSource), null);
                    }
                    else
                    {
                        object objFromSourceBackground = variableFromSourceBackground.ValueFromField(typeof(GradientColor), null);
                        if (objFromSourceBackground != null)
                        {
                            if (!(objFromSourceBackground is GradientColor))
                            {
                                objFromSourceBackground = __converter.ChangeType(typeof(GradientColor), objFromSourceBackground);
                            }
                            object propertyBackgroundColor = ((GradientColor)objFromSourceBackground).StartColor;
                            // This removes nested properties that are equal to their default values
                            object defaultValue;
                            if (propertyBackgroundColor != null)
                            {
                                defaultValue = "White";
                                if (defaultValue != null)
                                {
                                    object convertedDefaultValue;
                                    if (propertyBackgroundColor.GetType() != defaultValue.GetType() && __converter.TryChangeType(propertyBackgroundColor.GetType(), defaultValue, out convertedDefaultValue))
                                    {
                                        defaultValue = convertedDefaultValue;
                                    }
                                    if (propertyBackgroundColor.Equals(defaultValue))
                                    {
                                        propertyBackgroundColor = null;
                                    }
                                }
                            }
                            __store.StoreProperty(nameof(BackgroundColor), propertyBackgroundColor);
                            ManuscriptPropertiesBase nestedBackground = __store.GetOrCreateNestedProperty(nameof(Background));
                            nestedBackground.StoreRecord(objFromSourceBackground, __converter, null);
                            __store.StoreProperty(nameof(Background), nestedBackground.ManuscriptPropertyStore);
                        }
                    }
                }

                // > source property for BorderColor
                string borderColorSource = __store.GetProperty<string>(nameof(BorderColorSource), null);
                if (borderColorSource != null && borderColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable variableFromSourceBorderColor;
                    if (!__variables.TryGetValue(borderColorSource, out variableFromSourceBorderColor))
                    {
                        __store.StoreProperty(nameof(BorderColorSource), null);
                    }
                    else
                    {
                        object objFromSourceBorderColor = variableFromSourceBorderColor.ValueFromField(typeof(Color), null);
                        if (objFromSourceBorderColor != null)
                        {
                            if (!(objFromSourceBorderColor is Color))
                            {
                                objFromSourceBorderColor = __converter.ChangeType(typeof(Color), objFromSourceBorderColor);
                            }
                            __store.StoreProperty(nameof(BorderColor), objFromSourceBorderColor);
                        }
                    }
                }

                // > source property for UniformMargin
                string uniformMarginSource = __store.GetProperty<string>(nameof(UniformMarginSource), null);
                if (uniformMarginSource != null && uniformMarginSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable variableFromSourceUniformMargin;
                    if (!__variables.TryGetValue(uniformMarginSource, out variableFromSourceUniformMargin))
                    {
                        __store.StoreProperty(nameof(UniformMarginSource), null);
                    }
                    else
                    {
                        object objFromSourceUniformMargin = variableFromSourceUniformMargin.ValueFromField(typeof(bool), null);
                        if (objFromSourceUniformMargin != null)
                        {
                            if (!(objFromSourceUniformMargin is bool))
                            {
                                objFromSourceUniformMargin = __converter.ChangeType(typeof(bool), objFromSourceUniformMargin);
                            }
                            __store.StoreProperty(nameof(UniformMargin), objFromSourceUniformMargin);
                        }
                    }
                }

                // > source property for Margin
                string marginSource = __store.GetProperty<string>(nameof(MarginSource), null);
                if (marginSource != null && marginSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable variableFromSourceMargin;
                    if (!__variables.TryGetValue(marginSource, out variableFromSourceMargin))
                    {
                        __store.StoreProperty(nameof(MarginSource), null);
                    }
                    else
                    {
                        object objFromSourceMargin = variableFromSourceMargin.ValueFromField(typeof(double), null);
                        if (objFromSourceMargin != null)
                        {
                            if (!(objFromSourceMargin is double))
                            {
                                objFromSourceMargin = __converter.ChangeType(typeof(double), objFromSourceMargin);
                            }
                            __store.StoreProperty(nameof(Margin), objFromSourceMargin);
                        }
                    }
                }

                // > source property for Margin2
                string margin2Source = __store.GetProperty<string>(nameof(Margin2Source), null);
                if (margin2Source != null && margin2Source.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable variableFromSourceMargin2;
                    if (!__variables.TryGetValue(margin2Source, out variableFromSourceMargin2))
                    {
                        __store.StoreProperty(nameof(Margin2Source), null);
                    }
                    else
                    {
                        object objFromSourceMargin2 = variableFromSourceMargin2.ValueFromField(typeof(Thickness), null);
                        if (objFromSourceMargin2 != null)
                        {
                            if (!(objFromSourceMargin2 is Thickness))
                            {
                                objFromSourceMargin2 = __converter.ChangeType(typeof(Thickness), objFromSourceMargin2);
                            }
                            __store.StoreProperty(nameof(Margin2), objFromSourceMargin2);
                        }
                    }
                }

                // > source property for BorderWidth
                string borderWidthSource = __store.GetProperty<string>(nameof(BorderWidthSource), null);
                if (borderWidthSource != null && borderWidthSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable variableFromSourceBorderWidth;
                    if (!__variables.TryGetValue(borderWidthSource, out variableFromSourceBorderWidth))
                    {
                        __store.StoreProperty(nameof(BorderWidthSource), null);
                    }
                    else
                    {
                        object objFromSourceBorderWidth = variableFromSourceBorderWidth.ValueFromField(typeof(double), null);
                        if (objFromSourceBorderWidth != null)
                        {
                            if (!(objFromSourceBorderWidth is double))
                            {
                                objFromSourceBorderWidth = __converter.ChangeType(typeof(double), objFromSourceBorderWidth);
                            }
                            __store.StoreProperty(nameof(BorderWidth), objFromSourceBorderWidth);
                        }
                    }
                }

                // > source property for BorderRounding
                string borderRoundingSource = __store.GetProperty<string>(nameof(BorderRoundingSource), null);
                if (borderRoundingSource != null && borderRoundingSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable variableFromSourceBorderRounding;
                    if (!__variables.TryGetValue(borderRoundingSource, out variableFromSourceBorderRounding))
                    {
                        __store.StoreProperty(nameof(BorderRoundingSource), null);
                    }
                    else
                    {
                        object objFromSourceBorderRounding = variableFromSourceBorderRounding.ValueFromField(typeof(bool), null);
                        if (objFromSourceBorderRounding != null)
                        {
                            if (!(objFromSourceBorderRounding is bool))
                            {
                                objFromSourceBorderRounding = __converter.ChangeType(typeof(bool), objFromSourceBorderRounding);
                            }
                            __store.StoreProperty(nameof(BorderRounding), objFromSourceBorderRounding);
                        }
                    }
                }

        }
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }
        protected virtual void LoadRecordFromStoreGenerated(
            ManuscriptPropertiesBase __store,
            IConverter __converter,
            IRecordFactory __factory)
        {
            object objBackgroundColor = __store.GetPropertyObject(nameof(BackgroundColor));
            if (objBackgroundColor != null)
            {
                if (objBackgroundColor is Color)
                {
                    Color stronglyTypedvalueBackgroundColor = (Color)objBackgroundColor;
                    BackgroundColor = stronglyTypedvalueBackgroundColor;
                }
                else
                {
                    BackgroundColor = __converter.ChangeType<Color>(objBackgroundColor);
                }
            }
            else
            {
                IPropertyDefault defaultThisBackgroundColor = this as IPropertyDefault;
                if (defaultThisBackgroundColor != null && defaultThisBackgroundColor.HasDefaultValue(nameof(BackgroundColor)))
                {
                    object defaultBackgroundColor = defaultThisBackgroundColor.GetDefaultValue(nameof(BackgroundColor));
                    if (defaultBackgroundColor is Color)
                    {
                        Color typedDefaultBackgroundColor = (Color)defaultBackgroundColor;
                        BackgroundColor = typedDefaultBackgroundColor;
                    }
                    else if (defaultBackgroundColor != null)
                    {
                        BackgroundColor = __converter.ChangeType<Color>(defaultBackgroundColor);
                    }
                }
                else BackgroundColor = __converter.ChangeType<Color>("White");
            }
            object objBorderColor = __store.GetPropertyObject(nameof(BorderColor));
            if (objBorderColor != null)
            {
                if (objBorderColor is Color)
                {
                    Color stronglyTypedvalueBorderColor = (Color)objBorderColor;
                    BorderColor = stronglyTypedvalueBorderColor;
                }
                else
                {
                    BorderColor = __converter.ChangeType<Color>(objBorderColor);
                }
            }
            else
            {
                IPropertyDefault defaultThisBorderColor = this as IPropertyDefault;
                if (defaultThisBorderColor != null && defaultThisBorderColor.HasDefaultValue(nameof(BorderColor)))
                {
                    object defaultBorderColor = defaultThisBorderColor.GetDefaultValue(nameof(BorderColor));
                    if (defaultBorderColor is Color)
                    {
                        Color typedDefaultBorderColor = (Color)defaultBorderColor;
                        BorderColor = typedDefaultBorderColor;
                    }
                    else if (defaultBorderColor != null)
                    {
                        BorderColor = __converter.ChangeType<Color>(defaultBorderColor);
                    }
                }
                else BorderColor = __converter.ChangeType<Color>("#FF7F7F7F");
            }
            object objUniformMargin = __store.GetPropertyObject(nameof(UniformMargin));
            if (objUniformMargin != null)
            {
                if (objUniformMargin is bool)
                {
                    bool stronglyTypedvalueUniformMargin = (bool)objUniformMargin;
                    UniformMargin = stronglyTypedvalueUniformMargin;
                }
                else
                {
                    UniformMargin = __converter.ChangeType<bool>(objUniformMargin);
                }
            }
            else
            {
                IPropertyDefault defaultThisUniformMargin = this as IPropertyDefault;
                if (defaultThisUniformMargin != null && defaultThisUniformMargin.HasDefaultValue(nameof(UniformMargin)))
                {
                    object defaultUniformMargin = defaultThisUniformMargin.GetDefaultValue(nameof(UniformMargin));
                    if (defaultUniformMargin is bool)
                    {
                        bool typedDefaultUniformMargin = (bool)defaultUniformMargin;
                        UniformMargin = typedDefaultUniformMargin;
                    }
                    else if (defaultUniformMargin != null)
                    {
                        UniformMargin = __converter.ChangeType<bool>(defaultUniformMargin);
                    }
                }
                else UniformMargin = true;
            }
            object objMargin = __store.GetPropertyObject(nameof(Margin));
            if (objMargin != null)
            {
                if (objMargin is double)
                {
                    double stronglyTypedvalueMargin = (double)objMargin;
                    Margin = stronglyTypedvalueMargin;
                }
                else
                {
                    Margin = __converter.ChangeType<double>(objMargin);
                }
            }
            else
            {
                IPropertyDefault defaultThisMargin = this as IPropertyDefault;
                if (defaultThisMargin != null && defaultThisMargin.HasDefaultValue(nameof(Margin)))
                {
                    object defaultMargin = defaultThisMargin.GetDefaultValue(nameof(Margin));
                    if (defaultMargin is double)
                    {
                        double typedDefaultMargin = (double)defaultMargin;
                        Margin = typedDefaultMargin;
                    }
                    else if (defaultMargin != null)
                    {
                        Margin = __converter.ChangeType<double>(defaultMargin);
                    }
                }
                else Margin = 1.0;
            }
            object objMargin2 = __store.GetPropertyObject(nameof(Margin2));
            if (objMargin2 != null)
            {
                if (objMargin2 is Thickness)
                {
                    Thickness stronglyTypedvalueMargin2 = (Thickness)objMargin2;
                    Margin2 = stronglyTypedvalueMargin2;
                }
                else
                {
                    Margin2 = __converter.ChangeType<Thickness>(objMargin2);
                }
            }
            else
            {
                IPropertyDefault defaultThisMargin2 = this as IPropertyDefault;
                if (defaultThisMargin2 != null && defaultThisMargin2.HasDefaultValue(nameof(Margin2)))
                {
                    object defaultMargin2 = defaultThisMargin2.GetDefaultValue(nameof(Margin2));
                    if (defaultMargin2 is Thickness)
                    {
                        Thickness typedDefaultMargin2 = (Thickness)defaultMargin2;
                        Margin2 = typedDefaultMargin2;
                    }
                    else if (defaultMargin2 != null)
                    {
                        Margin2 = __converter.ChangeType<Thickness>(defaultMargin2);
                    }
                }
                else Margin2 = __converter.ChangeType<Thickness>("1");
            }
            object objBorderWidth = __store.GetPropertyObject(nameof(BorderWidth));
            if (objBorderWidth != null)
            {
                if (objBorderWidth is double)
                {
                    double stronglyTypedvalueBorderWidth = (double)objBorderWidth;
                    BorderWidth = stronglyTypedvalueBorderWidth;
                }
                else
                {
                    BorderWidth = __converter.ChangeType<double>(objBorderWidth);
                }
            }
            else
            {
                IPropertyDefault defaultThisBorderWidth = this as IPropertyDefault;
                if (defaultThisBorderWidth != null && defaultThisBorderWidth.HasDefaultValue(nameof(BorderWidth)))
                {
                    object defaultBorderWidth = defaultThisBorderWidth.GetDefaultValue(nameof(BorderWidth));
                    if (defaultBorderWidth is double)
                    {
                        double typedDefaultBorderWidth = (double)defaultBorderWidth;
                        BorderWidth = typedDefaultBorderWidth;
                    }
                    else if (defaultBorderWidth != null)
                    {
                        BorderWidth = __converter.ChangeType<double>(defaultBorderWidth);
                    }
                }
                else BorderWidth = 1.0;
            }
            object objBorderRounding = __store.GetPropertyObject(nameof(BorderRounding));
            if (objBorderRounding != null)
            {
                if (objBorderRounding is bool)
                {
                    bool stronglyTypedvalueBorderRounding = (bool)objBorderRounding;
                    BorderRounding = stronglyTypedvalueBorderRounding;
                }
                else
                {
                    BorderRounding = __converter.ChangeType<bool>(objBorderRounding);
                }
            }
            else
            {
                IPropertyDefault defaultThisBorderRounding = this as IPropertyDefault;
                if (defaultThisBorderRounding != null && defaultThisBorderRounding.HasDefaultValue(nameof(BorderRounding)))
                {
                    object defaultBorderRounding = defaultThisBorderRounding.GetDefaultValue(nameof(BorderRounding));
                    if (defaultBorderRounding is bool)
                    {
                        bool typedDefaultBorderRounding = (bool)defaultBorderRounding;
                        BorderRounding = typedDefaultBorderRounding;
                    }
                    else if (defaultBorderRounding != null)
                    {
                        BorderRounding = __converter.ChangeType<bool>(defaultBorderRounding);
                    }
                }
                else BorderRounding = false;
            }
            ImmutableSearchTree<string, object> immutablePropertyBackground = __store.GetPropertyObject(nameof(Background)) as ImmutableSearchTree<string, object>;
            GradientColor propertyValueBackground = null;
            if (immutablePropertyBackground == null)
            {
                IPropertyDefault defaultThisBackground = this as IPropertyDefault;
                if (defaultThisBackground != null && defaultThisBackground.HasDefaultValue(nameof(Background)))
                {
                    object defaultValueBackground = defaultThisBackground.GetDefaultValue(nameof(Background));
                    var typedBackground = defaultValueBackground as GradientColor;
                    if (typedBackground != null) { propertyValueBackground = typedBackground; }
                    else if (defaultValueBackground != null) 
                        propertyValueBackground = __converter.ChangeType<GradientColor>(defaultValueBackground);
                }
                else propertyValueBackground = __converter.ChangeType<GradientColor>("White");
            }
            else
            {
                AnalysisChannelProperties channelProvider = new AnalysisChannelProperties(nameof(Background), immutablePropertyBackground);
                propertyValueBackground = (GradientColor)__factory.Create(typeof(GradientColor), nameof(Background), channelProvider);
                if (propertyValueBackground != null) channelProvider.LoadRecord(propertyValueBackground, __converter, __factory); 
            }
            if (propertyValueBackground != null)
            {
                object defaultBackgroundColor = __store.GetPropertyObject(nameof(BackgroundColor));
                if (defaultBackgroundColor == null)
                {
                    IPropertyDefault defaultThisBackgroundColor = this as IPropertyDefault;
                    if (
                        defaultThisBackgroundColor != null &&
                        defaultThisBackgroundColor.HasDefaultValue(nameof(BackgroundColor)))
                    {
                        defaultBackgroundColor = defaultThisBackgroundColor.GetDefaultValue(nameof(BackgroundColor));
                    }
                    else 
                    {
                        defaultBackgroundColor = "White";
                    }
                }
                Color defaultBackgroundColorTyped;
                if (defaultBackgroundColor != null)
                {
                    if (defaultBackgroundColor is Color)
                    {
                        Color typedDefaultBackgroundColor = (Color)defaultBackgroundColor;
                        defaultBackgroundColorTyped = typedDefaultBackgroundColor;
                    }
                    else
                    {
                        defaultBackgroundColorTyped = __converter.ChangeType<Color>(defaultBackgroundColor);
                    }
                    propertyValueBackground = GradientColor.ApplyLegacy(defaultBackgroundColorTyped, propertyValueBackground);
                }
            }
            if (propertyValueBackground != null) Background = propertyValueBackground; 
            object objBorderColorSource = __store.GetPropertyObject(nameof(BorderColorSource));
            if (objBorderColorSource != null)
            {
                string stronglyTypedBorderColorSource = objBorderColorSource as string;
                if (stronglyTypedBorderColorSource != null)
                {
                    BorderColorSource = stronglyTypedBorderColorSource;
                }
                else
                {
                    BorderColorSource = __converter.ChangeType<string>(objBorderColorSource);
                }
            }
            else BorderColorSource = null;
            object objUniformMarginSource = __store.GetPropertyObject(nameof(UniformMarginSource));
            if (objUniformMarginSource != null)
            {
                string stronglyTypedUniformMarginSource = objUniformMarginSource as string;
                if (stronglyTypedUniformMarginSource != null)
                {
                    UniformMarginSource = stronglyTypedUniformMarginSource;
                }
                else
                {
                    UniformMarginSource = __converter.ChangeType<string>(objUniformMarginSource);
                }
            }
            else UniformMarginSource = null;
            object objMarginSource = __store.GetPropertyObject(nameof(MarginSource));
            if (objMarginSource != null)
            {
                string stronglyTypedMarginSource = objMarginSource as string;
                if (stronglyTypedMarginSource != null)
                {
                    MarginSource = stronglyTypedMarginSource;
                }
                else
                {
                    MarginSource = __converter.ChangeType<string>(objMarginSource);
                }
            }
            else MarginSource = null;
            object objMargin2Source = __store.GetPropertyObject(nameof(Margin2Source));
            if (objMargin2Source != null)
            {
                string stronglyTypedMargin2Source = objMargin2Source as string;
                if (stronglyTypedMargin2Source != null)
                {
                    Margin2Source = stronglyTypedMargin2Source;
                }
                else
                {
                    Margin2Source = __converter.ChangeType<string>(objMargin2Source);
                }
            }
            else Margin2Source = null;
            object objBorderWidthSource = __store.GetPropertyObject(nameof(BorderWidthSource));
            if (objBorderWidthSource != null)
            {
                string stronglyTypedBorderWidthSource = objBorderWidthSource as string;
                if (stronglyTypedBorderWidthSource != null)
                {
                    BorderWidthSource = stronglyTypedBorderWidthSource;
                }
                else
                {
                    BorderWidthSource = __converter.ChangeType<string>(objBorderWidthSource);
                }
            }
            else BorderWidthSource = null;
            object objBorderRoundingSource = __store.GetPropertyObject(nameof(BorderRoundingSource));
            if (objBorderRoundingSource != null)
            {
                string stronglyTypedBorderRoundingSource = objBorderRoundingSource as string;
                if (stronglyTypedBorderRoundingSource != null)
                {
                    BorderRoundingSource = stronglyTypedBorderRoundingSource;
                }
                else
                {
                    BorderRoundingSource = __converter.ChangeType<string>(objBorderRoundingSource);
                }
            }
            else BorderRoundingSource = null;
            object objBackgroundSource = __store.GetPropertyObject(nameof(BackgroundSource));
            if (objBackgroundSource != null)
            {
                string stronglyTypedBackgroundSource = objBackgroundSource as string;
                if (stronglyTypedBackgroundSource != null)
                {
                    BackgroundSource = stronglyTypedBackgroundSource;
                }
                else
                {
                    BackgroundSource = __converter.ChangeType<string>(objBackgroundSource);
                }
            }
            else BackgroundSource = null;
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
        /// <summary>
        /// Source variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Background" })]
        public string BackgroundSource
        {
            get => m_backgroundSource;
            set => SetProperty(ref m_backgroundSource, value);
        }
        /// <summary>
        /// Source variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "BorderColor" })]
        public string BorderColorSource
        {
            get => m_borderColorSource;
            set => SetProperty(ref m_borderColorSource, value);
        }
        /// <summary>
        /// Source variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "UniformMargin" })]
        public string UniformMarginSource
        {
            get => m_uniformMarginSource;
            set => SetProperty(ref m_uniformMarginSource, value);
        }
        /// <summary>
        /// Source variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Margin" })]
        public string MarginSource
        {
            get => m_marginSource;
            set => SetProperty(ref m_marginSource, value);
        }
        /// <summary>
        /// Source variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Margin2" })]
        public string Margin2Source
        {
            get => m_margin2Source;
            set => SetProperty(ref m_margin2Source, value);
        }
        /// <summary>
        /// Source variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "BorderWidth" })]
        public string BorderWidthSource
        {
            get => m_borderWidthSource;
            set => SetProperty(ref m_borderWidthSource, value);
        }
        /// <summary>
        /// Source variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "BorderRounding" })]
        public string BorderRoundingSource
        {
            get => m_borderRoundingSource;
            set => SetProperty(ref m_borderRoundingSource, value);
        }
    }
}
#pragma warning restore 1591
#pragma warning restore 168
#pragma warning restore 169
