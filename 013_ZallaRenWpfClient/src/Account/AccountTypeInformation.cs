using System;
using System.ComponentModel;
using ZallaRen.AccountSettings;

namespace ZallaRen.WpfClient.Account {
    /// <summary>
    /// The account type of the signed-in user, from the profile that the account's roles name
    /// (<see cref="IAccountRoleSource"/>); changes when the account's roles change. An account
    /// whose roles have arrived without a profile is a legacy account.
    /// </summary>
    public sealed class AccountTypeInformation : IAccountTypeInformation {
        private readonly IApplicationInformation m_applicationInformation;
        private readonly IAccountRoleSource m_accountRoleSource;

        public AccountTypeInformation(IApplicationInformation applicationInformation, IAccountRoleSource accountRoleSource) {
            m_applicationInformation = applicationInformation;
            m_accountRoleSource = accountRoleSource;
            m_accountRoleSource.UserRoleChanged += OnUserRoleChanged;
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        public string TitleWithAccount {
            get {
                string profile = m_accountRoleSource.GetProfileTitle();
                return string.IsNullOrEmpty(profile)
                    ? m_applicationInformation.ClientApplicationName
                    : m_applicationInformation.ClientApplicationName + " - " + profile;
            }
        }

        public bool IsLegacy => m_accountRoleSource.IsReady && string.IsNullOrEmpty(m_accountRoleSource.GetProfileTitle());

        private void OnUserRoleChanged(object? sender, EventArgs e) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TitleWithAccount)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsLegacy)));
        }
    }
}
