/*
 * Tests two shell services. EntityHelper splits a mixed selection into entity identifiers and the
 * full item list; these travel in an EntitySelectedPayload through a Prism EventAggregator, and
 * the payload's equality is then compared with payloads built from other selections.
 * NotificationService is checked to remove every notification of one type while keeping the
 * others.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Events;
using Xunit;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.Infrastructure;

namespace Belnetor.Tests.WpfClient;

/// <summary>
/// The entity selection as the shell publishes it, and the notifications of the main window.
/// </summary>
public class SelectionAndNotificationTests
{
    /// <summary>
    /// A minimal identifier; because it is a record, two instances with equal names and types
    /// compare equal.
    /// </summary>
    private sealed record Entity(string PrimaryName, string EntityType) : IEntityIdentifier;

    [Fact]
    public void A_selection_publishes_its_entities_with_its_items_and_a_repeat_equals_the_last()
    {
        var gdp = new Entity("usgdp", "TimeSeries");
        // The string is not an entity identifier, so it should count among the items but not the
        // entities: two primary names, three items.
        var selection = new List<object> { gdp, "a folder", new Entity("uscpi", "TimeSeries") };

        var (entities, items) = EntityHelper.GetEntitiesAndItems(selection);
        var payload = new EntitySelectedPayload(entities) { Items = items };

        EntitySelectedPayload? received = null;
        var aggregator = new EventAggregator();
        aggregator.GetEvent<EntitySelectedEvent>().Subscribe(p => received = p);
        aggregator.GetEvent<EntitySelectedEvent>().Publish(payload);

        Assert.Equal(new[] { "usgdp", "uscpi" }, received!.PrimaryNames);
        Assert.Equal(3, received.Items!.Count);
        // The compared payload has no Items set, so equality is expected to follow the entities
        // alone; a payload holding only gdp differs, and a null selection yields an empty payload.
        Assert.Equal(payload, new EntitySelectedPayload(EntityHelper.GetEntityDescriptions(selection)));
        Assert.NotEqual(payload, new EntitySelectedPayload(EntityHelper.GetEntityDescriptions(gdp)));
        Assert.True(new EntitySelectedPayload(EntityHelper.GetEntityDescriptions(null)).IsEmpty);
    }

    [Fact]
    public void Removing_a_type_of_notification_keeps_the_others()
    {
        var service = new NotificationService();
        service.Add(new Notification(NotificationType.Error, "A data center cannot be reached", closed => true));
        service.Add(new Notification(NotificationType.Update, "A new version", closed => true));
        service.Add(new Notification(NotificationType.Error, "Another", closed => true));

        // Both Error notifications go, the one added before the Update and the one added after it.
        service.RemoveType(NotificationType.Error);

        Assert.Equal(new[] { "A new version" }, service.Notifications.Select(n => n.Message));
    }
}
