namespace ZallaRen.Analytics.Analyses.Binder
{
    using System.Collections.ObjectModel;

    using ZallaRen.Analytics.Document;
    using ZallaRen.DataSeries;
    using ZallaRen.Utilities;

    /// <summary>
    /// The binder properties class.
    /// </summary>
    /// <typeparam name="TDefaults">The type of the defaults.</typeparam>
    /// <typeparam name="TDefaultsPage">The type of the page defaults.</typeparam>
    /// <typeparam name="TDefaultsText">The type of the text defaults.</typeparam>
    /// <typeparam name="TDefaultsChartText">The type of the chart text defaults.</typeparam>
    /// <typeparam name="TTemplate">The type of the template.</typeparam>
    /// <typeparam name="TTemplatePage">The type of the template page.</typeparam>
    /// <typeparam name="TTemplateText">The type of the template text.</typeparam>
    /// <typeparam name="TTemplateChartText">The type of the template chart text.</typeparam>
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
        /// <summary>
        /// Gets the channels.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<BinderItemPropertiesBase> Channels { get; } = new ObservableCollection<BinderItemPropertiesBase>();

        /// <summary>
        /// Gets the defaults.
        /// </summary>
        [ManuscriptNestedProperty]
        public TDefaults Defaults { get; } = new TDefaults();

        /// <summary>
        /// Gets the template.
        /// </summary>
        [ManuscriptNestedProperty]
        public TTemplate Template { get; } = new TTemplate();
    }
}
