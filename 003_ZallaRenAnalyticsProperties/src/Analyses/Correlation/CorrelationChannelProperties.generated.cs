/*
 * Copies and loads the correlation channel's two settings on top of what ListChannelBase already
 * handles. ApplyTo lets the base copy its own properties first, then copies CorrelationChannelId
 * and IsOrdinal, but only to a target of the same type. LoadRecordFromStoreGenerated lets the base
 * load first, then sets CorrelationChannelId from the store, from a declared default, or to null.
 * The static constructor registers the variable hook with ManuscriptUtilities when the type is
 * first used.
 */
#pragma warning disable CS1591
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
namespace ZallaRen.AnalyticsProperties.Analyses.Correlation;

public partial class CorrelationChannelProperties
{
    static CorrelationChannelProperties()
    {
        // Runs once, before the first instance is created or a static member is used, so the hook
        // is registered before any load or apply.
        ManuscriptUtilities.RegisterApplyVariables<CorrelationChannelProperties>(ApplyVariablesGenerated);
    }

    public override void ApplyTo(ListChannelBase target, IRecordFactory? recordFactory, Func<object, string, bool>? filter = null)
    {
        if (target is null)
        {
            throw new ArgumentNullException(nameof(target));
        }

        base.ApplyTo(target, recordFactory, filter);

        // A target of another ListChannelBase type has already received the base-level properties,
        // so it stops here without either correlation setting.
        if (target is not CorrelationChannelProperties typedTarget)
        {
            return;
        }

        // A null filter copies every property; otherwise the filter gets this source and the
        // property name and decides for each property.
        if (filter is null || filter(this, nameof(CorrelationChannelId)))
        {
            typedTarget.CorrelationChannelId = CorrelationChannelId;
        }

        if (filter is null || filter(this, nameof(IsOrdinal)))
        {
            typedTarget.IsOrdinal = IsOrdinal;
        }
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
        // Passes the base type ListChannelBase, not CorrelationChannelProperties.
        ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), __store, __variables, __converter);
    }

    protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
        base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
        // CorrelationChannelId is resolved in this order: a non-null stored object, used as is if
        // it is already a string and converted otherwise; then a default reported through
        // IPropertyDefault; otherwise null.
        if (__store.GetPropertyObject("CorrelationChannelId") is { } __CorrelationChannelId_store and not null)
        {
            if (__CorrelationChannelId_store is string v)
            {
                CorrelationChannelId = v;
            }
            else
            {
                CorrelationChannelId = __converter.ChangeType<string>(__CorrelationChannelId_store);
            }
        }
        else if (this is IPropertyDefault __propD_CorrelationChannelId && __propD_CorrelationChannelId.HasDefaultValue(nameof(CorrelationChannelId)))
        {
            if (__propD_CorrelationChannelId.GetDefaultValue(nameof(CorrelationChannelId)) is { } __defCorrelationChannelId_store3 and not null)
            {
                if (__defCorrelationChannelId_store3 is string v)
                {
                    CorrelationChannelId = v;
                }
                else
                {
                    CorrelationChannelId = __converter.ChangeType<string>(__defCorrelationChannelId_store3);
                }
            }
            else
            {
                // A declared default that is null also leaves the id as null.
                CorrelationChannelId = null;
            }
        }
        else
        {
            CorrelationChannelId = null;
        }

        (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }
}
#pragma warning restore CS1591
