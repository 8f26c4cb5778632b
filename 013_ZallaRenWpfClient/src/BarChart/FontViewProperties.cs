/*
 * Lets one font view act as the template of another. Each Template* override reads the template
 * view's Actual property rather than its plain one, unlike CustomFontTemplateViewProperties. The
 * constructors pass the chosen font weight, Regular by default, to the base.
 */
namespace ZallaRen.WpfClient.BarChart
{
  using System.Windows;
  using System.Windows.Media;
  using Analytics;

  public class FontViewProperties : FontViewPropertiesBase<FontViewPropertiesBase>
  {
    public FontViewProperties()
      : base(FontWeights.Regular)
    {
    }

    public FontViewProperties(FontWeight fontWeight)
      : base(fontWeight)
    {
    }

    /// <summary>
    /// For example, if the template view's ActualFontSize is 14, TemplateFontSize here returns 14,
    /// read from ActualFontSize and not from FontSize.
    /// </summary>
    protected override FontFamily TemplateFontFamily
    {
      get { return this.Template.ActualFontFamily; }
    }

    protected override double TemplateFontSize
    {
      get { return this.Template.ActualFontSize; }
    }

    protected override FontUnit TemplateSelectedFontUnit
    {
      get { return this.Template.ActualSelectedFontUnit; }
    }

    protected override FontStretch TemplateFontStretch
    {
      get { return this.Template.ActualFontStretch; }
    }

    protected override FontStyle TemplateFontStyle
    {
      get { return this.Template.ActualFontStyle; }
    }

    protected override FontWeight TemplateFontWeight
    {
      get { return this.Template.ActualFontWeight; }
    }

    protected override Color TemplateTextColor
    {
      get { return this.Template.ActualTextColor; }
    }

    protected override bool TemplateUniformMargin
    {
      get { return this.Template.ActualUniformMargin; }
    }

    protected override Thickness TemplateMargin
    {
      get { return this.Template.ActualMargin; }
    }
  }
}
