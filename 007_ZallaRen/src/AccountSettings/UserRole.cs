#nullable enable
using System.Collections.Generic;

namespace ZallaRen.AccountSettings
{
    /// <summary>
    /// A role from the shared role configuration: its title and its access rights (null when the
    /// role lists none).
    /// </summary>
    public sealed class UserRole
    {
        public UserRole(string title, IReadOnlySet<string>? access)
        {
            Title = title;
            Access = access;
        }

        public string Title { get; }

        public IReadOnlySet<string>? Access { get; }
    }
}
