/*
 * A stack of strings where Push returns an IDisposable and Pop returns a message.
 */
using System;

namespace ZallaRen.Common.Logging;

public interface IContextStack
{
    #region Public methods

    int Count { get; }

    void Clear();

    string Pop();

    IDisposable Push(string message);

    #endregion
}
