/*
 * Sorts a central database reply into success, user error or server error.
 */
namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    public enum CentralDatabaseResponseType
    {
        Ok,
        UserError,
        ServerError
    }
}
