using System;
using System.Collections.Generic;
using System.Linq;

using Unity;
using Unity.Resolution;

namespace ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel
{
	/// <summary>
	/// Resolves T with values handed in, as the search activities create their search views: each
	/// value goes to every constructor parameter of its class or of a class it derives from (such
	/// as a <see cref="DefaultFilterOption"/>, or a search view for what holds one); a
	/// ResolverOverride is passed on as it is.
	/// </summary>
	public static class UnityContainerResolveExtensions
	{
		public static T Resolve<T>(this IUnityContainer container, params object[] values) =>
			container.Resolve<T>(values.SelectMany(Overrides).ToArray());

		private static IEnumerable<ResolverOverride> Overrides(object value)
		{
			if (value is ResolverOverride resolverOverride)
			{
				yield return resolverOverride;
				yield break;
			}

			for (Type? type = value.GetType(); type != null && type != typeof(object) && type.Namespace != nameof(System); type = type.BaseType)
				yield return new DependencyOverride(type, value);
		}
	}
}
