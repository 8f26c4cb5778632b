/*
 * Holds one child list entry that pairs a variable name with a list identifier; both are
 * manuscript properties that raise change notifications.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.AnalyticsProperties.Analyses;

/// <summary>
/// Child list item for a list key variable
/// </summary>
public partial class ChildListItemVariable : ChannelIdPropertiesBase, ICloneable
{
    [ManuscriptProperty("Variable name")]
    [ObservableProperty] public partial string? VariableName { get; set; }

    [ManuscriptProperty("List identifier")]
    [ObservableProperty] public partial string? ListIdentifier { get; set; }

    /// <summary>
    /// Clone also copies ChannelId from the base class, so the copy keeps the same channel as the
    /// original.
    /// </summary>
    public object Clone() => new ChildListItemVariable() {ChannelId = ChannelId, VariableName = VariableName, ListIdentifier = ListIdentifier};
}
