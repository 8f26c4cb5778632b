/*
 * Extension methods that shorten common repository calls by supplying the unnamed registration, no
 * load options, DownloadIfExpired, any thread and strong references. They also build
 * registry-backed settings in two forms. RegisterRegistrySetting registers with the repository
 * using both keys as sources. RegisterRegistrySettings registers a type with the Unity container,
 * building it from its metadata and the user's key alone.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Unity;
using Unity.Lifetime;
using ZallaRen.Communication;
using ZallaRen.Services.Events;
using ZallaRen.Unity;
using ZallaRen.Utilities;

namespace ZallaRen.Settings2
{
	/// <summary>
	/// The short forms in which the settings repository is used, and registry-backed settings: the
	/// machine-wide key (HKLM) gives fixed values, the user's key (HKCU) the values that are saved.
	/// </summary>
	public static class SettingsUtilities
	{
		public const string MachineRegistryName = "HKLM";
		public const string UserRegistryName = "HKCU";

		public static Task<T> Load<T>(this ISettingsRepository repository)
			=> repository.Load<T>(null!, LoadOptions.None, CachePreference.DownloadIfExpired);

		public static Task<T> Load<T>(this ISettingsRepository repository, string name)
			=> repository.Load<T>(name, LoadOptions.None, CachePreference.DownloadIfExpired);

		public static Task<T> Load<T>(this ISettingsRepository repository, LoadOptions loadOptions)
			=> repository.Load<T>(null!, loadOptions, CachePreference.DownloadIfExpired);

		public static void Subscribe<T>(this ISettingsRepository repository, Func<Func<T>, Task> action)
			=> repository.Subscribe(action, ThreadingMethod.Any, false);

		public static void Subscribe<T>(this ISettingsRepository repository, Func<Func<T>, Task> action, ThreadingMethod threadingMethod)
			=> repository.Subscribe(action, threadingMethod, false);

		/// <summary>
		/// The machine-wide key first, so that the user's values are read over it; the user's key alone is written.
		/// </summary>
		public static ISettingsSource[] CreateRegistrySources(this IResolver resolver, bool removeIfDefault, string registryKeyName)
		{
			// Both accessors are resolved by the names HKLM and HKCU, so each must be registered
			// under that name before this call.
			return new ISettingsSource[]
			{
				new RegistrySettingsSource(resolver.Resolve<IRegistryAccessor>(MachineRegistryName), registryKeyName, false, true),
				new RegistrySettingsSource(resolver.Resolve<IRegistryAccessor>(UserRegistryName), registryKeyName, removeIfDefault, false),
			};
		}

		public static void RegisterRegistrySetting<TFrom, TTo>(this ISettingsRepository repository, bool removeIfDefault, string registryKeyName, IDictionary<string, object>? defaultSettings = null)
			where TTo : TFrom, ISettings
			=> repository.RegisterRegistrySetting<TFrom, TTo>(null!, removeIfDefault, registryKeyName, defaultSettings);

		public static void RegisterRegistrySetting<TFrom, TTo>(this ISettingsRepository repository, string name, bool removeIfDefault, string registryKeyName, IDictionary<string, object>? defaultSettings = null)
			where TTo : TFrom, ISettings
		{
			// A null defaults dictionary is passed on as it is. WithDefaults then returns the
			// shared cached metadata unchanged.
			repository.RegisterSetting<TFrom, TTo>(name, repository.Resolver.CreateRegistrySources(removeIfDefault, registryKeyName), defaultSettings!);
		}

		/// <summary>
		/// Registers TTo for TFrom in the container, built with the metadata of TTo and the user's
		/// registry key as its settings source.
		/// </summary>
		public static IUnityContainer RegisterRegistrySettings<TFrom, TTo>(this IUnityContainer container, ITypeLifetimeManager lifetimeManager, bool removeIfDefault, string registryKeyName)
			where TTo : TFrom
			=> container.RegisterRegistrySettings<TFrom, TTo>(null!, lifetimeManager, removeIfDefault, registryKeyName);

		public static IUnityContainer RegisterRegistrySettings<TFrom, TTo>(this IUnityContainer container, string name, ITypeLifetimeManager lifetimeManager, bool removeIfDefault, string registryKeyName)
			where TTo : TFrom
		{
			// The name and lifetime apply to the container registration, not to any settings
			// repository registration.
			return container.RegisterType<TFrom, TTo>(name, lifetimeManager, RegistrySettingsConstructor<TTo>(container, removeIfDefault, registryKeyName));
		}

		public static IUnityContainer RegisterRegistrySettings<T>(this IUnityContainer container, ITypeLifetimeManager lifetimeManager, bool removeIfDefault, string registryKeyName)
		{
			return container.RegisterType<T>(lifetimeManager, RegistrySettingsConstructor<T>(container, removeIfDefault, registryKeyName));
		}

		private static PartialInjectionConstructor RegistrySettingsConstructor<T>(IUnityContainer container, bool removeIfDefault, string registryKeyName)
		{
			// The user's key accessor is resolved when this registration is made, not when the
			// type is built, and the source is created only once here.
			var source = new RegistrySettingsSource(container.Resolve<IRegistryAccessor>(UserRegistryName), registryKeyName, removeIfDefault, false);
			return new PartialInjectionConstructor(SettingsMetadata.For(typeof(T)), source);
		}
	}
}
