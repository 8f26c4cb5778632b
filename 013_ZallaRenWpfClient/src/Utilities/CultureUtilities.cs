using System.Globalization;
using System.Windows;
using System.Windows.Markup;

namespace ZallaRen.WpfClient.Utilities
{
  /// <summary>
  /// Culture set-up of a WPF host.
  /// </summary>
  public static class CultureUtilities
  {
    /// <summary>
    /// WPF formats bindings in en-US unless told otherwise: every element takes the language of the
    /// current culture by default. Call once per process, before the first element is made.
    /// </summary>
    public static void InitializeWpfLanguageProperty()
    {
      FrameworkElement.LanguageProperty.OverrideMetadata(
          typeof(FrameworkElement),
          new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
    }
  }
}
