using System.Threading.Tasks;

namespace ZallaRen.Communication.AccountInformation
{
    /// <summary>
    /// Abstracts the protocol of downloading add-on databases from the account information endpoint.
    /// </summary>
    public interface IAddOnDatabaseProvider
    {
        /// <summary>
        /// Downloads the add-on databases.
        /// </summary>
        /// <returns>The list of add-on databases.</returns>
        Task<AddonDatabaseItem> GetAddOnDatabases();        
    }
}
