/*
 * Prism pub/sub event whose subscribers receive one untyped object argument.
 */
using Prism.Events;

namespace ZallaRen.WpfClient
{
	public class DictionaryUpdatedEvent : PubSubEvent<object>
	{
	}
}
