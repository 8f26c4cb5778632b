namespace ZallaRen.Analytics.Analyses.Binder
{
    using ZallaRen.Analytics.Document;

    /// <summary>
    /// Binder template properties
    /// </summary>
    public class BinderTemplateProperties : BinderTemplateProperties<PageTemplateProperties<TextTemplateProperties, ChartTextTemplateProperties>, TextTemplateProperties, ChartTextTemplateProperties>
    {
    }

    /// <summary>
    /// Binder template properties
    /// </summary>
    /// <typeparam name="TPage">The type of the page.</typeparam>
    /// <typeparam name="TText">The type of the text.</typeparam>
    /// <typeparam name="TChartText">The type of the chart text.</typeparam>
    /// <seealso cref="ZallaRen.Utilities.PropertyChangedBase" />
    public class BinderTemplateProperties<TPage, TText, TChartText> : Utilities.PropertyChangedBase
        where TPage : PageTemplateProperties<TText, TChartText>, new()
        where TText : TextTemplateProperties, new()
        where TChartText : ChartTextTemplateProperties, new()
    {
        /// <summary>
        /// Gets the page.
        /// </summary>
        [ManuscriptNestedProperty]
        public TPage Page { get; } = new TPage();

        /// <summary>
        /// Gets the style sheet.
        /// </summary>
        [ManuscriptNestedProperty]
        public StyleSheetProperties StyleSheet { get; } = new StyleSheetProperties();
    }
}
