using System.Collections.Generic;

namespace ZallaRen.Browse.Actions
{
    /// <summary>
    /// A group of actions (see <see cref="WellKnownActionGroupIds"/>) with the description that
    /// labels its templates as a data source.
    /// </summary>
    public sealed class ActionGroup
    {
        public ActionGroup(string id, string descriptionAsDataSource)
        {
            Id = id;
            DescriptionAsDataSource = descriptionAsDataSource;
        }

        public string Id { get; }

        public string DescriptionAsDataSource { get; }
    }

    /// <summary>
    /// The action groups that <see cref="IActionGroupsLoader"/> downloads, in the order given.
    /// </summary>
    public sealed class ActionGroupCollection : List<ActionGroup>
    {
    }
}
