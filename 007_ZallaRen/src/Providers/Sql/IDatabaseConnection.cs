/*
 * Declares a disposable database connection that creates ADO.NET commands and begins transactions
 * at a chosen isolation level.
 */
using System;
using System.Data;

namespace ZallaRen.Providers.Sql
{
  public interface IDatabaseConnection : IDisposable
  {
    IDbCommand CreateCommand();

    IDbTransaction BeginTransaction(IsolationLevel isolationLevel);
  }
}
