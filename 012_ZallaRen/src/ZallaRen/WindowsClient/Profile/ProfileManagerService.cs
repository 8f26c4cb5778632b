/*
 * Gives the profile logic in ProfileManagerServiceBase a concrete, sealed type, passing the
 * settings repository and reset manager straight to the base constructor and adding nothing.
 */
namespace ZallaRen
{
        namespace WindowsClient
        {
            namespace Profile
            {

                public sealed class ProfileManagerService : ProfileManagerServiceBase, IProfileManagerService
                {
                    public ProfileManagerService(Settings2.ISettingsRepository settingsRepository, IResetManager resetManager)
                        : base(settingsRepository, resetManager)
                    {
                    }
                }

            }// Profile
        }// WindowsClient

} // ZallaRen
