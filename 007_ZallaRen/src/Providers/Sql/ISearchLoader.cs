/*
 * Declares a synchronous search mapping a query string to a read-only collection of entities.
 */
using System.Collections.Generic;
using ZallaRen.Common.Entities;

namespace ZallaRen.Providers.Sql
{
  public interface ISearchLoader
  {
    IReadOnlyCollection<IEntity> Search(string query);
  }
}
