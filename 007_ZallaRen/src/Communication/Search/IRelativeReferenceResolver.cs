namespace ZallaRen.Communication.Search
{
    using ZallaRen.Common.Entities;
    using ZallaRen.Communication.Entity;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;


    /// <summary>
    /// Specifies a resolver for relative references.
    /// </summary>
    public interface IRelativeReferenceResolver
    {
        /// <summary>
        /// Resolves the given collection of relative references into entities.
        /// </summary>
        /// <param name="relativeReferences">The collection of relative references with relative reference paths in the format &lt;tree-restriction&gt;.&lt;sub-path&gt;.
        /// Optionally, additional parameters can be specified.</param>
        /// <param name="calculationContext">The calculation context.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <returns>A future that provides the results of the resolution.</returns>
        /// <example>
        /// <code>
        /// Product:BELNETOR-ANALYTICS.20311701.Price.@_products
        /// </code>
        /// </example>
        Task<IEnumerable<DownloadResult<IEntity>>> ResolveRelativeReferences(
            IEnumerable<(ItemIdentifier Id, IDictionary<string, string> Parameters)> relativeReferences,
            CalculationContext calculationContext,
            CancellationToken cancellationToken);

        /// <summary>
        /// Resolves the given collection of relative references into a search result.
        /// </summary>
        /// <param name="relativeReferences">The collection of relative references with relative reference paths in the format &lt;tree-restriction&gt;.&lt;sub-path&gt;.
        /// Optionally, additional parameters can be specified.</param>
        /// <param name="cachePreference">The cache preference to use.</param>
        /// <param name="includeDiscontinued">If <see langword="true"/>, discontinuations are included.</param>
        /// <param name="frequencyFilter">Specifies an optional frequency filter.</param>
        /// <param name="searchMode">Specifies the search mode.</param>
        /// <param name="calculationContext">The calculation context.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <returns>A future that provides the results of the search.</returns>
        /// <example>
        /// <code>
        /// Product:BELNETOR-ANALYTICS.20311701.Price.@_products
        /// </code>
        /// </example>
        Task<IEnumerable<DownloadResult<RelativeSearchResult>>> ResolveRelativeSearch(
            IReadOnlyCollection<(ItemIdentifier Id, IDictionary<string, string> Parameters)> relativeReferences,
            CachePreference cachePreference,
            bool includeDiscontinued,
            SeriesCalendarFrequency? frequencyFilter,
            SearchMode searchMode,
            CalculationContext calculationContext,
            CancellationToken cancellationToken);

        /// <summary>
        /// Resolves the given attribute path into an attribute value path.
        /// </summary>
        /// <param name="metaAttributeCollection">The collection of meta attributes from which to start the resolution.</param>
        /// <param name="attributePath">The attribute path.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <returns>A future that provides the results of the resolution.</returns>
        Task<IEnumerable<ResolveAttributePathResult>> ResolveAttributePath(
            MetaAttributeCollection metaAttributeCollection,
            string attributePath,
            CancellationToken cancellationToken);

        /// <summary>
        /// Parses the given relative reference's path into a search query and the trailing part, which
        /// describes the attribute path.
        /// The format of the path is assumed to be &lt;search-query-path&gt;.&lt;attribute-path&gt;
        /// or &lt;search-query-path&gt;.&lt;parameterized-attribute-path&gt; in which case the
        /// parameter reference identifies a value in the parameters dictionary.
        /// </summary>
        /// <param name="relativeReference">The relative reference (&lt;search-query-path&gt;.&lt;attribute-path&gt;) or
        /// (&lt;search-query-path&gt;.&lt;parameterized-attribute-path&gt;).</param>
        /// <param name="separateLastPart">Specifies whether to separate the last part of the search query path
        /// and translate it into a search query value.</param>
        /// <param name="parameters">Specifies the optional dictionary of parameters which can resolved parameterized
        /// attribute path and dynamically built search queries.</param>
        /// <remarks>
        /// <para>All strings starting with an @ sign are considered as parameters. This is used for
        /// dynamically built search queries.</para>
        /// <para>Example for the path format (you can use any non-alphanumeric except %):</para>
        /// <para><c>BEA/BELNETOR-ANALYTICS.20311801.% Contribution (General Classif.)@Nat_Acct_Sys:INPUT-OUTPUT.International.Germany.Yearly</c></para>
        /// <para>This should be resolved into the search query BEA/BELNETOR-ANALYTICS.20311801.Yearly) and
        /// the attribute value "% Contribution (General Classif.)@Nat_Acct_Sys:INPUT-OUTPUT.International.Germany" that shall be
        /// used to resolve the parameterized attribute.</para>
        /// </remarks>
        Task<(SearchQuery SearchQuery, DictionaryAttributeValue ParameterizedAttributePath)> ParseSearchPath(string relativeReference,
            bool separateLastPart, IDictionary<string, string> parameters, CancellationToken cancellationToken);
    }
}
