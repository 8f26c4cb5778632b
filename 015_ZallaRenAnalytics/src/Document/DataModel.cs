/*
 * Wraps an AnalysisPropertiesTree held in SettingsTree and exposes the operations on it that
 * derived models build on. Each add or insert first changes the tree, then stores the new
 * analyses' properties through UpdateAnalysisPropertiesCore, then calls an empty virtual hook; the
 * tree change has to come first because storing properties requires the id to be present. Removal
 * and pruning change the tree and then call AfterRemoveAnalysis. A claimable flag lets callers
 * mark a span of changes, which derived classes can test through IsCalculationDirtyBlocked.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;

namespace ZallaRen.Analytics.Document;

public class DataModel : IDataModel<AnalysisProperties>
{
    /// <summary>
    /// Claimed through StartMakingChangesWithoutMakingCalculationDirty; disposing the returned
    /// object ends the claim.
    /// </summary>
    private readonly RecursiveFlag m_changesDoesNotMakeDirty = new();

    protected AnalysisPropertiesTree SettingsTree { get; set; } = new();

    public AnalysisPropertiesTree.AnalysisPropertiesTreeSnapshot GetAnalysisPropertiesTreeSnapshot()
    {
        return SettingsTree.GetAnalysisPropertiesTreeSnapshot();
    }

    public AnalysisProperties GetAnalysisProperties(Guid analysisId)
    {
        // Builds a fresh snapshot on each call, and gives a properties object with an empty store
        // for ids that lack stored properties.
        return SettingsTree.GetAnalysisPropertiesTreeSnapshot().GetAnalysisProperties(analysisId);
    }

    public void AddRootAnalysis(AnalysisProperties analysis)
    {
        SettingsTree.AddRootAnalysis(analysis);

        UpdateAnalysisPropertiesCore(analysis);

        AfterAddAnalysis();
    }

    public void AddAnalysisAfter(Guid targetId, IReadOnlyCollection<AnalysisProperties> newAnalyses)
    {
        SettingsTree.AddAnalysisAfter(targetId, newAnalyses);

        foreach (var analysisProperties in newAnalyses)
        {
            UpdateAnalysisPropertiesCore(analysisProperties);
        }

        AfterAddAnalysis();
    }

    public void InsertAnalysisAfter(Guid targetId, AnalysisProperties newAnalysis)
    {
        SettingsTree.InsertAnalysisAfter(targetId, newAnalysis);

        UpdateAnalysisPropertiesCore(newAnalysis);

        // The hook receives true for an insert after the target and false for one before it.
        AfterInsertAnalysis(targetId, true);
    }

    public void InsertAnalysisBefore(Guid targetId, AnalysisProperties newAnalysis)
    {
        SettingsTree.InsertAnalysisBefore(targetId, newAnalysis);

        UpdateAnalysisPropertiesCore(newAnalysis);

        AfterInsertAnalysis(targetId, false);
    }

    public void RemoveAnalysis(Guid targetId)
    {
        SettingsTree.RemoveAnalysis(targetId);

        AfterRemoveAnalysis(targetId, false);
    }

    public void PruneAnalysisBranch(Guid targetId)
    {
        SettingsTree.PruneAnalysisBranch(targetId);

        // Pruning reports to the hook with the same flag value as a single removal.
        AfterRemoveAnalysis(targetId, false);
    }

    public virtual void UpdateManuscriptProperties(AnalysisProperties manuscriptProperties)
    {
        UpdateAnalysisPropertiesCore(manuscriptProperties);
    }

    public IDisposable StartMakingChangesWithoutMakingCalculationDirty()
    {
        return m_changesDoesNotMakeDirty.Claim();
    }

    protected bool IsCalculationDirtyBlocked => m_changesDoesNotMakeDirty.IsClaimed;

    protected virtual void AfterAddAnalysis()
    {
    }

    protected virtual void AfterInsertAnalysis(Guid targetId, bool onlyChildren)
    {
    }

    protected virtual void AfterRemoveAnalysis(Guid targetId, bool onlyChildren)
    {
    }

    /// <summary>
    /// Every add, insert and manuscript update goes through this method, so an override decides
    /// whether SettingsTree receives the properties.
    /// </summary>
    protected virtual void UpdateAnalysisPropertiesCore(AnalysisProperties properties)
    {
        SettingsTree.StoreAnalysisProperties(properties);
    }

    public static AnalysisProperties CreateNewAnalysis(string? analysisTypeName)
    {
        var analysisProperties = AnalysisPropertiesTree.CreateAnalysisProperties();

        // Records the type name under the Analysis key, and passes it on even when it is null.
        analysisProperties.StoreProperty("Analysis", analysisTypeName);

        return analysisProperties;
    }
}
