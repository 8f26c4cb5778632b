using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using ZallaRen.Common;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Collections;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
  public partial class ToolTipStyleProperties
    : IGeneratedLoadRecord
  {
    static ToolTipStyleProperties()
    {
      ManuscriptUtilities.RegisterApplyVariables<ToolTipStyleProperties>(ApplyVariablesGenerated);
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "ValueHorizontalAlignment" })]
    public string ValueHorizontalAlignmentSource
    {
      get
      {
        return this.m_valueHorizontalAlignmentSource;
      }
      set
      {
        this.SetProperty<string>(ref this.m_valueHorizontalAlignmentSource, value, nameof (ValueHorizontalAlignmentSource));
      }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "Margin" })]
    public string MarginSource
    {
      get
      {
        return this.m_marginSource;
      }
      set
      {
        this.SetProperty<string>(ref this.m_marginSource, value, nameof (MarginSource));
      }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "DescriptionAndValueMargin" })]
    public string DescriptionAndValueMarginSource
    {
      get
      {
        return this.m_descriptionAndValueMarginSource;
      }
      set
      {
        this.SetProperty<string>(ref this.m_descriptionAndValueMarginSource, value, nameof (DescriptionAndValueMarginSource));
      }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "BackgroundColor" })]
    public string BackgroundColorSource
    {
      get
      {
        return this.m_backgroundColorSource;
      }
      set
      {
        this.SetProperty<string>(ref this.m_backgroundColorSource, value, nameof (BackgroundColorSource));
      }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "BorderColor" })]
    public string BorderColorSource
    {
      get
      {
        return this.m_borderColorSource;
      }
      set
      {
        this.SetProperty<string>(ref this.m_borderColorSource, value, nameof (BorderColorSource));
      }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "BorderRounding" })]
    public string BorderRoundingSource
    {
      get
      {
        return this.m_borderRoundingSource;
      }
      set
      {
        this.SetProperty<string>(ref this.m_borderRoundingSource, value, nameof (BorderRoundingSource));
      }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "BorderWidth" })]
    public string BorderWidthSource
    {
      get
      {
        return this.m_borderWidthSource;
      }
      set
      {
        this.SetProperty<string>(ref this.m_borderWidthSource, value, nameof (BorderWidthSource));
      }
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
      ManuscriptPropertiesBase __nestedStore;
      if(__store.TryGetNestedProperty("PointInTime", out __nestedStore))
      {
        __nestedStore.ApplyVariables(typeof(ToolTipPointInTimeTextProperties), __variables, __converter);
        __store.StoreProperty("PointInTime", (ImmutableSearchTree<string, object>) __nestedStore.ManuscriptPropertyStore);
      }
      if(__store.TryGetNestedProperty("Value", out __nestedStore))
      {
        __nestedStore.ApplyVariables(typeof(ToolTipValueTextProperties), __variables, __converter);
        __store.StoreProperty("Value", (ImmutableSearchTree<string, object>) __nestedStore.ManuscriptPropertyStore);
      }
      if(__store.TryGetNestedProperty("Title", out __nestedStore))
      {
        __nestedStore.ApplyVariables(typeof(ToolTipTextProperties), __variables, __converter);
        __store.StoreProperty("Title", (ImmutableSearchTree<string, object>) __nestedStore.ManuscriptPropertyStore);
      }
      if(__store.TryGetNestedProperty("Description", out __nestedStore))
      {
        __nestedStore.ApplyVariables(typeof(ToolTipDescriptionTextProperties), __variables, __converter);
        __store.StoreProperty("Description", (ImmutableSearchTree<string, object>) __nestedStore.ManuscriptPropertyStore);
      }
      {
        var __variableName = __store.GetProperty<string>("ValueHorizontalAlignmentSource", (IConverter) null);
        if(__variableName != null && __variableName.StartsWith("Variable\\", StringComparison.Ordinal))
        {
          DocumentVariable __variable;
          if(!__variables.TryGetValue(__variableName, out __variable))
          {
            __store.StoreProperty("ValueHorizontalAlignmentSource", null);
          }
          else
          {
            var __value = __variable.ValueFromField(typeof(HorizontalAlignment), null);
            if(__value != null)
            {
              if(!(__value is HorizontalAlignment))
            {
              __value = __converter.ChangeType(typeof(HorizontalAlignment), __value);
            }
              __store.StoreProperty("ValueHorizontalAlignment", __value);
            }
          }
        }
      }
      {
        var __variableName = __store.GetProperty<string>("MarginSource", (IConverter) null);
        if(__variableName != null && __variableName.StartsWith("Variable\\", StringComparison.Ordinal))
        {
          DocumentVariable __variable;
          if(!__variables.TryGetValue(__variableName, out __variable))
          {
            __store.StoreProperty("MarginSource", null);
          }
          else
          {
            var __value = __variable.ValueFromField(typeof(double), null);
            if(__value != null)
            {
              if(!(__value is double))
            {
              __value = __converter.ChangeType(typeof(double), __value);
            }
              __store.StoreProperty("Margin", __value);
            }
          }
        }
      }
      {
        var __variableName = __store.GetProperty<string>("DescriptionAndValueMarginSource", (IConverter) null);
        if(__variableName != null && __variableName.StartsWith("Variable\\", StringComparison.Ordinal))
        {
          DocumentVariable __variable;
          if(!__variables.TryGetValue(__variableName, out __variable))
          {
            __store.StoreProperty("DescriptionAndValueMarginSource", null);
          }
          else
          {
            var __value = __variable.ValueFromField(typeof(double), null);
            if(__value != null)
            {
              if(!(__value is double))
            {
              __value = __converter.ChangeType(typeof(double), __value);
            }
              __store.StoreProperty("DescriptionAndValueMargin", __value);
            }
          }
        }
      }
      {
        var __variableName = __store.GetProperty<string>("BackgroundColorSource", (IConverter) null);
        if(__variableName != null && __variableName.StartsWith("Variable\\", StringComparison.Ordinal))
        {
          DocumentVariable __variable;
          if(!__variables.TryGetValue(__variableName, out __variable))
          {
            __store.StoreProperty("BackgroundColorSource", null);
          }
          else
          {
            var __value = __variable.ValueFromField(typeof(Color), null);
            if(__value != null)
            {
              if(!(__value is Color))
            {
              __value = __converter.ChangeType(typeof(Color), __value);
            }
              __store.StoreProperty("BackgroundColor", __value);
            }
          }
        }
      }
      {
        var __variableName = __store.GetProperty<string>("BorderColorSource", (IConverter) null);
        if(__variableName != null && __variableName.StartsWith("Variable\\", StringComparison.Ordinal))
        {
          DocumentVariable __variable;
          if(!__variables.TryGetValue(__variableName, out __variable))
          {
            __store.StoreProperty("BorderColorSource", null);
          }
          else
          {
            var __value = __variable.ValueFromField(typeof(Color), null);
            if(__value != null)
            {
              if(!(__value is Color))
            {
              __value = __converter.ChangeType(typeof(Color), __value);
            }
              __store.StoreProperty("BorderColor", __value);
            }
          }
        }
      }
      {
        var __variableName = __store.GetProperty<string>("BorderRoundingSource", (IConverter) null);
        if(__variableName != null && __variableName.StartsWith("Variable\\", StringComparison.Ordinal))
        {
          DocumentVariable __variable;
          if(!__variables.TryGetValue(__variableName, out __variable))
          {
            __store.StoreProperty("BorderRoundingSource", null);
          }
          else
          {
            var __value = __variable.ValueFromField(typeof(bool), null);
            if(__value != null)
            {
              if(!(__value is bool))
            {
              __value = __converter.ChangeType(typeof(bool), __value);
            }
              __store.StoreProperty("BorderRounding", __value);
            }
          }
        }
      }
      {
        var __variableName = __store.GetProperty<string>("BorderWidthSource", (IConverter) null);
        if(__variableName != null && __variableName.StartsWith("Variable\\", StringComparison.Ordinal))
        {
          DocumentVariable __variable;
          if(!__variables.TryGetValue(__variableName, out __variable))
          {
            __store.StoreProperty("BorderWidthSource", null);
          }
          else
          {
            var __value = __variable.ValueFromField(typeof(double), null);
            if(__value != null)
            {
              if(!(__value is double))
            {
              __value = __converter.ChangeType(typeof(double), __value);
            }
              __store.StoreProperty("BorderWidth", __value);
            }
          }
        }
      }
    }

    void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
      LoadRecordFromStoreGenerated(__store, __converter, __factory);
    }

    protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
      {
        var __value = __store.GetPropertyObject("ValueHorizontalAlignment");
        if(__value != null)
        {
          if(__value is HorizontalAlignment)
          {
            this.ValueHorizontalAlignment = (HorizontalAlignment) __value;
          }
          else
          {
            this.ValueHorizontalAlignment = __converter.ChangeType<HorizontalAlignment>(__value);
          }
        }
        else if(this is IPropertyDefault __default && __default.HasDefaultValue("ValueHorizontalAlignment"))
        {
          var __defaultValue = __default.GetDefaultValue("ValueHorizontalAlignment");
          if(__defaultValue is HorizontalAlignment)
          {
            this.ValueHorizontalAlignment = (HorizontalAlignment) __defaultValue;
          }
          else if(__defaultValue != null)
          {
            this.ValueHorizontalAlignment = __converter.ChangeType<HorizontalAlignment>(__defaultValue);
          }
        }
        else
        {
            this.ValueHorizontalAlignment = HorizontalAlignment.Right;
        }
      }
      {
        var __value = __store.GetPropertyObject("Margin");
        if(__value != null)
        {
          if(__value is double)
          {
            this.Margin = (double) __value;
          }
          else
          {
            this.Margin = __converter.ChangeType<double>(__value);
          }
        }
        else if(this is IPropertyDefault __default && __default.HasDefaultValue("Margin"))
        {
          var __defaultValue = __default.GetDefaultValue("Margin");
          if(__defaultValue is double)
          {
            this.Margin = (double) __defaultValue;
          }
          else if(__defaultValue != null)
          {
            this.Margin = __converter.ChangeType<double>(__defaultValue);
          }
        }
        else
        {
            this.Margin = 3d;
        }
      }
      {
        var __value = __store.GetPropertyObject("DescriptionAndValueMargin");
        if(__value != null)
        {
          if(__value is double)
          {
            this.DescriptionAndValueMargin = (double) __value;
          }
          else
          {
            this.DescriptionAndValueMargin = __converter.ChangeType<double>(__value);
          }
        }
        else if(this is IPropertyDefault __default && __default.HasDefaultValue("DescriptionAndValueMargin"))
        {
          var __defaultValue = __default.GetDefaultValue("DescriptionAndValueMargin");
          if(__defaultValue is double)
          {
            this.DescriptionAndValueMargin = (double) __defaultValue;
          }
          else if(__defaultValue != null)
          {
            this.DescriptionAndValueMargin = __converter.ChangeType<double>(__defaultValue);
          }
        }
        else
        {
            this.DescriptionAndValueMargin = 3d;
        }
      }
      {
        var __value = __store.GetPropertyObject("BackgroundColor");
        if(__value != null)
        {
          if(__value is Color)
          {
            this.BackgroundColor = (Color) __value;
          }
          else
          {
            this.BackgroundColor = __converter.ChangeType<Color>(__value);
          }
        }
        else if(this is IPropertyDefault __default && __default.HasDefaultValue("BackgroundColor"))
        {
          var __defaultValue = __default.GetDefaultValue("BackgroundColor");
          if(__defaultValue is Color)
          {
            this.BackgroundColor = (Color) __defaultValue;
          }
          else if(__defaultValue != null)
          {
            this.BackgroundColor = __converter.ChangeType<Color>(__defaultValue);
          }
        }
        else
        {
            this.BackgroundColor = __converter.ChangeType<Color>("White");
        }
      }
      {
        var __value = __store.GetPropertyObject("BorderColor");
        if(__value != null)
        {
          if(__value is Color)
          {
            this.BorderColor = (Color) __value;
          }
          else
          {
            this.BorderColor = __converter.ChangeType<Color>(__value);
          }
        }
        else if(this is IPropertyDefault __default && __default.HasDefaultValue("BorderColor"))
        {
          var __defaultValue = __default.GetDefaultValue("BorderColor");
          if(__defaultValue is Color)
          {
            this.BorderColor = (Color) __defaultValue;
          }
          else if(__defaultValue != null)
          {
            this.BorderColor = __converter.ChangeType<Color>(__defaultValue);
          }
        }
        else
        {
            this.BorderColor = __converter.ChangeType<Color>("Black");
        }
      }
      {
        var __value = __store.GetPropertyObject("BorderRounding");
        if(__value != null)
        {
          if(__value is bool)
          {
            this.BorderRounding = (bool) __value;
          }
          else
          {
            this.BorderRounding = __converter.ChangeType<bool>(__value);
          }
        }
        else if(this is IPropertyDefault __default && __default.HasDefaultValue("BorderRounding"))
        {
          var __defaultValue = __default.GetDefaultValue("BorderRounding");
          if(__defaultValue is bool)
          {
            this.BorderRounding = (bool) __defaultValue;
          }
          else if(__defaultValue != null)
          {
            this.BorderRounding = __converter.ChangeType<bool>(__defaultValue);
          }
        }
        else
        {
            this.BorderRounding = false;
        }
      }
      {
        var __value = __store.GetPropertyObject("BorderWidth");
        if(__value != null)
        {
          if(__value is double)
          {
            this.BorderWidth = (double) __value;
          }
          else
          {
            this.BorderWidth = __converter.ChangeType<double>(__value);
          }
        }
        else if(this is IPropertyDefault __default && __default.HasDefaultValue("BorderWidth"))
        {
          var __defaultValue = __default.GetDefaultValue("BorderWidth");
          if(__defaultValue is double)
          {
            this.BorderWidth = (double) __defaultValue;
          }
          else if(__defaultValue != null)
          {
            this.BorderWidth = __converter.ChangeType<double>(__defaultValue);
          }
        }
        else
        {
            this.BorderWidth = 1d;
        }
      }
      {
        var __nestedStore = __store.GetPropertyObject("PointInTime") as ImmutableSearchTree<string, object>;
        var __nestedProperty = this.PointInTime;
        if(__nestedProperty != null) 
        {
          ((ManuscriptPropertiesBase) new AnalysisChannelProperties("PointInTime", __nestedStore ?? ImmutableSearchTree<string, object>.Empty)).LoadRecord(__nestedProperty, __converter, __factory);
        }
      }
      {
        var __nestedStore = __store.GetPropertyObject("Value") as ImmutableSearchTree<string, object>;
        var __nestedProperty = this.Value;
        if(__nestedProperty != null) 
        {
          ((ManuscriptPropertiesBase) new AnalysisChannelProperties("Value", __nestedStore ?? ImmutableSearchTree<string, object>.Empty)).LoadRecord(__nestedProperty, __converter, __factory);
        }
      }
      {
        var __nestedStore = __store.GetPropertyObject("Title") as ImmutableSearchTree<string, object>;
        var __nestedProperty = this.Title;
        if(__nestedProperty != null) 
        {
          ((ManuscriptPropertiesBase) new AnalysisChannelProperties("Title", __nestedStore ?? ImmutableSearchTree<string, object>.Empty)).LoadRecord(__nestedProperty, __converter, __factory);
        }
      }
      {
        var __nestedStore = __store.GetPropertyObject("Description") as ImmutableSearchTree<string, object>;
        var __nestedProperty = this.Description;
        if(__nestedProperty != null) 
        {
          ((ManuscriptPropertiesBase) new AnalysisChannelProperties("Description", __nestedStore ?? ImmutableSearchTree<string, object>.Empty)).LoadRecord(__nestedProperty, __converter, __factory);
        }
      }
      {
        var __value = __store.GetPropertyObject("ValueHorizontalAlignmentSource");
        if(__value != null)
        {
          var __castValue = __value as string;
          if(__castValue != null)
          {
              this.ValueHorizontalAlignmentSource = __castValue;
          }
          else
          {
              this.ValueHorizontalAlignmentSource = __converter.ChangeType<string>(__value);
          }
        }
        else
        {
            this.ValueHorizontalAlignmentSource = (string) null;
        }
      }
      {
        var __value = __store.GetPropertyObject("MarginSource");
        if(__value != null)
        {
          var __castValue = __value as string;
          if(__castValue != null)
          {
              this.MarginSource = __castValue;
          }
          else
          {
              this.MarginSource = __converter.ChangeType<string>(__value);
          }
        }
        else
        {
            this.MarginSource = (string) null;
        }
      }
      {
        var __value = __store.GetPropertyObject("DescriptionAndValueMarginSource");
        if(__value != null)
        {
          var __castValue = __value as string;
          if(__castValue != null)
          {
              this.DescriptionAndValueMarginSource = __castValue;
          }
          else
          {
              this.DescriptionAndValueMarginSource = __converter.ChangeType<string>(__value);
          }
        }
        else
        {
            this.DescriptionAndValueMarginSource = (string) null;
        }
      }
      {
        var __value = __store.GetPropertyObject("BackgroundColorSource");
        if(__value != null)
        {
          var __castValue = __value as string;
          if(__castValue != null)
          {
              this.BackgroundColorSource = __castValue;
          }
          else
          {
              this.BackgroundColorSource = __converter.ChangeType<string>(__value);
          }
        }
        else
        {
            this.BackgroundColorSource = (string) null;
        }
      }
      {
        var __value = __store.GetPropertyObject("BorderColorSource");
        if(__value != null)
        {
          var __castValue = __value as string;
          if(__castValue != null)
          {
              this.BorderColorSource = __castValue;
          }
          else
          {
              this.BorderColorSource = __converter.ChangeType<string>(__value);
          }
        }
        else
        {
            this.BorderColorSource = (string) null;
        }
      }
      {
        var __value = __store.GetPropertyObject("BorderRoundingSource");
        if(__value != null)
        {
          var __castValue = __value as string;
          if(__castValue != null)
          {
              this.BorderRoundingSource = __castValue;
          }
          else
          {
              this.BorderRoundingSource = __converter.ChangeType<string>(__value);
          }
        }
        else
        {
            this.BorderRoundingSource = (string) null;
        }
      }
      {
        var __value = __store.GetPropertyObject("BorderWidthSource");
        if(__value != null)
        {
          var __castValue = __value as string;
          if(__castValue != null)
          {
              this.BorderWidthSource = __castValue;
          }
          else
          {
              this.BorderWidthSource = __converter.ChangeType<string>(__value);
          }
        }
        else
        {
            this.BorderWidthSource = (string) null;
        }
      }
      (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }
  }
}
