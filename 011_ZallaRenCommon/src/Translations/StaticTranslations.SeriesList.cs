/*
 * Pairs English and Chinese text for the no-currency-conversion choice, as a short name and a
 * longer description. Each nested level, SeriesList, Currency and NoConversion, is marked
 * UsedImplicitly.
 */
using JetBrains.Annotations;

namespace ZallaRen.Common.Translations
{
	public static partial class StaticTranslations
	{
		[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
		public static class SeriesList
		{
			[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
			public static class Currency
			{
				[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
				public static class NoConversion
				{
					public static readonly StringWithTranslation ShortName = new StringWithTranslation("No conversion", "不做转换");
					public static readonly StringWithTranslation Description = new StringWithTranslation("No currency conversion", "不做货币转换");
				}
			}
		}
	}
}
