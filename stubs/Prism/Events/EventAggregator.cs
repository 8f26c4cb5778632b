// Stand-in for the Prism library (Prism.Events): only the members that the parts call.
using System.Reflection;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>Hands out one event object per event type; UI-thread subscribers run on the context the aggregator was made on.</summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> m_events = new();
        private readonly SynchronizationContext? m_synchronizationContext = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (m_events)
            {
                if (!m_events.TryGetValue(typeof(TEventType), out var existing))
                {
                    existing = new TEventType { SynchronizationContext = m_synchronizationContext };
                    m_events[typeof(TEventType)] = existing;
                }

                return (TEventType)existing;
            }
        }
    }

    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread,
    }

    /// <summary>The subscriptions of one event; publishing calls each live subscriber on the thread it asked for.</summary>
    public abstract class EventBase
    {
        private readonly List<Subscription> m_subscriptions = new();

        public SynchronizationContext? SynchronizationContext { get; set; }

        protected void InternalSubscribe(Delegate action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            if (threadOption == ThreadOption.UIThread && SynchronizationContext == null)
                throw new InvalidOperationException("To use the UIThread option, the event aggregator must be created on the UI thread.");
            lock (m_subscriptions)
                m_subscriptions.Add(new Subscription(action, threadOption, keepSubscriberReferenceAlive));
        }

        protected void InternalPublish(params object?[] arguments)
        {
            List<Subscription> live;
            lock (m_subscriptions)
            {
                m_subscriptions.RemoveAll(s => !s.IsAlive);
                live = m_subscriptions.ToList();
            }

            foreach (var subscription in live)
            {
                var action = subscription.GetAction();
                if (action == null)
                    continue;
                // A handler of a payload-less event that takes one argument receives null.
                var args = action.Method.GetParameters().Length == arguments.Length ? arguments : new object?[] { null };
                switch (subscription.ThreadOption)
                {
                    // When the publisher already runs on the captured context, this stub calls a
                    // UIThread subscriber at once, inside Publish, while Prism always posts it to
                    // the context, so it runs later.
                    case ThreadOption.UIThread when SynchronizationContext != System.Threading.SynchronizationContext.Current:
                        SynchronizationContext!.Post(_ => action.DynamicInvoke(args), null);
                        break;
                    case ThreadOption.BackgroundThread:
                        Task.Run(() => action.DynamicInvoke(args));
                        break;
                    default:
                        try
                        {
                            action.DynamicInvoke(args);
                        }
                        catch (TargetInvocationException ex) when (ex.InnerException != null)
                        {
                            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                        }
                        break;
                }
            }
        }

        /// <summary>A subscriber held strongly, or weakly through its target so that it can be collected.</summary>
        private sealed class Subscription
        {
            private readonly Delegate? m_strong;
            private readonly WeakReference? m_target;
            private readonly MethodInfo m_method;
            private readonly Type m_delegateType;

            public Subscription(Delegate action, ThreadOption threadOption, bool keepAlive)
            {
                ThreadOption = threadOption;
                m_method = action.Method;
                m_delegateType = action.GetType();
                if (keepAlive || action.Target == null)
                    m_strong = action;
                else
                    m_target = new WeakReference(action.Target);
            }

            public ThreadOption ThreadOption { get; }

            public bool IsAlive => m_strong != null || m_target!.IsAlive;

            public Delegate? GetAction()
            {
                if (m_strong != null)
                    return m_strong;
                var target = m_target!.Target;
                return target == null ? null : Delegate.CreateDelegate(m_delegateType, target, m_method);
            }
        }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        /// <summary>
        /// All Subscribe overloads here return nothing, unlike Prism's, which return a
        /// SubscriptionToken; this stub has no way to unsubscribe.
        /// </summary>
        public void Subscribe(Action<TPayload> action) => InternalSubscribe(action, ThreadOption.PublisherThread, false);

        public void Subscribe(Action<TPayload> action, ThreadOption threadOption) => InternalSubscribe(action, threadOption, false);

        public void Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive) => InternalSubscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive);

        public void Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive) => InternalSubscribe(action, threadOption, keepSubscriberReferenceAlive);

        public void Publish(TPayload payload) => InternalPublish(payload);
    }

    /// <summary>
    /// An event with no payload. Subscribers are called with no argument; the parts also subscribe
    /// handlers that take one argument, which then receives null.
    /// </summary>
    public class PubSubEvent : EventBase
    {
        public void Subscribe(Action action) => InternalSubscribe(action, ThreadOption.PublisherThread, false);

        public void Subscribe(Action action, ThreadOption threadOption) => InternalSubscribe(action, threadOption, false);

        public void Subscribe(Action action, ThreadOption threadOption, bool keepSubscriberReferenceAlive) => InternalSubscribe(action, threadOption, keepSubscriberReferenceAlive);

        public void Subscribe(Action<object?> action) => InternalSubscribe(action, ThreadOption.PublisherThread, false);

        public void Subscribe(Action<object?> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive) => InternalSubscribe(action, threadOption, keepSubscriberReferenceAlive);

        public void Publish() => InternalPublish();
    }
}
