/*
 * Pairs English text with a Chinese translation for the browse tree's no-regional-filter option
 * and its dataset filter headings. UsedImplicitly on each nested class tells JetBrains analysis
 * that the members count as used without visible references.
 */
using JetBrains.Annotations;

namespace ZallaRen.Common.Translations
{
	public static partial class StaticTranslations
	{
		[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
		public static class Browse
		{
			[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
			public static class Tree
			{
				[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
				public static class BrowseTab
				{
					public static readonly StringWithTranslation NoRegionalFilterText = new StringWithTranslation("No regional filter", "不限地区");
				}

				[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
				public static class FilterHeading
				{
					/// <summary>
					/// Both languages keep the product name unchanged in these headings.
					/// </summary>
					public static readonly StringWithTranslation MbCoreDataset = new StringWithTranslation("Quanovel Core Datasets", "Quanovel 核心数据集");
					public static readonly StringWithTranslation MbAdditionalDataset = new StringWithTranslation("Quanovel Additional Datasets", "Quanovel 补充数据集");
					public static readonly StringWithTranslation MbThirdPartyDataset = new StringWithTranslation("Third Party Datasets", "第三方数据集");
				}
			}
		}
	}
}
