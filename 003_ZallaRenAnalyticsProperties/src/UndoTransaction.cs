/*
 * Declares undo transactions: a source begins one with a description and returns a disposable
 * transaction that also offers Commit.
 */
using System;

namespace ZallaRen.AnalyticsProperties
{
    public interface IUndoTransaction : IDisposable
    {
        void Commit();
    }

    public interface IUndoTransactionSource
    {
        bool IsUpdatingFromCalculationResult { get; }

        IUndoTransaction BeginUndoTransaction(string description);
    }
}
