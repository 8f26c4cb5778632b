/*
 * Builds a database connection from provider parameters; T is contravariant.
 */
using System.Collections.Generic;
using System.Data;

namespace ZallaRen.Analytics.Providers.Excel
{
    public interface IConnectionProvider<in T>
    {
        IDbConnection CreateConnection(IEnumerable<T> providerParameters);
    }
}
