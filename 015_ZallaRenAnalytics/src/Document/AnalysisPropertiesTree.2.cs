/*
 * Keeps a set of analyses in two immutable structures: a tree of analysis ids under a root node
 * whose value starts as Guid.Empty, and a search tree that maps each id to its property store.
 * Every edit computes a new tree or store and assigns it back to the field, so snapshots and
 * clones taken earlier keep the old instances. Structural methods throw KeyNotFoundException when
 * the tree operation hands back the same instance, which is read as the target not being found.
 * Properties can be stored only for ids already in the tree, so an analysis has to be inserted
 * before its properties are stored.
 */
using System.Xml.Linq;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Analytics.Document;

public sealed partial class AnalysisPropertiesTree : ICloneable
{
    /// <summary>
    /// Qualifies every element and attribute name that the snapshot writes to XML and reads back
    /// from it.
    /// </summary>
    public static readonly XNamespace DocumentXmlNamespace = "http://schemas.vendor.example/2009/analysisproperties";

    /// <summary>
    /// Per-analysis property stores keyed by analysis id; an id present in the tree may have no
    /// entry here, and readers then fall back to an empty store.
    /// </summary>
    private ImmutableSearchTree<Guid, ImmutableSearchTree<string, object>> m_analysisSettingsStore = ImmutableSearchTree<Guid, ImmutableSearchTree<string, object>>.Empty;
    /// <summary>
    /// Starts as a lone root whose value is Guid.Empty; real analyses hang beneath it, and
    /// AddRootAnalysis attaches to this root's value.
    /// </summary>
    private IMultiTree<Guid> m_analysisTree = new ImmutableMultiTree<Guid>(Guid.Empty);

    public AnalysisPropertiesTreeSnapshot GetAnalysisPropertiesTreeSnapshot()
    {
        return new AnalysisPropertiesTreeSnapshot(m_analysisSettingsStore, m_analysisTree);
    }

    public bool RestoreAnalysisPropertiesTreeSnapshot(AnalysisPropertiesTreeSnapshot snapshot)
    {
        return snapshot.RestoreTo(this);
    }

    public void StoreAnalysisProperties(AnalysisProperties analysisProperties)
    {
        // Keeps the rule that the settings store only holds ids present in the tree, so the
        // analysis has to be added to the tree first.
        if (!m_analysisTree.Contains(analysisProperties.Id))
        {
            throw new ArgumentException("The analysis is not in the tree", nameof(analysisProperties));
        }

        // The cast throws InvalidCastException if the properties object holds any other store
        // type.
        m_analysisSettingsStore = m_analysisSettingsStore.AddOrReplace(analysisProperties.Id, (ImmutableSearchTree<string, object>)analysisProperties.ManuscriptPropertyStore);
    }

    public void RemoveAnalysisProperties(Guid analysisId)
    {
        m_analysisSettingsStore = m_analysisSettingsStore.RemoveIfExists(analysisId);
    }

    public static AnalysisProperties CreateAnalysisProperties()
    {
        return new AnalysisProperties(Guid.NewGuid(), ImmutableSearchTree<string, object>.Empty);
    }

    public void InsertAnalysisBefore(Guid targetId, AnalysisProperties newAnalysis)
    {
        ArgumentNullExceptionEx.ThrowIfNull(newAnalysis, nameof(newAnalysis));

        if (m_analysisTree.Contains(newAnalysis.Id))
        {
            throw new ArgumentException("The analysis is already added", nameof(newAnalysis));
        }

        // The insert returns a tree; if that is the current instance unchanged, the target id is
        // treated as absent and nothing is assigned.
        var newTree = m_analysisTree.InsertBefore(targetId, newAnalysis.Id);
        if (m_analysisTree == newTree)
        {
            throw new KeyNotFoundException("The target analysis could not be found");
        }

        m_analysisTree = newTree;
    }

    public void InsertAnalysisAfter(Guid targetId, AnalysisProperties newAnalysis)
    {
        ArgumentNullExceptionEx.ThrowIfNull(newAnalysis, nameof(newAnalysis));

        if (m_analysisTree.Contains(newAnalysis.Id))
        {
            throw new ArgumentException("The analysis is already added", nameof(newAnalysis));
        }

        var newTree = m_analysisTree.InsertAfter(targetId, newAnalysis.Id);
        if (m_analysisTree == newTree)
        {
            throw new KeyNotFoundException("The target analysis could not be found");
        }

        m_analysisTree = newTree;
    }

    public void AddAnalysisAfter(Guid targetId, IEnumerable<AnalysisProperties> newAnalyses)
    {
        ArgumentNullExceptionEx.ThrowIfNull(newAnalyses, nameof(newAnalyses));

        // This is a deferred query, enumerated once for the duplicate check and again by AddAfter.
        var newAnalysisIds = newAnalyses.Select(v => v.Id);

        foreach (var id in newAnalysisIds)
        {
            if (m_analysisTree.Contains(id))
            {
                throw new ArgumentException("One of the analyses is already added", nameof(newAnalyses));
            }
        }

        var newTree = m_analysisTree.AddAfter(targetId, newAnalysisIds);
        if (m_analysisTree == newTree)
        {
            throw new KeyNotFoundException("The target analysis could not be found");
        }

        m_analysisTree = newTree;
    }

    public void AddRootAnalysis(AnalysisProperties analysis)
    {
        ArgumentNullExceptionEx.ThrowIfNull(analysis, nameof(analysis));

        if (m_analysisTree.Contains(analysis.Id))
        {
            throw new ArgumentException("One of the analyses is already added", nameof(analysis));
        }

        // AddAfter given a node's own value attaches the ids beneath that node, so passing the
        // root value makes the analysis top-level.
        m_analysisTree = m_analysisTree.AddAfter(m_analysisTree.Value, analysis.Id.Yield());
    }

