using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Unity;
using Unity.Resolution;

namespace ZallaRen.Unity
{
	/// <summary>
	/// IResolver over a Unity container: every call goes to the container, so registrations made
	/// later are seen.
	/// </summary>
	public class UnityContainerAdapter : IResolver
	{
		public UnityContainerAdapter(IUnityContainer container)
		{
			Container = container ?? throw new ArgumentNullException(nameof(container));
		}

		protected IUnityContainer Container { get; }

		public object Resolve(Type type) => Container.Resolve(type);

		public object Resolve(Type type, string name) => Container.Resolve(type, name);

		public T Resolve<T>() => Container.Resolve<T>();

		public T Resolve<T>(string name) => Container.Resolve<T>(name);

		public T Resolve<T>(params ResolverOverride[] resolverOverrides) => Container.Resolve<T>(resolverOverrides);

		/// <summary>
		/// Each value overrides the constructor parameters of its type, of the classes it derives
		/// from, of the interfaces it implements and of type object, as the callers hand in a
		/// document or a variable for a parameter declared as its interface or base class; where
		/// two values fit one parameter, the first wins (Unity takes the last override that fits,
		/// so they go in reverse). A ResolverOverride is passed on as it is.
		/// </summary>
		public T Resolve<T>(params object[] resolverOverrides)
		{
			return Container.Resolve<T>(Enumerable.Reverse(resolverOverrides).SelectMany(Overrides).ToArray());
		}

		private static IEnumerable<ResolverOverride> Overrides(object value)
		{
			if (value is ResolverOverride resolverOverride)
			{
				yield return resolverOverride;
				yield break;
			}

			for (Type? type = value.GetType(); type != null && type != typeof(object); type = type.BaseType)
				yield return new DependencyOverride(type, value);
			foreach (Type type in value.GetType().GetInterfaces())
				yield return new DependencyOverride(type, value);
			yield return new DependencyOverride(typeof(object), value);
		}

		public IEnumerable<T> ResolveAll<T>() => Container.ResolveAll<T>();

		public bool TryResolve(Type type, [NotNullWhen(true)] out object? instance)
		{
			try
			{
				instance = Container.Resolve(type);
				return instance != null;
			}
			catch (ResolutionFailedException)
			{
				instance = null;
				return false;
			}
		}

		public bool TryResolve<T>([NotNullWhen(true)] out T? instance)
		{
			var result = TryResolve(typeof(T), out var value);
			instance = result ? (T)value! : default;
			return result;
		}

		public bool TryResolve<T>(string name, [NotNullWhen(true)] out T? instance)
		{
			try
			{
				instance = Container.Resolve<T>(name);
				return instance != null;
			}
			catch (ResolutionFailedException)
			{
				instance = default;
				return false;
			}
		}

		public bool IsRegistered<T>() => Container.IsRegistered<T>();

		public bool IsRegistered<T>(string name) => Container.IsRegistered<T>(name);

		public T Buildup<T>(T instance) => Container.BuildUp(instance);

		public T Buildup<T>(T instance, string name) => Container.BuildUp(instance, name);

		public object? GetService(Type serviceType) => TryResolve(serviceType, out var instance) ? instance : null;
	}
}
