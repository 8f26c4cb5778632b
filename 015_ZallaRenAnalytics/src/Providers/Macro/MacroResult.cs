/*
 * Holds the outcome of one macro evaluation (model, primary name, error text, cache preference)
 * and builds one "TimeSeries" entity from it on demand. GetEntity runs under a per-instance lock
 * and reuses the stored entity while the meta argument matches the previous call.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Communication;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Providers.Macro;

public sealed record MacroResult
{
    private ZallaRen.Common.Entities.IEntity? m_EntityCache;
    private MetaAttributeCollection? m_ResultMeta;
    private readonly object m_lock;

    public MacroResult(ManuscriptDataModel Model, string PrimaryName, string ErrorMessage, CachePreference? CachePreference)
    {
        this.Model = Model;
        this.PrimaryName = PrimaryName;
        this.ErrorMessage = ErrorMessage;
        this.CachePreference = CachePreference;
        m_lock = new();
    }

    public ManuscriptDataModel Model { get; init; }

    public string PrimaryName { get; init; }

    public string ErrorMessage { get; init; }

    public CachePreference? CachePreference { get; init; }

    /// <summary>
    /// Error-only form: Model, PrimaryName and CachePreference stay null.
    /// </summary>
    public MacroResult(string errorMessage) : this(Model: null, PrimaryName: null, ErrorMessage: errorMessage, CachePreference: null) { }

    public ZallaRen.Common.Entities.IEntity GetEntity(ItemIdentifier name, MetaAttributeCollection? meta)
    {
        lock (m_lock)
        {
            // Only meta is checked, so a later call with the same meta but another name returns
            // the first entity.
            if (m_EntityCache != null && m_ResultMeta == meta)
            {
                return m_EntityCache;
            }
            
            // "PrimName" is set and frozen on this new collection, not on meta.
            var tmpMeta = new MetaAttributeCollection(meta, false);
            tmpMeta.SetValue("PrimName", name.Name);
            tmpMeta.MakeImmutable();

            var entity = new BasicEntity(name.Name, "TimeSeries", tmpMeta);
            // The caller's meta is stored, not tmpMeta, so the next call's check compares like
            // with like.
            m_ResultMeta = meta;
            m_EntityCache = entity;
            return entity;
        }
    }
}
