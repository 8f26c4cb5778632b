/*
 * Variable whose value is one string tied to a list identifier. It also holds child list entries
 * and key items for display. ChildLists is created once and never replaced, so loading and copying
 * fill the existing collection instead of assigning a new one.
 */
using System;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;

using ZallaRen.Common.Collections;

namespace ZallaRen.AnalyticsProperties.Analyses;

/// <summary>
/// Variable that models a time-dependent value
/// </summary>
public partial class ListItemVariable : DocumentVariable
{
    [ManuscriptProperty("Value")]
    [ObservableProperty] public partial string? Value { get; set; }
    [ManuscriptProperty("List identifier")]
    [ObservableProperty] public partial string? ListIdentifier { get; set; }
    [ManuscriptNestedProperty]
    public NestedItems<ChildListItemVariable> ChildLists { get; } =
        new();
    [PresentationProperty]
    [ObservableProperty] public partial ObservableCollection<ListKeyItem> ListKeyItems { get; set; } =
        new();

    #region DocumentVariable overrides

    public override string TypeName => "Time series";

    public override string BaseName => "series";
    
    public override VariableType InstanceType => VariableType.ListItem;
    
    public override void AddUpdateCallback(Action action)
    {
        // The callback runs only on changes to Value, not on name or list changes.
        Observe(nameof(Value), action);
    }

    /// <summary>
    /// Only a ListItemVariable source updates Value; any other variable type is ignored.
    /// </summary>
    public override void UpdateValue(DocumentVariable variable)
    {
        if (variable is ListItemVariable adaptive)
        {
            Value = adaptive.Value;
        }
    }

    /// <summary>
    /// Returns Value for every requested type and field.
    /// </summary>
    public override object ValueFromField(Type type, string field)
    {
        return Value;
    }
    #endregion
}
