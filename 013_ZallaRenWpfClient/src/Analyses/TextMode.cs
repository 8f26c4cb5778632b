/*
 * Four text modes: Default, Custom, None and Logo.
 */
namespace ZallaRen.WpfClient.Analyses {
  public enum TextMode {
    Default,
    Custom,
    None,
    Logo
  }
}
