/*
 * Key and description pair compared by value. Copy and Clone each build a new item with the same
 * two strings.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
// ReSharper disable StringCompareToIsCultureSpecific

namespace ZallaRen.AnalyticsProperties.Analyses;

public partial class ListKeyItem : ObservableObject, ICloneable
{
    [PresentationProperty]
    [ObservableProperty] public partial string? Key { get; set; }
    [PresentationProperty]
    [ObservableProperty] public partial string? Description { get; set; }

    public ListKeyItem Copy()
    {
        return new ListKeyItem()
        {
            Key = Key,
            Description = Description
        };
    }

    public override bool Equals(object? obj)
    {
        if (obj is not ListKeyItem r)
        {
            return false;
        }

        return r.Key == Key && r.Description == Description;
    }

    public override int GetHashCode()
    {
        // A null Key or Description hashes as the text "null". The two hashes are OR-combined, so
        // items that are Equal always get equal hashes.
        return (Key ?? "null").GetHashCode() | (Description?? "null").GetHashCode();
    }
    public object Clone()
    {
        return new ListKeyItem()
        {
            Key = Key,
            Description = Description
        };
    }
}
