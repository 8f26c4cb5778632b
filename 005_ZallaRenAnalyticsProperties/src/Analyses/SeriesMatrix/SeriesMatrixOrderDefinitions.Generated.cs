/*
 * Copies, loads and updates a list of matrix order definitions, each bound to one channel of the
 * store by channel id. ApplyTo hands the whole Order list to a shared helper, and the variable
 * hook rewrites each channel's stored properties. The loader reconciles Order with the store's
 * channels: it reloads matched items in place, adds items for new channels and removes items whose
 * channel is gone. The factory's ShouldAdd and ShouldDelete can veto the additions and removals.
 * Each single definition copies and loads only its MatrixIndex and DisplayIndex.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesMatrix;

/// <summary>
/// The members that the manuscript generator makes for the matrix order (copying to a target,
/// applying document variables, loading from the store), written by hand: the definitions are
/// channels, matched by channel id.
/// </summary>
public partial class SeriesMatrixOrderDefinitions : IGeneratedApplyProperties<SeriesMatrixOrderDefinitions>, IGeneratedLoadRecord
{
    static SeriesMatrixOrderDefinitions()
    {
        ManuscriptUtilities.RegisterApplyVariables<SeriesMatrixOrderDefinitions>(ApplyVariablesGenerated);
    }

    void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        => ApplyTo((SeriesMatrixOrderDefinitions)target, recordFactory, filter);

    public virtual void ApplyTo(SeriesMatrixOrderDefinitions target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
    {
        if (target == null)
            throw new ArgumentNullException(nameof(target));
        if (filter == null || filter(this, nameof(Order)))
            ManuscriptUtilities.ForEach(Order, target.Order, recordFactory, filter);
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
        foreach (var channel in __store.Channels)
        {
            // Each channel is treated as one SeriesMatrixOrderDefinition, and its updated
            // properties are stored back through StoreChannelProperties.
            channel.ApplyVariables(typeof(SeriesMatrixOrderDefinition), __variables, __converter);
            __store.StoreChannelProperties(channel);
        }
    }

    void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        => LoadRecordFromStoreGenerated(__store, __converter, __factory);

    protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
        // Current items are indexed by ChannelId. Items with a null id are left out, so they are
        // never matched and never removed. When ids are duplicated, the last item wins and the
        // earlier ones stay in Order untouched.
        var existing = new Dictionary<string, SeriesMatrixOrderDefinition>();
        foreach (var item in Order)
        {
            if (item.ChannelId != null)
                existing[item.ChannelId] = item;
        }

        foreach (var channel in __store.Channels)
        {
            // Remove both finds the item and claims it, so a second channel with the same id does
            // not reuse it and gets a new item instead. For example, if Order holds items for A
            // and B and the store has channels B and C, B is reloaded in place, C is created and
            // added, and A is left over for deletion.
            if (existing.Remove(channel.Id, out var item))
            {
                channel.LoadRecord(item, __converter, __factory);
                continue;
            }
            // The factory may decline by returning null, and then the channel gets no item.
            // ChannelId is set after LoadRecord, so the new item carries the channel's id whatever
            // loading set.
            var newItem = (SeriesMatrixOrderDefinition?)__factory.Create(typeof(SeriesMatrixOrderDefinition), channel.Id, channel);
            if (newItem != null)
            {
                channel.LoadRecord(newItem, __converter, __factory);
                newItem.ChannelId = channel.Id;
                // When ShouldAdd is null, every new item is added.
                if (__factory.ShouldAdd == null || __factory.ShouldAdd(channel.Id, newItem))
                    Order.Add(newItem);
            }
        }

        foreach (var item in existing.Values)
        {
            // The leftovers are items whose id matched no channel. When ShouldDelete is null,
            // every leftover is removed.
            if (__factory.ShouldDelete == null || __factory.ShouldDelete(item))
                Order.Remove(item);
        }

        (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }
}

/// <summary>
/// The generator's members for one order definition, written by hand.
/// </summary>
public sealed partial class SeriesMatrixOrderDefinition : IGeneratedApplyProperties<SeriesMatrixOrderDefinition>, IGeneratedLoadRecord
{
    void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        => ApplyTo((SeriesMatrixOrderDefinition)target, recordFactory, filter);

    /// <summary>
    /// ChannelId is not copied, so the target keeps its own channel binding.
    /// </summary>
    public void ApplyTo(SeriesMatrixOrderDefinition target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
    {
        if (target == null)
            throw new ArgumentNullException(nameof(target));
        if (filter == null || filter(this, nameof(MatrixIndex)))
            target.MatrixIndex = MatrixIndex;
        if (filter == null || filter(this, nameof(DisplayIndex)))
            target.DisplayIndex = DisplayIndex;
    }

    void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
        // -1 is passed as the fallback for both indexes.
        MatrixIndex = __store.GetProperty(nameof(MatrixIndex), -1, __converter);
        DisplayIndex = __store.GetProperty(nameof(DisplayIndex), -1, __converter);
    }
}
