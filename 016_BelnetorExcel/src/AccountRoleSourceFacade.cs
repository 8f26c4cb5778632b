/*
 * Wraps another account role source, passing access checks, profile title lookup and access
 * assignment straight through to it, and adds its own readiness flag and change event on top.
 */
using ZallaRen.AccountSettings;
using System;
using System.Collections.Generic;

namespace Belnetor.Excel
{
    public sealed class AccountRoleSourceFacade : IAccountRoleSourceFacade, IAccountRoleSource
    {
        private readonly IAccountRoleSource m_accountRoleSource;
        public AccountRoleSourceFacade(IAccountRoleSource accountRoleSource) {
            m_accountRoleSource = accountRoleSource;
        }

        /// <summary>
        /// Starts false and becomes true only in NotifyReady; nothing resets it.
        /// </summary>
        public bool IsReady { get; private set; }

        public event EventHandler<EventArgs> UserRoleChanged;

        public bool HasAccess(string accessName) {
            return m_accountRoleSource.HasAccess(accessName);
        }

        public void NotifyReady() {
            IsReady = true;
            // Fires on every call, even when already ready; with no subscribers nothing is raised.
            UserRoleChanged?.Invoke(this, EventArgs.Empty);
        }

        public string GetProfileTitle() {
            return m_accountRoleSource.GetProfileTitle();
        }

        public bool HasAccessToAny(params string[] accessName) {
            return m_accountRoleSource.HasAccessToAny(accessName);
        }

        public void SetAccountAccess(string profileTitle, HashSet<string> accessNames) {
            // Neither raises UserRoleChanged nor changes IsReady; only NotifyReady does.
            m_accountRoleSource.SetAccountAccess(profileTitle, accessNames);
        }

    }
}
