/*
 * Adapts an Analyses.FontTemplateProperties to serve as the template of a font view, and keeps a
 * reference to the bar chart view. The Template* overrides read the template's plain properties,
 * and template changes are re-raised under this view's Actual names.
 */
namespace ZallaRen.WpfClient.BarChart
{
  using System;
  using System.Windows;
  using System.Windows.Media;
  using Analytics;

  public class CustomFontTemplateViewProperties :
    FontViewPropertiesBase<Analyses.FontTemplateProperties>
  {
    public CustomFontTemplateViewProperties()
      : base(FontWeights.Regular)
    {
    }

    /// <summary>
    /// The parameterless constructor leaves BarChartView unset, while the others store it. Only the
    /// four-argument constructor passes a template to the base; the others need it assigned later,
    /// as CustomColumnTemplateViewProperties does through CellFontView.Template.
    /// </summary>
    public CustomFontTemplateViewProperties(
      BarChartViewProperties barChartView)
      : base(FontWeights.Regular)
    {
      this.BarChartView = barChartView;
    }

    public CustomFontTemplateViewProperties(
      FontWeight fontWeight,
      BarChartViewProperties barChartView)
      : base(fontWeight)
    {
      this.BarChartView = barChartView;
    }

    public CustomFontTemplateViewProperties(
      FontWeight fontWeight,
      BarChartViewProperties barChartView,
      Analyses.FontTemplateProperties template)
      : base(fontWeight, template)
    {
      this.BarChartView = barChartView;
    }

    /// <summary>
    /// Reads the template's plain FontFamily, as the other overrides here do for their values,
    /// rather than an Actual property.
    /// </summary>
    protected override FontFamily TemplateFontFamily
    {
      get { return this.Template.FontFamily; }
    }

    protected override double TemplateFontSize
    {
      get { return this.Template.FontSize; }
    }

    protected override FontUnit TemplateSelectedFontUnit
    {
      get { return this.Template.SelectedFontUnit; }
    }

    protected override FontStretch TemplateFontStretch
    {
      get { return this.Template.FontStretch; }
    }

    protected override FontStyle TemplateFontStyle
    {
      get { return this.Template.FontStyle; }
    }

    protected override FontWeight TemplateFontWeight
    {
      get { return this.Template.FontWeight; }
    }

    protected override Color TemplateTextColor
    {
      get { return this.Template.TextColor; }
    }

    protected override bool TemplateUniformMargin
    {
      get { return this.Template.UniformMargin; }
    }

    protected override Thickness TemplateMargin
    {
      get { return this.Template.Margin; }
    }

    /// <summary>
    /// Re-raises a template change under this view's name; for example, "FontSize" becomes
    /// "ActualFontSize". UseCustom names are dropped, as in CustomColumnTemplateViewProperties.
    /// </summary>
    protected override void OnTemplatePropertyChanged(string propertyName)
    {
      if (propertyName.StartsWith("UseCustom", StringComparison.OrdinalIgnoreCase))
      {
        return;
      }

      this.OnPropertyChanged("Actual" + propertyName);
    }
  }
}
