/*
 * Groups the settings of a binder: a defaults object, a template object and a list of binder
 * items, all exposed as get-only properties created once at construction. The eight type
 * parameters let a caller choose concrete default and template types for page, text and chart
 * text. The constraints keep each default type paired with its matching page, text and chart-text
 * types. BinderTemplateProperties closes the template side over the plain template classes.
 */
#nullable enable

using System.Collections.ObjectModel;
using System.Windows;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using ICSharpCode.AvalonEdit.Document;
using Microsoft.Win32;

namespace ZallaRen.WpfClient.Analyses.Binder
{
    /// <summary>
    /// Every type parameter needs new() because Defaults and Template are built by field
    /// initializers calling new TDefaults() and new TTemplate(). Neither property has a setter, so
    /// callers edit their contents rather than swap the objects.
    /// </summary>
    public class BinderProperties<TDefaults, TDefaultsPage, TDefaultsText, TDefaultsChartText, TTemplate, TTemplatePage, TTemplateText, TTemplateChartText> : PropertyChangedBase
        where TDefaults : BinderDefaultProperties<TDefaultsPage, TDefaultsText, TDefaultsChartText>, new()
        where TDefaultsPage : PageDefaultProperties<TDefaultsText, TDefaultsChartText>, new()
        where TDefaultsText : TextDefaultProperties, new()
        where TDefaultsChartText : ChartTextDefaultProperties, new()
        where TTemplate : BinderTemplateProperties<TTemplatePage, TTemplateText, TTemplateChartText>, new()
        where TTemplatePage : PageTemplateProperties<TTemplateText, TTemplateChartText>, new()
        where TTemplateText : TextTemplateProperties, new()
        where TTemplateChartText : ChartTextTemplateProperties, new()
    {
        [ManuscriptNestedProperty]
        public TDefaults Defaults { get; } = new TDefaults();

        [ManuscriptNestedProperty]
        public TTemplate Template { get; } = new TTemplate();

        [ManuscriptChannelsProperty]
        public ObservableCollection<BinderItemPropertiesBase> Channels { get; } = new ObservableCollection<BinderItemPropertiesBase>();
    }

    public class BinderTemplateProperties: BinderTemplateProperties<PageTemplateProperties<TextTemplateProperties, ChartTextTemplateProperties>, TextTemplateProperties, ChartTextTemplateProperties>
    {
    }

    public class BinderTemplateProperties<TPage, TText, TChartText> : PropertyChangedBase
        where TPage : PageTemplateProperties<TText, TChartText>, new()
        where TText : TextTemplateProperties, new()
        where TChartText : ChartTextTemplateProperties, new()
    {
        [ManuscriptNestedProperty]
        public TPage Page { get; } = new TPage();

        [ManuscriptNestedProperty]
        public StyleSheetProperties StyleSheet { get; } = new StyleSheetProperties();
    }
}
