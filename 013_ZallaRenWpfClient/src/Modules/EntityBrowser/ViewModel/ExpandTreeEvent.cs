using Prism.Events;
using ZallaRen.Communication.EntityLocations;

namespace ZallaRen.WpfClient.Modules.EntityBrowser.ViewModel;

/// <summary>
/// Asks the entity browser to open a tree path (Root) and, when PrimaryName is given, to select
/// that entity in it.
/// </summary>
public sealed class ExpandTreePayload
{
    public ExpandTreePayload(TreePathDefinition? root, string? primaryName = null)
    {
        Root = root;
        PrimaryName = primaryName;
    }

    public TreePathDefinition? Root { get; }

    public string? PrimaryName { get; }
}

public class ExpandTreeEvent : PubSubEvent<ExpandTreePayload>
{
}
