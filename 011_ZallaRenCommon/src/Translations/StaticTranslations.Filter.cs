/*
 * Pairs English text with Chinese translations for quick-filter title prefixes and for any or
 * not-any choices on inclusive or exclusive properties. Of the three classes, only Filter and
 * Quick carry UsedImplicitly.
 */
using JetBrains.Annotations;

namespace ZallaRen.Common.Translations
{
	public static partial class StaticTranslations
	{
		[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
		public static class Filter
		{
			[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
			public static class Quick
			{
				public static readonly StringWithTranslation NotAnyTitlePrefix = new StringWithTranslation("Not any", "不涉任何");
				public static readonly StringWithTranslation NotTitlePrefix = new StringWithTranslation("Not", "Not");
			}
			// ReSharper disable once UnusedMember.Global
			public static class InclusiveExclusiveProperty
			{
				public static readonly StringWithTranslation Any = new StringWithTranslation("Any", "包含任何");
				public static readonly StringWithTranslation NotAny = new StringWithTranslation("Not any", "不含任何");
			}
		}
	}
}
