/*
 * Holds list-channel settings as observable properties and moves them between instances and from a
 * manuscript property store. ApplyTo copies all five properties to another instance, skipping any
 * the optional filter rejects, and the explicit IGeneratedApplyProperties member routes to it.
 * LoadRecordFromStoreGenerated fills only IsCustom and IsExpanded from the store. When the store
 * lacks a value, it falls back to an IPropertyDefault default or false. The static constructor
 * registers ApplyVariablesGenerated with ManuscriptUtilities for this type.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.AnalyticsProperties.Analyses;

public abstract partial class ListChannelBase : PropertyChangedBase, IGeneratedApplyProperties<ListChannelBase>, IGeneratedLoadRecord
{
    /// <summary>
    /// ListId, IsList and SortString are presentation properties, not manuscript properties.
    /// LoadRecordFromStoreGenerated never reads them, so only ApplyTo carries them over.
    /// </summary>
    [ObservableProperty, PresentationProperty]
    public partial string ListId { get; set; }

    [ObservableProperty, PresentationProperty]
    public partial bool IsList { get; set; }

    [ObservableProperty, PresentationProperty]
    public partial string SortString { get; set; }

    /// <summary>
    /// Runs once, before the type is first used, so the registration exists before any instance is
    /// created.
    /// </summary>
    static ListChannelBase()
        => ManuscriptUtilities.RegisterApplyVariables<ListChannelBase>(ApplyVariablesGenerated);

    /// <summary>
    /// A target that is not a ListChannelBase fails the cast with InvalidCastException. A null
    /// target passes the cast, and ApplyTo then throws ArgumentNullException.
    /// </summary>
    void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target,
        IRecordFactory recordFactory, Func<object, string, bool> filter)
        => ApplyTo((ListChannelBase)target, recordFactory, filter);
}

partial class ListChannelBase
{
    /// <summary>
    /// The Default of false matches the value LoadRecordFromStoreGenerated assigns when neither the
    /// store nor an IPropertyDefault supplies one.
    /// </summary>
    [ObservableProperty, ManuscriptProperty("Is custom", Default = false)]
    public partial bool IsCustom { get; set; }

    [ObservableProperty, ManuscriptProperty("Is expanded", Default = false)]
    public partial bool IsExpanded { get; set; }
}

// ApplyTo
partial class ListChannelBase
{
    public virtual void ApplyTo(ListChannelBase target,
        IRecordFactory recordFactory, Func<object, string, bool> filter = null)
    {
        if (target is null)
            throw new ArgumentNullException(nameof(target));

        // A null filter copies every property. Otherwise the filter gets this source instance and
        // the property name, and only a true result copies that property.
        if (filter is null || filter(this, nameof(ListId)))
            target.ListId = ListId;
        if (filter is null || filter(this, nameof(IsList)))
            target.IsList = IsList;
        if (filter is null || filter(this, nameof(SortString)))
            target.SortString = SortString;

        if (filter is null || filter(this, nameof(IsCustom)))
            target.IsCustom = IsCustom;
        if (filter is null || filter(this, nameof(IsExpanded)))
            target.IsExpanded = IsExpanded;
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store,
        IReadOnlyDictionary<string, DocumentVariable> __variables,
        ZallaRen.Common.IConverter __converter)
    {
    }
}

// LoadRecord
partial class ListChannelBase
{
    public bool LoadPropertiesFromList { get; protected set; } = true;

    void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store,
        ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        => LoadRecordFromStoreGenerated(__store, __converter, __factory);

    /// <summary>
    /// Virtual so derived classes can add their own properties. IsCustom is loaded first, then
    /// IsExpanded. Only after both are set is IManuscriptPropertiesState told that setting has
    /// finished.
    /// </summary>
    protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store,
        ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
    {
        {
            var o = __store.GetPropertyObject(nameof(IsCustom));

            // A stored bool is assigned as is. Any other non-null value, for example a string, is
            // handed to the converter, which may throw if it cannot produce a bool.
            if (o is not null)
            {
                if (o is bool v)
                    IsCustom = v;
                else
                    IsCustom = __converter.ChangeType<bool>(o);
            }
            else
            {
                // With nothing stored, an IPropertyDefault default wins. If that default is null,
                // IsCustom keeps its current value. If there is no default, IsCustom is reset to
                // false.
                if (this is IPropertyDefault po
                        && po.HasDefaultValue(nameof(IsCustom)))
                {
                    var dv = po.GetDefaultValue(nameof(IsCustom));
                    if (dv is bool bdv)
                        IsCustom = bdv;
                    else if (dv is not null)
                        IsCustom = __converter.ChangeType<bool>(dv);
                }
                else
                    IsCustom = false;
            }
        }

        {
            // IsExpanded follows the same rules as IsCustom: stored value, then IPropertyDefault
            // default, then false.
            var o = __store.GetPropertyObject(nameof(IsExpanded));

            if (o is not null)
            {
                if (o is bool v)
                    IsExpanded = v;
                else
                    IsExpanded = __converter.ChangeType<bool>(o);
            }
            else
            {
                if (this is IPropertyDefault po
                        && po.HasDefaultValue(nameof(IsExpanded)))
                {
                    var dv = po.GetDefaultValue(nameof(IsExpanded));
                    if (dv is bool bdv)
                        IsExpanded = bdv;
                    else if (dv is not null)
                        IsExpanded = __converter.ChangeType<bool>(dv);
                }
                else
                    IsExpanded = false;
            }
        }

        (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }
}
