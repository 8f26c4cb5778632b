/*
 * Prism publish/subscribe event that hands an AddExpressionsPayload to its subscribers.
 */
using Prism.Events;

namespace Belnetor.MainApp.Documents;

public sealed class AddExpressionsEvent : PubSubEvent<AddExpressionsPayload>
{
}
