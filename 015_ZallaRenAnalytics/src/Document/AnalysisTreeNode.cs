/*
 * Immutable node of an analysis hierarchy that pairs an id and its information with child nodes
 * and offers a recursive containment test.
 */
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Document;

public class AnalysisTreeNode
{
    public AnalysisTreeNode(Guid analysisId, IAnalysisInformation analysisInformation, IReadOnlyList<AnalysisTreeNode> children)
    {
        AnalysisId = analysisId;
        AnalysisInformation = analysisInformation;
        Children = children;
    }

    public Guid AnalysisId { get; }

    public IAnalysisInformation AnalysisInformation { get; }

    public IReadOnlyList<AnalysisTreeNode> Children { get; }

    /// <summary>
    /// Returns true for null, for this node's own id, or when any descendant matches, searching
    /// depth-first and stopping at the first hit. Example: node A with child B, which has child C,
    /// gives true for C and false for an id outside that branch.
    /// </summary>
    public bool IsParentOfOrSame(Guid? analysisId)
    {
        if (analysisId == null)
        {
            return true;
        }

        if (AnalysisId == analysisId.Value)
        {
            return true;
        }

        if (Children.Count == 0)
        {
            return false;
        }

        return Children.Any(c => c.IsParentOfOrSame(analysisId));
    }
}
