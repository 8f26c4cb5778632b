namespace Belnetor.MainApp.Modules.BrowseActivity.Actions
{
    using ZallaRen.Communication.EntityLocations;

    /// <summary>
    /// What a locate command shows: the tree path to the entity, the title of that location and
    /// the entity's primary name.
    /// </summary>
    public sealed record LocateEntityInBrowseTreeActionCommandInitData(TreePathDefinition Root, string Title, string PrimaryName);
}
