/*
 * Fetches the user role XML file through the injected file loader and turns each Role element into
 * a pair of its name and a UserRole. The nested RoleList is the target that the loader
 * deserializes into, filled by LoadFromXml. Saving back to XML is not supported.
 */
#nullable enable
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.Common.Logging;


namespace ZallaRen.AccountSettings
{
    public sealed class UserRoleDownloader : IUserRoleDownloader
    {
        public UserRoleDownloader(IFileLoader fileLoader, ILogger logger)
        {
            m_fileLoader = fileLoader;
            m_logger = logger;
        }

        async Task<IEnumerable<(string, UserRole)>> IUserRoleDownloader.DownloadUserRoles()
        {
            m_logger.LogDebug("Downloading user roles");

            // The path, AvoidCache preference and "config.general" argument all go to the loader;
            // Result unwraps the loader's outcome, given the failure message.
            return (await m_fileLoader.DownloadXmlFileAndDeserializeAsync<RoleList>("client/config/UserRoles.xml",
                CachePreference.AvoidCache, null, "config.general", CancellationToken.None).ConfigureAwait(false)).Result("Failed to load user roles.");
        }

        private sealed class RoleList : List<(string, UserRole)>, IXmlLoadSave
        {
            public void LoadFromXml(XElement document)
            {
                foreach (var roles in document.Elements(Namespace + "Role"))
                {
                    // A Role must have a Name, read through AttributeOrThrow; Title is optional
                    // and becomes an empty string when absent.
                    var name = (string)roles.AttributeOrThrow(Namespace + "Name");
                    var title = (string?)roles.Attribute(Namespace + "Title");
                    // The access set stays null for a role without Access elements, so UserRole
                    // then receives null rather than an empty set; repeated Access values collapse
                    // in the HashSet.
                    HashSet<string>? accessList = null;

                    foreach (var access in roles.Elements(Namespace + "Access"))
                    {
                        accessList ??= new();
                        accessList.Add((string)access);
                    }

                    Add((name, new UserRole(title ?? string.Empty, accessList)));
                }
            }

            public void SaveToXml(XElement document)
            {
                throw new System.NotSupportedException();
            }
        }

        private static readonly XNamespace Namespace = "http://schemas.garderen.eu/2020/configuration/userroles";

        private readonly IFileLoader m_fileLoader;
        private readonly ILogger m_logger;
    }
}
