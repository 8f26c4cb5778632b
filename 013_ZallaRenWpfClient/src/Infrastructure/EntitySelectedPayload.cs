using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Prism.Events;
using ZallaRen.Browse.Actions;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Infrastructure;

/// <summary>
/// What the default action on entities (a double click, Enter, the add command) is to do.
/// </summary>
public enum DefaultType
{
    Default,
    AddAction,
    Binder,
    TemplateExpression
}

/// <summary>
/// The entities on which the default action runs.
/// </summary>
public class ExecuteDefaultPayload
{
    public ExecuteDefaultPayload(IReadOnlyCollection<IEntityIdentifier> entities, DefaultType defaultType)
    {
        Entities = entities ?? throw new ArgumentNullException(nameof(entities));
        DefaultType = defaultType;
    }

    public IReadOnlyCollection<IEntityIdentifier> Entities { get; }

    public DefaultType DefaultType { get; }

    /// <summary>
    /// The primary names of the entities, in their order.
    /// </summary>
    public IReadOnlyList<string> PrimaryNames => Entities.Select(e => e.PrimaryName).ToList();
}

/// <summary>
/// Entities selected by the user, with the selected items they came from; the selection context
/// in which the action sources find their actions.
/// </summary>
public class EntitySelectedPayload : ExecuteDefaultPayload, ISelectionContext
{
    public EntitySelectedPayload(IReadOnlyCollection<IEntityIdentifier> entities)
        : base(entities, DefaultType.Default)
    {
    }

    public IReadOnlyList<object>? Items { get; init; }

    public bool IsEmpty => Entities.Count == 0;

    /// <summary>
    /// Two payloads are equal when they name the same entities in the same order.
    /// </summary>
    public override bool Equals(object? obj)
    {
        return obj is EntitySelectedPayload other && Entities.SequenceEqual(other.Entities);
    }

    public override int GetHashCode()
    {
        var hash = new HashCode();
        foreach (var entity in Entities)
            hash.Add(entity);
        return hash.ToHashCode();
    }
}

public class EntitySelectedEvent : PubSubEvent<EntitySelectedPayload>
{
}

public class ExecuteDefaultActionEvent : PubSubEvent<ExecuteDefaultPayload>
{
}

public static class EntityHelper
{
    /// <summary>
    /// The entities of a selection: the item itself when it is an entity, else the entities
    /// among the items of a list; an item that names no entity (a tree's folder) is none.
    /// </summary>
    public static IReadOnlyCollection<IEntityIdentifier> GetEntityDescriptions(object? selection)
    {
        return GetEntitiesAndItems(selection).Entities;
    }

    /// <summary>
    /// The entities of a selection (as <see cref="GetEntityDescriptions"/>) and all its items.
    /// </summary>
    public static (IReadOnlyList<IEntityIdentifier> Entities, IReadOnlyList<object> Items) GetEntitiesAndItems(object? selection)
    {
        var items = selection switch
        {
            null => new List<object>(),
            string => new List<object> { selection },
            IEnumerable enumerable => enumerable.Cast<object>().Where(i => i != null).ToList(),
            _ => new List<object> { selection }
        };

        return (items.OfType<IEntityIdentifier>().Where(e => !string.IsNullOrEmpty(e.PrimaryName)).ToList(), items);
    }
}
