namespace ZallaRen.Analytics.Analyses.Binder
{
    using ZallaRen.Analytics.Document;

    /// <summary>
    /// Binder default properties
    /// </summary>
    public class BinderDefaultProperties : BinderDefaultProperties<PageDefaultProperties<TextDefaultProperties, ChartTextDefaultProperties>, TextDefaultProperties, ChartTextDefaultProperties>
    {
    }

    /// <summary>
    /// Binder default properties
    /// </summary>
    /// <typeparam name="TPage">The type of the page.</typeparam>
    public class BinderDefaultProperties<TPage, TText, TChartText> : BinderTemplateProperties<TPage, TText, TChartText>
        where TPage : PageDefaultProperties<TText, TChartText>, new()
        where TText : TextDefaultProperties, new()
        where TChartText : ChartTextDefaultProperties, new()
    {
    }
}
