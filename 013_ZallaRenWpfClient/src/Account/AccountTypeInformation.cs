using ZallaRen.AccountSettings;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Account {
    /// <summary>
    /// The signed-in account's type, from the account role source: the program's name with the
    /// profile title of the account's role, and whether the account has no role of the current
    /// account model (legacy). Both change when the role source receives the account's access.
    /// </summary>
    public sealed class AccountTypeInformation : PropertyChangedBase, IAccountTypeInformation {
        private readonly IApplicationInformation m_applicationInformation;
        private readonly IAccountRoleSource m_accountRoleSource;

        public AccountTypeInformation(IApplicationInformation applicationInformation, IAccountRoleSource accountRoleSource) {
            m_applicationInformation = applicationInformation;
            m_accountRoleSource = accountRoleSource;
            accountRoleSource.UserRoleChanged += (sender, e) => {
                OnPropertyChanged(nameof(TitleWithAccount));
                OnPropertyChanged(nameof(IsLegacy));
            };
        }

        public string TitleWithAccount {
            get {
                var profileTitle = m_accountRoleSource.GetProfileTitle();
                return string.IsNullOrEmpty(profileTitle)
                    ? m_applicationInformation.ClientApplicationName
                    : $"{m_applicationInformation.ClientApplicationName} - {profileTitle}";
            }
        }

        public bool IsLegacy => m_accountRoleSource.IsReady && string.IsNullOrEmpty(m_accountRoleSource.GetProfileTitle());
    }
}
