using System;
using ZallaRen.AccountSettings;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Download;
using ZallaRen.Settings2;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Account;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient
{
    /// <summary>
    /// Base of a program's about box view model: holds the about box view that shows it. The
    /// program's own view model adds what its about box shows.
    /// </summary>
    public abstract class AboutBoxViewModel : ViewModelBase
    {
        protected AboutBoxViewModel(IAboutBoxView view,
                                    IApplicationInformation applicationInformation,
                                    ISettingsRepository settingsRepository,
                                    IDefaultBrowser browser,
                                    IServerUrlConfiguration serverUrlConfiguration,
                                    Func<IAccountInformationHandler> accountInformationHandler,
                                    IWebConnector webConnector,
                                    IProcessStart processStart,
                                    ILogger logger,
                                    IAccountTypeInformation accountTypeInformation)
        {
            View = view;
        }

        public IAboutBoxView View { get; }
    }
}
