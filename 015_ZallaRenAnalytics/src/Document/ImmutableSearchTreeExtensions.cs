/*
 * Extensions on string-keyed immutable search trees for reading nested subtrees and wrapping trees
 * as property objects.
 */
using System;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Collections;

namespace ZallaRen.Analytics.Document {
	public static class ImmutableSearchTreeExtensions {
		public static ImmutableSearchTree<string, object> GetNested(this ImmutableSearchTree<string, object> properties, string name) {
			// A value found under the name must be such a tree or the cast throws; a missing name
			// returns Empty.
			if (properties.TryGetValue(name, out var nestedProperties)) {
				return (ImmutableSearchTree<string, object>)nestedProperties;
			}
			return ImmutableSearchTree<string, object>.Empty;
		}

		public static AnalysisProperties AsAnalysisProperties(this ImmutableSearchTree<string, object> @this) {
			return new AnalysisProperties(Guid.Empty, @this);
		}
		public static AnalysisChannelProperties AsAnalysisChannelProperties(this ImmutableSearchTree<string, object> @this) {
			// Requests a new channel id on every call, while AsAnalysisProperties passes
			// Guid.Empty.
			return new AnalysisChannelProperties(Manuscript.CreateChannelId(), @this);
		}
	}
}
