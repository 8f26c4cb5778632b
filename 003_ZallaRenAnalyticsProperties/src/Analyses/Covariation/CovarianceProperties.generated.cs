/*
 * Generated half of CovariationProperties that copies and loads its single setting,
 * SelectedMissingInputMode. The explicit IGeneratedApplyProperties and IGeneratedLoadRecord
 * members forward to virtual methods, so derived types can add properties of their own. Loading
 * takes the mode from the store, then from a declared IPropertyDefault value, then falls back to
 * MissingInputMode.Error.
 */
#pragma warning disable CS1591
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
namespace ZallaRen.AnalyticsProperties.Analyses.Covariation;

public partial class CovariationProperties : IGeneratedApplyProperties<CovariationProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
{
    static CovariationProperties()
    {
        // Runs once, before the type is first used, so the hook is registered before any instance
        // is loaded.
        ManuscriptUtilities.RegisterApplyVariables<CovariationProperties>(ApplyVariablesGenerated);
    }

    void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory? recordFactory, Func<object, string, bool>? filter)
    {
        // A target of another type makes the cast throw InvalidCastException before ApplyTo runs.
        // A null target reaches ApplyTo and throws ArgumentNullException.
        ApplyTo((CovariationProperties)target, recordFactory, filter);
    }

    public virtual void ApplyTo(CovariationProperties target, IRecordFactory? recordFactory, Func<object, string, bool>? filter = null)
    {
        if (target is null)
        {
            throw new ArgumentNullException(nameof(target));
        }

        // A null filter copies the mode. Otherwise the filter decides, given this source and the
        // property name.
        if (filter is null || filter(this, nameof(SelectedMissingInputMode)))
        {
            target.SelectedMissingInputMode = SelectedMissingInputMode;
        }
    }

    /// <summary>
    /// Has no statements, so the registered hook changes nothing for this type.
    /// </summary>
    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
    }

    void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
        this.LoadRecordFromStoreGenerated(__store, __converter, __factory);
    }

    protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
        // A stored MissingInputMode is assigned directly, and any other non-null object is
        // converted through the IConverter.
        if (__store.GetPropertyObject("SelectedMissingInputMode") is { } __SelectedMissingInputMode_store and not null)
        {
            if (__SelectedMissingInputMode_store is MissingInputMode v)
            {
                SelectedMissingInputMode = v;
            }
            else
            {
                SelectedMissingInputMode = __converter.ChangeType<MissingInputMode>(__SelectedMissingInputMode_store);
            }
        }
        else if (this is IPropertyDefault __propD_SelectedMissingInputMode && __propD_SelectedMissingInputMode.HasDefaultValue(nameof(SelectedMissingInputMode)))
        {
            // A null declared default assigns nothing, so the mode keeps its current value.
            if (__propD_SelectedMissingInputMode.GetDefaultValue(nameof(SelectedMissingInputMode)) is { } __defSelectedMissingInputMode_store3 and not null)
            {
                if (__defSelectedMissingInputMode_store3 is MissingInputMode v)
                {
                    SelectedMissingInputMode = v;
                }
                else
                {
                    SelectedMissingInputMode = __converter.ChangeType<MissingInputMode>(__defSelectedMissingInputMode_store3);
                }
            }
        }
        else
        {
            // The fallback matches the attribute default. Afterwards, an instance that implements
            // IManuscriptPropertiesState is told that loading has finished.
            SelectedMissingInputMode = MissingInputMode.Error;
        }

        (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }
}
#pragma warning restore CS1591
