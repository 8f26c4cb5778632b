/*
 * Generated half of CovariationChannelProperties that adds five covariation settings on top of
 * ListChannelBase copying and loading. ApplyTo lets the base copy first. Then, only for a target
 * of the same type, it copies CovariationType, ExplanatoryChannelId, CalculationWindow, Unit and
 * Annualize through their setters. LoadRecordFromStoreGenerated lets the base load first, then
 * sets each of the five from the store, from a declared IPropertyDefault value, or from a fixed
 * fallback. The static constructor registers a variable hook that passes the base type to
 * ManuscriptUtilities.
 */
#pragma warning disable CS1591
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
namespace ZallaRen.AnalyticsProperties.Analyses.Covariation;

public partial class CovariationChannelProperties
{
    static CovariationChannelProperties()
    {
        // Registration happens once per type, before the first instance is created or a static
        // member is used.
        ManuscriptUtilities.RegisterApplyVariables<CovariationChannelProperties>(ApplyVariablesGenerated);
    }

    public override void ApplyTo(ListChannelBase target, IRecordFactory? recordFactory, Func<object, string, bool>? filter = null)
    {
        if (target is null)
        {
            throw new ArgumentNullException(nameof(target));
        }

        // Base properties are copied before the type check, so even a target of another
        // ListChannelBase type receives them.
        base.ApplyTo(target, recordFactory, filter);

        // For example, a CorrelationChannelProperties target gets only the base-level properties
        // and none of the five covariation settings.
        if (target is not CovariationChannelProperties typedTarget)
        {
            return;
        }

        // A null filter copies all five settings. Otherwise each one is copied only when the
        // filter, given this source and the property name, returns true.
        if (filter is null || filter(this, nameof(CovariationType)))
        {
            typedTarget.CovariationType = CovariationType;
        }

        if (filter is null || filter(this, nameof(ExplanatoryChannelId)))
        {
            typedTarget.ExplanatoryChannelId = ExplanatoryChannelId;
        }

        if (filter is null || filter(this, nameof(CalculationWindow)))
        {
            typedTarget.CalculationWindow = CalculationWindow;
        }

        if (filter is null || filter(this, nameof(Unit)))
        {
            typedTarget.Unit = Unit;
        }

        if (filter is null || filter(this, nameof(Annualize)))
        {
            typedTarget.Annualize = Annualize;
        }
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
        // Variables are applied with the base type ListChannelBase, not with
        // CovariationChannelProperties.
        ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), __store, __variables, __converter);
    }

    protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
        // The base loads its own properties before the five covariation settings are set.
        base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
        // Each property tries the store first. A value already of the property's type is assigned
        // directly, and any other non-null object is passed to the IConverter.
        if (__store.GetPropertyObject("CovariationType") is { } __CovariationType_store and not null)
        {
            if (__CovariationType_store is CovariationType v)
            {
                CovariationType = v;
            }
            else
            {
                CovariationType = __converter.ChangeType<CovariationType>(__CovariationType_store);
            }
        }
        else if (this is IPropertyDefault __propD_CovariationType && __propD_CovariationType.HasDefaultValue(nameof(CovariationType)))
        {
            // If the declared default is null, no branch assigns, so CovariationType keeps its
            // current value. The same holds for CalculationWindow, Unit and Annualize.
            if (__propD_CovariationType.GetDefaultValue(nameof(CovariationType)) is { } __defCovariationType_store2 and not null)
            {
                if (__defCovariationType_store2 is CovariationType v)
                {
                    CovariationType = v;
                }
                else
                {
                    CovariationType = __converter.ChangeType<CovariationType>(__defCovariationType_store2);
                }
            }
        }
        else
        {
            // The fallbacks for the value-typed settings match their attribute defaults:
            // CovariationType.None, a window of 100, Unit Observation and Annualize false.
            CovariationType = CovariationType.None;
        }

        if (__store.GetPropertyObject("ExplanatoryChannelId") is { } __ExplanatoryChannelId_store and not null)
        {
            if (__ExplanatoryChannelId_store is string v)
            {
                ExplanatoryChannelId = v;
            }
            else
            {
                ExplanatoryChannelId = __converter.ChangeType<string>(__ExplanatoryChannelId_store);
            }
        }
        else if (this is IPropertyDefault __propD_ExplanatoryChannelId && __propD_ExplanatoryChannelId.HasDefaultValue(nameof(ExplanatoryChannelId)))
        {
            if (__propD_ExplanatoryChannelId.GetDefaultValue(nameof(ExplanatoryChannelId)) is { } __defExplanatoryChannelId_store3 and not null)
            {
                if (__defExplanatoryChannelId_store3 is string v)
                {
                    ExplanatoryChannelId = v;
                }
                else
                {
                    ExplanatoryChannelId = __converter.ChangeType<string>(__defExplanatoryChannelId_store3);
                }
            }
            else
            {
                // Unlike the value-typed settings, a null declared default sets
                // ExplanatoryChannelId to null.
                ExplanatoryChannelId = null;
            }
        }
        else
        {
            // The attribute for ExplanatoryChannelId declares no default, so with nothing stored
            // and no IPropertyDefault value it becomes null.
            ExplanatoryChannelId = null;
        }

        if (__store.GetPropertyObject("CalculationWindow") is { } __CalculationWindow_store and not null)
        {
            if (__CalculationWindow_store is int v)
            {
                CalculationWindow = v;
            }
            else
            {
                // Example: a store holding CalculationWindow as the string "250" is not an int, so
                // it goes through ChangeType<int> instead of the direct assignment.
                CalculationWindow = __converter.ChangeType<int>(__CalculationWindow_store);
            }
        }
        else if (this is IPropertyDefault __propD_CalculationWindow && __propD_CalculationWindow.HasDefaultValue(nameof(CalculationWindow)))
        {
            if (__propD_CalculationWindow.GetDefaultValue(nameof(CalculationWindow)) is { } __defCalculationWindow_store3 and not null)
            {
                if (__defCalculationWindow_store3 is int v)
                {
                    CalculationWindow = v;
                }
                else
                {
                    CalculationWindow = __converter.ChangeType<int>(__defCalculationWindow_store3);
                }
            }
        }
        else
        {
            // An empty store and no declared default give 100, the same value as the field
            // initializer.
            CalculationWindow = 100;
        }

        if (__store.GetPropertyObject("Unit") is { } __Unit_store and not null)
        {
            if (__Unit_store is StandardLengthUnit v)
            {
                Unit = v;
            }
            else
            {
                Unit = __converter.ChangeType<StandardLengthUnit>(__Unit_store);
            }
        }
        else if (this is IPropertyDefault __propD_Unit && __propD_Unit.HasDefaultValue(nameof(Unit)))
        {
            if (__propD_Unit.GetDefaultValue(nameof(Unit)) is { } __defUnit_store2 and not null)
            {
                if (__defUnit_store2 is StandardLengthUnit v)
                {
                    Unit = v;
                }
                else
                {
                    Unit = __converter.ChangeType<StandardLengthUnit>(__defUnit_store2);
                }
            }
        }
        else
        {
            // Observation is the fallback here, while the field m_unit has no initializer and
            // starts at the enum's zero value.
            Unit = StandardLengthUnit.Observation;
        }

        if (__store.GetPropertyObject("Annualize") is { } __Annualize_store and not null)
        {
            if (__Annualize_store is bool v)
            {
                Annualize = v;
            }
            else
            {
                Annualize = __converter.ChangeType<bool>(__Annualize_store);
            }
        }
        else if (this is IPropertyDefault __propD_Annualize && __propD_Annualize.HasDefaultValue(nameof(Annualize)))
        {
            if (__propD_Annualize.GetDefaultValue(nameof(Annualize)) is { } __defAnnualize_store2 and not null)
            {
                if (__defAnnualize_store2 is bool v)
                {
                    Annualize = v;
                }
                else
                {
                    Annualize = __converter.ChangeType<bool>(__defAnnualize_store2);
                }
            }
        }
        else
        {
            // Annualize is the last of the five. After it is set, an instance that implements
            // IManuscriptPropertiesState is told that loading has finished.
            Annualize = false;
        }

        (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }
}
#pragma warning restore CS1591
