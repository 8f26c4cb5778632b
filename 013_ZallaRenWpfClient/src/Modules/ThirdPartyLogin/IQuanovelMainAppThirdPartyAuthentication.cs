/*
 * Declares async connect, sign-in and logout calls; both SignIn overloads return a named tuple of
 * UserName and Success.
 */
namespace ZallaRen.WpfClient.Modules.ThirdPartyLogin {
    using System.Threading.Tasks;
    using System.Windows;

    public interface IQuanovelMainAppThirdPartyAuthentication {
        Task Connect(string userName, string password, Window window);
        Task<(string UserName, bool Success)> SignIn(string userName, Window window);
        Task<(string UserName, bool Success)> SignIn(Window mainWindow);
        Task Logout(string userName);
    }
}
