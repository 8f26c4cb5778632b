using ZallaRen.Settings2;

namespace ZallaRen.Unity
{
  /// <summary>
  /// Configures Unity dependencies for registered settings
  /// </summary>
  public interface IUnitySettingsConfigurator
  {
    ISettingsSource[] ConfigureErrorConfiguration();
  }
}
