/*
 * Generated half of CorrelationProperties that copies its four settings to another instance and
 * loads them from a ManuscriptPropertiesBase store. Callers reach it through
 * IGeneratedApplyProperties and IGeneratedLoadRecord, whose explicit members forward to the
 * virtual ApplyTo and LoadRecordFromStoreGenerated so that subclasses can extend both. Loading
 * sets each property in turn from the store, then from an IPropertyDefault default, then from a
 * fixed fallback. It finishes by signalling IManuscriptPropertiesState if the instance implements
 * it.
 */
#pragma warning disable CS1591
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
namespace ZallaRen.AnalyticsProperties.Analyses.Correlation;

public partial class CorrelationProperties : IGeneratedApplyProperties<CorrelationProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
{
    static CorrelationProperties()
    {
        // Runs once, before the type is first used, so the hook is registered before any instance
        // exists.
        ManuscriptUtilities.RegisterApplyVariables<CorrelationProperties>(ApplyVariablesGenerated);
    }

    void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory? recordFactory, Func<object, string, bool>? filter)
    {
        // The cast throws InvalidCastException when the object is not a CorrelationProperties. A
        // null object passes the cast, and ApplyTo then throws ArgumentNullException.
        ApplyTo((CorrelationProperties)target, recordFactory, filter);
    }

    public virtual void ApplyTo(CorrelationProperties target, IRecordFactory? recordFactory, Func<object, string, bool>? filter = null)
    {
        if (target is null)
        {
            throw new ArgumentNullException(nameof(target));
        }

        // With a null filter all four properties are copied. Otherwise the filter is asked once
        // per property, with this source and the property name. For example, a filter that returns
        // true only for "StartLag" copies just that value.
        if (filter is null || filter(this, nameof(CalculationRangeStart)))
        {
            target.CalculationRangeStart = CalculationRangeStart;
        }

        if (filter is null || filter(this, nameof(CalculationRangeEnd)))
        {
            target.CalculationRangeEnd = CalculationRangeEnd;
        }

        if (filter is null || filter(this, nameof(StartLag)))
        {
            target.StartLag = StartLag;
        }

        if (filter is null || filter(this, nameof(EndLag)))
        {
            target.EndLag = EndLag;
        }
    }

    /// <summary>
    /// Has no statements, so the registered hook changes no property of this type.
    /// </summary>
    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
    }

    void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
        // Forwarding to the virtual method means a derived override also runs when callers go
        // through the interface.
        this.LoadRecordFromStoreGenerated(__store, __converter, __factory);
    }

    protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
        // A stored object that is already a PointInTime is assigned as is. Any other non-null
        // object, such as a string, is passed to the converter's ChangeType<PointInTime>.
        if (__store.GetPropertyObject("CalculationRangeStart") is { } __CalculationRangeStart_store and not null)
        {
            if (__CalculationRangeStart_store is PointInTime v)
            {
                CalculationRangeStart = v;
            }
            else
            {
                CalculationRangeStart = __converter.ChangeType<PointInTime>(__CalculationRangeStart_store);
            }
        }
        else if (this is IPropertyDefault __propD_CalculationRangeStart && __propD_CalculationRangeStart.HasDefaultValue(nameof(CalculationRangeStart)))
        {
            if (__propD_CalculationRangeStart.GetDefaultValue(nameof(CalculationRangeStart)) is { } __defCalculationRangeStart_store3 and not null)
            {
                if (__defCalculationRangeStart_store3 is PointInTime v)
                {
                    CalculationRangeStart = v;
                }
                else
                {
                    CalculationRangeStart = __converter.ChangeType<PointInTime>(__defCalculationRangeStart_store3);
                }
            }
            else
            {
                // A declared default that is null sets the start bound to null. The lag properties
                // below behave differently: in that case they keep their current value.
                CalculationRangeStart = null;
            }
        }
        else
        {
            // With no stored value and no declared default, the attribute's empty-string default
            // is run through the converter rather than reusing PointInTime.Empty from the field
            // initializer.
            CalculationRangeStart = __converter.ChangeType<PointInTime>("");
        }

        if (__store.GetPropertyObject("CalculationRangeEnd") is { } __CalculationRangeEnd_store and not null)
        {
            if (__CalculationRangeEnd_store is PointInTime v)
            {
                CalculationRangeEnd = v;
            }
            else
            {
                CalculationRangeEnd = __converter.ChangeType<PointInTime>(__CalculationRangeEnd_store);
            }
        }
        else if (this is IPropertyDefault __propD_CalculationRangeEnd && __propD_CalculationRangeEnd.HasDefaultValue(nameof(CalculationRangeEnd)))
        {
            if (__propD_CalculationRangeEnd.GetDefaultValue(nameof(CalculationRangeEnd)) is { } __defCalculationRangeEnd_store3 and not null)
            {
                if (__defCalculationRangeEnd_store3 is PointInTime v)
                {
                    CalculationRangeEnd = v;
                }
                else
                {
                    CalculationRangeEnd = __converter.ChangeType<PointInTime>(__defCalculationRangeEnd_store3);
                }
            }
            else
            {
                // Like the start bound, a null declared default sets the end bound to null.
                CalculationRangeEnd = null;
            }
        }
        else
        {
            CalculationRangeEnd = __converter.ChangeType<PointInTime>("");
        }

        if (__store.GetPropertyObject("StartLag") is { } __StartLag_store and not null)
        {
            if (__StartLag_store is int v)
            {
                StartLag = v;
            }
            else
            {
                StartLag = __converter.ChangeType<int>(__StartLag_store);
            }
        }
        else if (this is IPropertyDefault __propD_StartLag && __propD_StartLag.HasDefaultValue(nameof(StartLag)))
        {
            // If the declared default for StartLag is null, no branch assigns, so the lag keeps
            // the value it had before loading.
            if (__propD_StartLag.GetDefaultValue(nameof(StartLag)) is { } __defStartLag_store3 and not null)
            {
                if (__defStartLag_store3 is int v)
                {
                    StartLag = v;
                }
                else
                {
                    StartLag = __converter.ChangeType<int>(__defStartLag_store3);
                }
            }
        }
        else
        {
            // The fallback of -4 matches both the field initializer and the attribute default.
            StartLag = -4;
        }

        if (__store.GetPropertyObject("EndLag") is { } __EndLag_store and not null)
        {
            if (__EndLag_store is int v)
            {
                EndLag = v;
            }
            else
            {
                EndLag = __converter.ChangeType<int>(__EndLag_store);
            }
        }
        else if (this is IPropertyDefault __propD_EndLag && __propD_EndLag.HasDefaultValue(nameof(EndLag)))
        {
            if (__propD_EndLag.GetDefaultValue(nameof(EndLag)) is { } __defEndLag_store3 and not null)
            {
                if (__defEndLag_store3 is int v)
                {
                    EndLag = v;
                }
                else
                {
                    EndLag = __converter.ChangeType<int>(__defEndLag_store3);
                }
            }
        }
        else
        {
            // EndLag falls back to 4. After all four properties are set, an instance that
            // implements IManuscriptPropertiesState is told that loading has finished.
            EndLag = 4;
        }

        (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }
}
#pragma warning restore CS1591
