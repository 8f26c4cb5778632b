/*
 * View model for one social platform account: title, logged-in state, user details, and commands
 * to log on or forget.
 */
using System.Windows.Input;

namespace ZallaRen.WpfClient.Modules.SocialPlatformsSettings
{
    public interface ISocialPlatformInfoViewModel
    {
        string Title { get; }
        ICommand ForgetCommand { get; }
        ICommand LogOnCommand { get; }
        bool IsLoggedIn { get; }
        UserInformationViewModel User { get; }
    }
}
