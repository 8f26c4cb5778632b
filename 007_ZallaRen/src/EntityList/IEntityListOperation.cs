/*
 * An entity list derived from a list of parent entity lists.
 */
using CommunityToolkit.Mvvm.Collections;
using System.Collections.Generic;

namespace ZallaRen.EntityList
{
    public interface IEntityListOperation : IEntityList
    {
        IReadOnlyList<IEntityList> ParentEntityList { get; }
    }
}
