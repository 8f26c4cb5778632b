/*
 * Holds the shared state of a list channel in five observable properties: three marked as
 * presentation properties and two manuscript properties whose default is false. ApplyTo copies all
 * five onto another instance, and a filter can pick which ones. Loading from a manuscript store
 * sets only IsCustom and IsExpanded. For each, the stored value comes first, then a default from
 * IPropertyDefault, then false. A static constructor registers a variable-apply callback, and that
 * callback leaves the store unchanged.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.AnalyticsProperties.Analyses;

public abstract partial class ListChannelBase : PropertyChangedBase, IGeneratedApplyProperties<ListChannelBase>, IGeneratedLoadRecord
{
    /// <summary>
    /// ListId, IsList and SortString are copied by ApplyTo, but LoadRecordFromStoreGenerated never
    /// reads them from the store.
    /// </summary>
    [ObservableProperty]
    [PresentationProperty]
    string listId;

    [ObservableProperty]
    [PresentationProperty]
    bool isList;

    [ObservableProperty]
    [PresentationProperty]
    string sortString;

    /// <summary>
    /// The declared default of false matches the final fallback in LoadRecordFromStoreGenerated,
    /// which applies when neither the store nor an IPropertyDefault supplies a value.
    /// </summary>
    [ObservableProperty]
    [ManuscriptProperty("Is custom", Default = false)]
    bool isCustom;

    [ObservableProperty]
    [ManuscriptProperty("Is expanded", Default = false)]
    bool isExpanded;

    public bool LoadPropertiesFromList { get; protected set; } = true;

    /// <summary>
    /// The runtime runs this once per type, before first use. It registers ApplyVariablesGenerated
    /// with ManuscriptUtilities under ListChannelBase.
    /// </summary>
    static ListChannelBase()
    {
        ManuscriptUtilities.RegisterApplyVariables<ListChannelBase>(ApplyVariablesGenerated);
    }

    /// <summary>
    /// The cast means a target that is not a ListChannelBase throws InvalidCastException before
    /// ApplyTo runs.
    /// </summary>
    void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory,
        Func<object, string, bool> filter)
    {
        ApplyTo((ListChannelBase)target, recordFactory, filter);
    }

    /// <summary>
    /// The filter receives this source and the property name. When it returns false for a name,
    /// that target property keeps its value. With a null filter, all five are copied. For example,
    /// a filter that accepts only "IsExpanded" changes just target.IsExpanded.
    /// </summary>
    public virtual void ApplyTo(ListChannelBase target, IRecordFactory recordFactory,
        Func<object, string, bool> filter = null)
    {
        if (target is null)
        {
            throw new ArgumentNullException(nameof(target));
        }

        if (filter == null || filter(this, "ListId"))
        {
            target.ListId = ListId;
        }

        if (filter == null || filter(this, "IsList"))
        {
            target.IsList = IsList;
        }

        if (filter == null || filter(this, "SortString"))
        {
            target.SortString = SortString;
        }

        if (filter == null || filter(this, "IsCustom"))
        {
            target.IsCustom = IsCustom;
        }

        if (filter == null || filter(this, "IsExpanded"))
        {
            target.IsExpanded = IsExpanded;
        }
    }

    /// <summary>
    /// Assigning the parameters to discards only marks them as used. The callback reads nothing and
    /// changes nothing.
    /// </summary>
    static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables,
        IConverter __converter)
    {
        _ = __store;
        _ = __variables;
        _ = __converter;
    }

    void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
        LoadRecordFromStoreGenerated(__store, __converter, __factory);
    }

    protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
        // A null result is treated as absent from the store, and the default path below is taken.
        object isCustom = __store.GetPropertyObject("IsCustom");
        if (isCustom != null)
        {
            if (isCustom is bool isCustomValue)
            {
                this.IsCustom = isCustomValue;
            }
            else
            {
                // A stored value that is not already a bool, such as a string, goes through the
                // converter. Any exception the converter raises propagates.
                this.IsCustom = __converter.ChangeType<bool>(isCustom);
            }
        }
        else
        {
            // If this implements IPropertyDefault and reports a default that is null, IsCustom
            // keeps its current value and is not reset to false.
            IPropertyDefault preparedObject = this as IPropertyDefault;
            if (preparedObject != null && preparedObject.HasDefaultValue("IsCustom"))
            {
                object defaultPropertyValue = preparedObject.GetDefaultValue("IsCustom");
                if (defaultPropertyValue is bool isCustomValueDefault)
                {
                    this.IsCustom = isCustomValueDefault;
                }
                else if (defaultPropertyValue != null)
                {
                    this.IsCustom = __converter.ChangeType<bool>(defaultPropertyValue);
                }
            }
            else
            {
                this.IsCustom = false;
            }
        }

        // Same fallback order as IsCustom. After both values are set, DoneSettingPropertiesFromSet
        // is called, but only when this implements IManuscriptPropertiesState.
        object isExpanded = __store.GetPropertyObject("IsExpanded");
        if (isExpanded != null)
        {
            if (isExpanded is bool isExpandedValue)
            {
                this.IsExpanded = isExpandedValue;
            }
            else
            {
                this.IsExpanded = __converter.ChangeType<bool>(isExpanded);
            }
        }
        else
        {
            IPropertyDefault preparedObject = this as IPropertyDefault;
            if (preparedObject != null && preparedObject.HasDefaultValue("IsExpanded"))
            {
                object defaultPropertyValue = preparedObject.GetDefaultValue("IsExpanded");
                if (defaultPropertyValue is bool isExpandedValueDefault)
                {
                    this.IsExpanded = isExpandedValueDefault;
                }
                else if (defaultPropertyValue != null)
                {
                    this.IsExpanded = __converter.ChangeType<bool>(defaultPropertyValue);
                }
            }
            else
            {
                this.IsExpanded = false;
            }
        }

        (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }
}
