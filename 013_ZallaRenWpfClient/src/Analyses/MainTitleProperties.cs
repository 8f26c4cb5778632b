/*
 * Main title text settings: both constructors make centred alignment the dynamic default, and the
 * public one also supplies a bold font.
 */
using System.Windows;

namespace ZallaRen.WpfClient.Analyses
{
  public class MainTitleProperties : TextProperties
  {
    public MainTitleProperties()
      : base(new FontProperties(FontWeights.Bold), TextAlignment.Center)
    {
    }

    protected MainTitleProperties(FontProperties font) : base(font, TextAlignment.Center)
    {
    }
  }
}
