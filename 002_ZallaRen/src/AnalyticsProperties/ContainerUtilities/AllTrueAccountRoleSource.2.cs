/*
 * Implements an account role source that answers yes to every access check, whatever names it is
 * given, reports an empty profile title and discards any profile title or access names passed to
 * SetAccountAccess.
 */
using ZallaRen.AccountSettings;
using System;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.ContainerUtilities
{
    public sealed class AllTrueAccountRoleSource : IAccountRoleSource
    {
        public event EventHandler<EventArgs> UserRoleChanged;

        public string GetProfileTitle()
        {
            return string.Empty;
        }

        public bool HasAccess(string accessName)
        {
            return true;
        }

        public bool HasAccessToAny(params string[] accessName)
        {
            return true;
        }

        public void SetAccountAccess(string profileTitle, HashSet<string> accessNames)
        {
        }
    }
}
