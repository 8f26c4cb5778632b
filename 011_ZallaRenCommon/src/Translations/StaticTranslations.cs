using JetBrains.Annotations;

namespace ZallaRen.Common.Translations
{
    /// <summary>
    /// Some strings need to be centrally located instead of being located in the main class because the .NET translation tools.
    /// Therefore, these strings are placed in this class.
    /// </summary>
    [PublicAPI]
    public static class StaticTranslations
    {
        /// <summary>
        /// Translations regarding filters.
        /// </summary>
        public static class Filter
        {
            /// <summary>
            /// Translations regarding quick filters.
            /// </summary>
            public static class Quick
            {
                /// <summary>
                /// Translation for "Not any" title prefix of a quick filter.
                /// </summary>
                public static readonly StringWithTranslation NotAnyTitlePrefix = new StringWithTranslation("Not any", "不涉任何");

                /// <summary>
                /// Translation for "Not" title prefix of a quick filter.
                /// </summary>
                public static readonly StringWithTranslation NotTitlePrefix = new StringWithTranslation("Not", "Not");
            }

            /// <summary>
            /// Translations regarding <see cref="Entities.InclusiveExclusiveProperty"/>.
            /// </summary>
            public static class InclusiveExclusiveProperty
            {
                /// <summary>
                /// Translation for "Any" for the inclusive part of an inclusive/exclusive property.
                /// </summary>
                public static readonly StringWithTranslation Any = new StringWithTranslation("Any", "包含任何");

                /// <summary>
                /// Translation for "Not any" for the exclusive part of an inclusive/exclusive property.
                /// </summary>
                public static readonly StringWithTranslation NotAny = new StringWithTranslation("Not any", "不含任何");
            }
        }

        /// <summary>
        /// Translations regarding series list.
        /// </summary>
        public static class SeriesList
        {
            /// <summary>
            /// Translations regarding series list currency.
            /// </summary>
            public static class Currency
            {
                /// <summary>
                /// Translations regarding "No conversion" in the currency drop-down list in series list.
                /// </summary>
                public static class NoConversion
                {
                    /// <summary>
                    /// Abbreviated translation of "No conversion" in the currency drop-down list.
                    /// </summary>
                    public static readonly StringWithTranslation ShortName = new StringWithTranslation("No conversion", "不做转换");

                    /// <summary>
                    /// Full translation of "No conversion" in the currency drop-down list.
                    /// </summary>
                    public static readonly StringWithTranslation Description = new StringWithTranslation("No currency conversion", "不做货币转换");
                }
            }
        }

        /// <summary>
        /// Translations regarding browse.
        /// </summary>
        public static class Browse
        {
            /// <summary>
            /// Translations regarding tree.
            /// </summary>
            public static class Tree
            {
                /// <summary>
                /// Translations regarding BrowseTab.
                /// </summary>
                public static class BrowseTab
                {
                    /// <summary>
                    /// Translation of the "no regional filter" string in UI.
                    /// </summary>
                    public static readonly StringWithTranslation NoRegionalFilterText = new StringWithTranslation("No regional filter", "不限地区");
                }

                /// <summary>
                /// Translations regarding FilterHeadings.
                /// </summary>
                public static class FilterHeading
                {
                    /// <summary>
                    /// Translations of headings
                    /// </summary>
                    public static readonly StringWithTranslation MbCoreDataset = new StringWithTranslation("Quanovel Core Datasets", "Quanovel 核心数据集");

                    /// <summary>
                    /// English first, Chinese second, as in the other entries. The product name
                    /// stays untranslated in both. Change both texts together so the two languages
                    /// stay matched.
                    /// </summary>
                    public static readonly StringWithTranslation MbAdditionalDataset = new StringWithTranslation("Quanovel Additional Datasets", "Quanovel 补充数据集");

                    /// <summary>
                    /// The heading summary above describes this group of headings as a whole. The
                    /// two language texts of each heading should change together.
                    /// </summary>
                    public static readonly StringWithTranslation MbThirdPartyDataset = new StringWithTranslation("Third Party Datasets", "第三方数据集");
                }
            }
        }
    }
}
