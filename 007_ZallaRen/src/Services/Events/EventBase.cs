/*
 * Implements publish/subscribe events. EventAgency hands out one shared instance per event type,
 * initialised with the foreground dispatcher, and each event keeps a locked list of subscriptions.
 * Publish prunes dead subscriptions, copies the list under the lock and invokes the subscribers
 * outside it, so a handler can subscribe or unsubscribe without blocking on the lock or changing
 * the current round. Disposing the object returned by Subscribe removes that subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZallaRen.Services.Events
{
	/// <summary>
	/// An event with a payload of type TPayload. Publish calls every subscriber on the thread it
	/// asked for and completes when all of them have; a subscriber held by a weak reference goes
	/// when it is collected, unless keepSubscriberReferenceAlive is set.
	/// </summary>
	public abstract class EventBase<TPayload>
	{
		private readonly object m_lock = new object();
		private readonly List<Subscription> m_subscriptions = new List<Subscription>();
		/// <summary>
		/// Replaced by the agency's dispatcher through Initialize right after the event is created.
		/// </summary>
		private IForeground m_foreground = NoForeground.Instance;

		internal void Initialize(IForeground foreground) => m_foreground = foreground;

		public IDisposable Subscribe(Func<TPayload, Task> action, ThreadingMethod threadingMethod = ThreadingMethod.Any, bool keepSubscriberReferenceAlive = false)
		{
			var subscription = new Subscription(this, action, threadingMethod, keepSubscriberReferenceAlive);
			lock (m_lock)
				m_subscriptions.Add(subscription);
			return subscription;
		}

		public Task Publish(TPayload payload)
		{
			Subscription[] subscriptions;
			lock (m_lock)
			{
				m_subscriptions.RemoveAll(s => !s.IsAlive);
				subscriptions = m_subscriptions.ToArray();
			}

			// The returned task completes when every subscriber's task has completed, and a
			// faulted subscriber task faults it.
			return Task.WhenAll(subscriptions.Select(s => s.Invoke(payload, m_foreground)));
		}

		private void Unsubscribe(Subscription subscription)
		{
			lock (m_lock)
				m_subscriptions.Remove(subscription);
		}

		private sealed class Subscription : IDisposable
		{
			private readonly EventBase<TPayload> m_owner;
			private readonly Func<TPayload, Task>? m_action;
			private readonly WeakReference? m_target;
			private readonly System.Reflection.MethodInfo m_method;
			private readonly ThreadingMethod m_threadingMethod;

			public Subscription(EventBase<TPayload> owner, Func<TPayload, Task> action, ThreadingMethod threadingMethod, bool keepAlive)
			{
				m_owner = owner;
				m_threadingMethod = threadingMethod;
				m_method = action.Method;
				// Static methods, which have a null Target, and keep-alive delegates are held
				// strongly. Otherwise only the target is held weakly and the method is later
				// invoked by reflection, so the subscription does not keep the subscriber object
				// alive.
				if (keepAlive || action.Target == null)
					m_action = action;
				else
					m_target = new WeakReference(action.Target);
			}

			public bool IsAlive => m_action != null || m_target!.IsAlive;

			public Task Invoke(TPayload payload, IForeground foreground)
			{
				Func<Task> call = () =>
				{
					if (m_action != null)
						return m_action(payload);
					var target = m_target!.Target;
					// A target collected after pruning but before this call is skipped with a
					// completed task.
					return target == null ? Task.CompletedTask : (Task)m_method.Invoke(target, new object?[] { payload })!;
				};

				switch (m_threadingMethod)
				{
					// Foreground subscribers run directly when the caller is already on the
					// foreground thread. Otherwise the call is queued with BeginInvoke, and Unwrap
					// makes the returned task follow the subscriber's own task, not just the
					// queuing.
					case ThreadingMethod.Foreground when !foreground.CheckAccess():
						var result = new TaskCompletionSource<Task>();
						foreground.BeginInvoke(new Action(() => result.SetResult(call())), ForegroundPriority.Normal);
						return result.Task.Unwrap();
					case ThreadingMethod.ThreadPool:
						return Task.Run(call);
					default:
						return call();
				}
			}

			public void Dispose() => m_owner.Unsubscribe(this);
		}
	}

	/// <summary>
	/// One event object per event type, made on first request.
	/// </summary>
	public sealed class EventAgency : IEventAgency
	{
		private readonly Dictionary<Type, object> m_events = new Dictionary<Type, object>();
		private readonly IForeground m_foreground;

		public EventAgency(IForeground foreground)
		{
			m_foreground = foreground;
		}

		public TEventType GetEvent<TEventType, TPayload>() where TEventType : EventBase<TPayload>
		{
			lock (m_events)
			{
				if (!m_events.TryGetValue(typeof(TEventType), out var result))
				{
					// Passing true lets event types have non-public parameterless constructors.
					// The lock makes concurrent first requests share one instance.
					var created = (TEventType)Activator.CreateInstance(typeof(TEventType), true)!;
					created.Initialize(m_foreground);
					m_events.Add(typeof(TEventType), result = created);
				}

				return (TEventType)result;
			}
		}
	}

	public static class DefaultEventAgencyRegistration
	{
		public static void Register(global::Unity.IUnityContainer container)
		{
			ZallaRen.Unity.UnityContainerExtensions.RegisterSingletonIfMissing<IEventAgency, EventAgency>(container);
		}
	}
}
