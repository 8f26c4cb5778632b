using System.Collections.Generic;
using ZallaRen.Common.Entities;

namespace ZallaRen.Communication.Entity
{
    /// <summary>
    /// The title attributes shared by a set of entities, the remaining attributes of each entity
    /// in the same order, and per entity the group it may be put in (null for none).
    /// </summary>
    public class TitleAttributeConstructorResult
    {
        public TitleAttributeConstructorResult(List<TitleValue> commonAttributes, List<List<TitleValue>> uniqueAttributeSets, List<List<TitleValue>?> possibleGroups)
        {
            CommonAttributes = commonAttributes;
            UniqueAttributeSets = uniqueAttributeSets;
            PossibleGroups = possibleGroups;
        }

        public List<TitleValue> CommonAttributes { get; }

        public List<List<TitleValue>> UniqueAttributeSets { get; }

        public List<List<TitleValue>?> PossibleGroups { get; }
    }
}
