/*
 * An undo step for a list data model that holds an immutable property snapshot. Executing it swaps
 * the model back to that snapshot and pushes the opposite step onto the undo manager.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Common;
using ZallaRen.Common.Collections;

namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels
{
    public sealed class MyListUndoUnit : IUndoUnit
    {
        private readonly MyListDataModel m_dataModel;
        private readonly ImmutableSearchTree<string, object> m_snapshot;

        public MyListUndoUnit(MyListDataModel dataModel, ImmutableSearchTree<string, object> snapshot = null)
        {
            m_dataModel = dataModel;
            // With no snapshot passed in, the model's state at construction time is captured.
            m_snapshot = snapshot ?? dataModel.GetPropertiesSnapshot();
        }

        public void Execute(IUndoManager undoManager)
        {
            // The current state is captured before restoring, so the unit added below returns the
            // model to where it was before this one ran.
            var undoUnit = new MyListUndoUnit(m_dataModel);

            m_dataModel.RestorePropertiesSnapshot(m_snapshot);
            undoManager.Add(undoUnit);
        }

        public string Description { get; }

        public void OnNextAdd()
        {
        }

        public bool HasAnythingChanged()
        {
            // Compares instances only, so any different snapshot object counts as a change even if
            // its contents are equal.
            return !ReferenceEquals(m_dataModel.GetPropertiesSnapshot(), m_snapshot);
        }
    }
}
