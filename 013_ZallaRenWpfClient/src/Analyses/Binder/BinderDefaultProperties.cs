/*
 * Closes the generic binder template properties over the default page, text and chart-text
 * property types, either fully in the non-generic class or leaving the three type arguments to
 * subclasses.
 */
namespace ZallaRen.WpfClient.Analyses.Binder
{
    public class BinderDefaultProperties : BinderDefaultProperties<PageDefaultProperties<TextDefaultProperties, ChartTextDefaultProperties>, TextDefaultProperties, ChartTextDefaultProperties>
    {
        public BinderDefaultProperties()
        {
        }
    }

    public class BinderDefaultProperties<TPage, TText, TChartText> : BinderTemplateProperties<TPage, TText, TChartText>
        where TPage : PageDefaultProperties<TText, TChartText>, new()
        where TText : TextDefaultProperties, new()
        where TChartText : ChartTextDefaultProperties, new()
    {
        public BinderDefaultProperties()
        {
        }
    }
}
