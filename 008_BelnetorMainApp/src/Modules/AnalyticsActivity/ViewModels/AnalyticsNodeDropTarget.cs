/*
 * Decides whether a dragged analysis node may be dropped in a tree of analyses and where, then
 * carries out the move. IsValid accepts exactly one dragged node, rejects a drop on itself or a
 * drag of the root, and snaps each hover position to a spot beside one of the source's siblings,
 * so the chosen target always shares the source's parent. It writes the target, insert location,
 * visual target and adorner indent into the DropTargetData, which DoDrop later reads to call Move
 * on the manuscript view model. The helpers walk Parent and Children links to get depth,
 * depth-first order, next sibling and last visible descendant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels
{
    public sealed class AnalyticsNodeDropTarget : IDropTarget
    {
        private readonly IManuscriptViewModel m_manuscriptViewModel;

        public AnalyticsNodeDropTarget(IManuscriptViewModel manuscript)
        {
            m_manuscriptViewModel = manuscript;
        }

        public bool IsValid(IDataObject data, DropTargetData dropData)
        {
            var target = dropData.TargetItem as AnalysisViewModel;
            if (target == null)
            {
                return false;
            }

            var sourceInfo = data.GetData<AnalysisNodeData[]>();
            if (sourceInfo == null || sourceInfo.Length != 1)
            {
                return false;
            }

            var source = m_manuscriptViewModel.GetAnalysisViewModel(sourceInfo[0].AnalysisId);

            // Can't drop on self.
            // Can't drop on the root node.
            if (target == source || source.Parent == null)
            {
                return false;
            }

            // The indicator is indented 19 units per level of the source's depth, so a source at
            // depth 2 gets a left margin of 38 and the line sits at the source's level wherever
            // the pointer is.
            dropData.AdornerMargin = new Thickness(GetLevel(source) * 19d, 0, 0, 0);
            if (target.Parent == source.Parent)
            {
                // Hovering over sibling so it's either before or after on the same level.
                dropData.InsertLocation = dropData.DropPosition < 0.5 ? DropInsertLocation.Before : DropInsertLocation.After;
                if (dropData.InsertLocation == DropInsertLocation.After)
                {
                    // For After, the indicator is drawn under the target's bottom visible
                    // descendant, so it appears below the whole expanded subtree rather than
                    // between the target and its first child.
                    dropData.VisualTargetItem = FindLastChild(target);
                }

                return true;
            }

            // Numbers every node in the tree in depth-first order, so comparing two numbers tells
            // which row is higher on screen.
            var order = LabelTree(target);
            // Hovering at or above the source's parent snaps to before the first sibling; for
            // example, a parent numbered 3 and a target numbered 1 give Before on Children[0].
            if (order[target] <= order[source.Parent])
            {
                dropData.TargetItem = source.Parent.Children[0];
                dropData.InsertLocation = DropInsertLocation.Before;
                return true;
            }

            var hoverNextChild = FindNextChild(source.Parent);
            // A hover at or past the parent's next sibling is below the parent's whole subtree, so
            // it snaps to after the last sibling.
            if (hoverNextChild != null && order[target] >= order[hoverNextChild])
            {
                dropData.VisualTargetItem = FindLastChild(source.Parent);
                dropData.TargetItem = source.Parent.Children[source.Parent.Children.Count - 1];
                dropData.InsertLocation = DropInsertLocation.After;
                return true;
            }

            // The hover is now inside the parent's subtree; climbing finds the ancestor that is a
            // direct child of the source's parent, and the drop goes after it.
            while (target.Parent != null)
            {
                if (target.Parent == source.Parent)
                {
                    dropData.VisualTargetItem = FindLastChild(target);
                    dropData.TargetItem = target;
                    dropData.InsertLocation = DropInsertLocation.After;
                    return true;
                }

                target = target.Parent;
            }

            // Reached when the climb passes the root without meeting the source's parent.
            return false;
        }

        /// <summary>
        /// Returns the sibling right after vm, or null when vm is the root or the last child.
        /// </summary>
        private static AnalysisViewModel FindNextChild(AnalysisViewModel vm)
        {
            if (vm.Parent == null)
            {
                return null;
            }

            bool next = false;
            foreach (var child in vm.Parent.Children)
            {
                if (next)
                {
                    return child;
                }

                // The flag is set on vm itself, so the next pass returns the child that follows
                // it.
                next = child == vm;
            }

            return null;
        }

        /// <summary>
        /// Climbs to the root, then numbers nodes in pre-order with each index equal to the count
        /// already added: root 0, its first child 1, that child's child 2, the root's second child
        /// 3.
        /// </summary>
        private static Dictionary<AnalysisViewModel, int> LabelTree(AnalysisViewModel vm)
        {
            while (vm.Parent != null)
            {
                vm = vm.Parent;
            }

            var res = new Dictionary<AnalysisViewModel, int>();
            
            void EnumerateDepthFirst(AnalysisViewModel v)
            {
                res.Add(v, res.Count);

                foreach (var child in v.Children)
                {
                    EnumerateDepthFirst(child);
                }
            }

            EnumerateDepthFirst(vm);

            return res;
        }


        /// <summary>
        /// Descends through last children while each node is expanded, giving the bottom row shown
        /// for the subtree; a collapsed node or a leaf returns itself.
        /// </summary>
        private static AnalysisViewModel FindLastChild(AnalysisViewModel m)
        {
            while (m.Children.Count > 0 && m.IsExpanded)
            {
                m = m.Children.Last();
            }

            return m;
        }

        /// <summary>
        /// Counts Parent links, so the root is 0 and its children are 1.
        /// </summary>
        private static int GetLevel(AnalysisViewModel m)
        {
            int res = 0;

            while (m.Parent != null)
            {
                res += 1;
                m = m.Parent;
            }

            return res;
        }

        /// <summary>
        /// Depends on IsValid having already written TargetItem and InsertLocation; only the first
        /// dragged id is used.
        /// </summary>
        public void DoDrop(IDataObject data, DropTargetData dropData)
        {
            var sourceIds = data.GetData<AnalysisNodeData[]>();
            if (sourceIds == null)
            {
                return;
            }

            var target = (AnalysisViewModel)dropData.TargetItem;
            var source = m_manuscriptViewModel.GetAnalysisViewModel(sourceIds[0].AnalysisId);
            
            // Source == Target shouldn't happen, but check just in case.
            if (target == source)
            {
                return;
            }

            // The flag is true for Before and false for After.
            m_manuscriptViewModel.Move(target, source, dropData.InsertLocation == DropInsertLocation.Before);
        }
    }
}
