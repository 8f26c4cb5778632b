using System.Collections.Generic;
using System.Linq;
using ZallaRen.Browse;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// A row of a list grouped under a description (a recent expression, for one): the entities it
    /// stands for, the first of which names it.
    /// </summary>
    public sealed class GroupedEntityViewModel : ViewModelBase, IEntityIdentifier, IEntityWithOriginalName
    {
        public GroupedEntityViewModel(EntityGroupDescription group, params EntityViewModel[] entities)
        {
            Group = group;
            Entities = entities;
        }

        public EntityGroupDescription Group { get; }

        public IReadOnlyList<EntityViewModel> Entities { get; }

        public EntityViewModel Entity => Entities.First();

        public string PrimaryName => Entity.PrimaryName;

        public string EntityType => Entity.EntityType;

        public string Description => Group.Description;

        public string OriginalName { get; init; } = null!;
    }
}
