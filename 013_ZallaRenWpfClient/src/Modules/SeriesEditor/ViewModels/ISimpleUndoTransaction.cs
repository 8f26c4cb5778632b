/*
 * A disposable undo transaction with an explicit Commit, usable in a using block.
 */
using System;

namespace ZallaRen.WpfClient.Modules.SeriesEditor.ViewModels
{
    public interface ISimpleUndoTransaction : IDisposable
    {
        void Commit();
    }
}
