/*
 * Declares a single boolean check that verifies the memory settings.
 */
namespace Belnetor.EViews.Modules.MemorySettings
{
    public interface IMemorySettingsController
    {
        bool VerifySettings();
    }
}
