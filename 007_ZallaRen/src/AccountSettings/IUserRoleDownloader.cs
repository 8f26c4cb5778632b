/*
 * Defines how user roles are fetched, as pairs of a name string and a UserRole.
 */
#nullable enable
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.AccountSettings
{
    public interface IUserRoleDownloader
    {
        Task<IEnumerable<(string, UserRole)>> DownloadUserRoles();
    }
}