    public void RemoveAnalysis(Guid targetId)
    {
        var newTree = m_analysisTree.Remove(targetId);
        if (m_analysisTree == newTree)
        {
            throw new KeyNotFoundException("The target analysis could not be found");
        }

        // Properties are dropped only after Remove succeeded, so a missing target leaves both
        // fields unchanged.
        RemoveAnalysisProperties(targetId);

        m_analysisTree = newTree;
    }

    public Guid DuplicateAnalyses(Guid targetId)
    {
        // The copy goes under the target's parent, so it becomes a sibling of the target; a
        // top-level target has the root as parent, while the root itself has none and throws here.
        var parentTree = m_analysisTree.FindParent(targetId);
        if (parentTree == null)
        {
            throw new KeyNotFoundException("The parent analysis could not be found");
        }

        var result = DuplicateAnalyses(m_analysisTree, parentTree.Value, targetId, m_analysisSettingsStore);

        m_analysisTree = result.Item1;
        m_analysisSettingsStore = result.Item2;

        return result.Item3;

        // Copies one branch recursively: a fresh id for the node, attached under parentId, a
        // shared reference to its property store if it has one, then each child copied under the
        // new id. Example: P with child T, whose children are C1 and C2, gains T' under P, with
        // C1' and C2' under T'. Returns the new tree, the new store and the copy's id; nested
        // calls discard the id.
        static Tuple<IMultiTree<Guid>, ImmutableSearchTree<Guid, ImmutableSearchTree<string, object>>, Guid>
            DuplicateAnalyses(
                IMultiTree<Guid> tree,
                Guid parentId,
                Guid targetId,
                ImmutableSearchTree<Guid, ImmutableSearchTree<string, object>> propertyStore)
        {
            // Looked up in the growing tree; copying adds nodes but never removes originals, so
            // the lookup still finds them.
            var targetTree = tree.Find(targetId);
            if (targetTree == null)
            {
                throw new KeyNotFoundException("The target analysis could not be found");
            }

            var id = Guid.NewGuid();

            tree = tree.AddAfter(parentId, id.Yield());

            if (propertyStore.TryGetValue(targetId, out var targetProperties))
            {
                propertyStore = propertyStore.Add(id, targetProperties);
            }

            foreach (var targetChild in targetTree.Children)
            {
                var (newTree, newPropertyStore, _) = DuplicateAnalyses(tree, id, targetChild.Value, propertyStore);
                tree = newTree;
                propertyStore = newPropertyStore;
            }

            return Tuple.Create(tree, propertyStore, id);
        }
    }

    public void PruneAnalysisBranch(Guid targetId)
    {
        var targetTree = m_analysisTree.Find(targetId);
        if (targetTree == null)
        {
            throw new KeyNotFoundException("The target analysis could not be found");
        }

        var newTree = m_analysisTree.Prune(targetId);
        if (m_analysisTree == newTree)
        {
            throw new KeyNotFoundException("The target analysis could not be found");
        }

        // This writes the field before it is read into newPropertyStore below, so the target's
        // removal is carried into the final store.
        RemoveAnalysisProperties(targetId);

        var newPropertyStore = m_analysisSettingsStore;

        // Drops the property entry of each id listed in the pruned branch, so no store entry
        // outlives its node.
        foreach (var item in targetTree.Values)
        {
            newPropertyStore = newPropertyStore.RemoveIfExists(item);
        }

        m_analysisTree = newTree;
        m_analysisSettingsStore = newPropertyStore;
    }

    public void MoveAnalysisUp(Guid targetId)
    {
        var target = m_analysisTree.FindParent(targetId);
        // Does nothing when the target has no parent or its parent is the root, so top-level
        // analyses cannot move higher; otherwise the two-way map exchanges the target's and
        // parent's ids within the existing tree shape.
        if (target != null && target.Value != m_analysisTree.Value)
        {
            var replaceMap = new Dictionary<Guid, Guid> { { targetId, target.Value }, { target.Value, targetId } };
            m_analysisTree = m_analysisTree.Replace(replaceMap);
        }
    }

    public void Move(Guid target, Guid source, bool before)
    {
        // An unknown target or the root yields no parent, and the call then silently does nothing.
        var parent = m_analysisTree.FindParent(target);
        if (parent != null)
        {
            m_analysisTree = m_analysisTree.Move(parent.Value, target, source, before);
        }
    }

    public bool TryFindParentAnalysis(Guid targetId, out Guid parentId)
    {
        var parentTree = m_analysisTree.FindParent(targetId);
        if (parentTree != null)
        {
            parentId = parentTree.Value;
            return true;
        }
        else
        {
            // Guid.Empty is also the root's initial value, so callers have to rely on the return
            // value rather than on parentId.
            parentId = Guid.Empty;
            return false;
        }
    }

    #region Clone

    object ICloneable.Clone()
    {
        return Clone();
    }

    /// <summary>
    /// Both copies start with the same tree and store instances; because each edit here assigns a
    /// new instance instead of altering one, later edits to either copy do not show in the other.
    /// </summary>
    public AnalysisPropertiesTree Clone()
    {
        return new AnalysisPropertiesTree
        {
            m_analysisTree = m_analysisTree,
            m_analysisSettingsStore = m_analysisSettingsStore
        };
    }

    #endregion
}
