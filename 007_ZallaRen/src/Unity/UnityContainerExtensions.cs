using System;
using System.Diagnostics.CodeAnalysis;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace ZallaRen.Unity
{
	/// <summary>
	/// Registrations that leave an existing registration of the same type and name in place, so a
	/// program can register its own implementation before the framework's defaults.
	/// </summary>
	public static class UnityContainerExtensions
	{
		public static IUnityContainer RegisterTypeIfMissing<TFrom, TTo>(this IUnityContainer container, ITypeLifetimeManager lifetimeManager, params InjectionMember[] injectionMembers)
			where TTo : TFrom
		{
			return container.IsRegistered<TFrom>()
				? container
				: container.RegisterType<TFrom, TTo>(lifetimeManager, injectionMembers);
		}

		public static IUnityContainer RegisterTypeIfMissing<TFrom, TTo>(this IUnityContainer container, params InjectionMember[] injectionMembers)
			where TTo : TFrom
		{
			return container.IsRegistered<TFrom>()
				? container
				: container.RegisterType<TFrom, TTo>(injectionMembers);
		}

		/// <summary>
		/// One instance of TTo serves TFrom (and every other interface mapped to it this way).
		/// </summary>
		public static IUnityContainer RegisterSingletonIfMissing<TFrom, TTo>(this IUnityContainer container, params InjectionMember[] injectionMembers)
			where TTo : TFrom
		{
			if (container.IsRegistered<TFrom>())
				return container;
			if (!container.IsRegistered<TTo>())
				container.RegisterSingleton<TTo>(injectionMembers);
			return container.RegisterType<TFrom, TTo>();
		}

		/// <summary>
		/// The factory runs only when no instance or type is registered yet.
		/// </summary>
		public static IUnityContainer RegisterInstanceIfMissing<T>(this IUnityContainer container, Func<T> createInstance)
		{
			return container.IsRegistered<T>()
				? container
				: container.RegisterInstance<T>(createInstance());
		}

		/// <summary>
		/// Resolves T, or gives false (and null) where the container can't build it.
		/// </summary>
		public static bool TryResolve<T>(this IUnityContainer container, [NotNullWhen(true)] out T? instance)
		{
			try
			{
				instance = container.Resolve<T>();
				return instance != null;
			}
			catch (ResolutionFailedException)
			{
				instance = default;
				return false;
			}
		}
	}
}
