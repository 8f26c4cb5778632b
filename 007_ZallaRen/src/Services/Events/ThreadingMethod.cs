/*
 * Enumerates threading choices, as passed to ISettingsRepository.Subscribe; Any is the default
 * value.
 */
namespace ZallaRen.Services.Events
{
  public enum ThreadingMethod
  {
    Any,
    Foreground,
    ThreadPool,
  }
}
