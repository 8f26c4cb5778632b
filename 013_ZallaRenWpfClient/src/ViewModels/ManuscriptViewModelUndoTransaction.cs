using System;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// An undo transaction on a document view model: the changes made until <see cref="Commit"/>
    /// are undone as one step; disposing without committing ends the transaction uncommitted.
    /// </summary>
    public sealed class ManuscriptViewModelUndoTransaction : IUndoTransaction
    {
        private readonly IUndoTransaction m_transaction;

        public ManuscriptViewModelUndoTransaction(IUndoTransactionTarget target, string? description = null)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));
            m_transaction = target.BeginUndoTransaction(description ?? string.Empty);
        }

        public void Commit()
        {
            m_transaction.Commit();
        }

        public void Dispose()
        {
            m_transaction.Dispose();
        }
    }
}
