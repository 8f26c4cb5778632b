using System;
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

		public static IUnityContainer RegisterSingletonIfMissing<TFrom, TTo>(this IUnityContainer container, params InjectionMember[] injectionMembers)
			where TTo : TFrom
		{
			return container.IsRegistered<TFrom>()
				? container
				: container.RegisterSingleton<TFrom, TTo>(injectionMembers);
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
	}
}
