using System;
using System.Collections.Generic;
using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;
using Belnetor.Excel.Core.Utilities;
using ZallaRen;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.RateOfChange;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using System.Windows.Input;

namespace Belnetor.Excel.Modules.SeriesAnalysisEditor
{
    /// <summary>
    /// The SeriesAnalysisEditor viewmodel.
    /// </summary>
    public sealed class SeriesAnalysisEditorViewModel : WindowViewModelBase<ISeriesAnalysisEditorView>
    {
        private readonly IUsageCounter m_usageCounter;
        private RateOfChangeMethod m_method;
        private StandardLengthUnit m_unit;
        private Int32 m_length;
        private SeriesCalculationSetting m_setting;
        private Int32 m_scaleFactor;
        private TitleMode m_titleMode;
        private string m_title;
        private bool m_includeAnalysisDescriptionInTitle;

        /// <summary>
        /// Initializes a new instance of the <see cref="SeriesAnalysisEditorViewModel"/> class.
        /// </summary>
        /// <param name="view">The view associated with this model.</param>
        /// <param name="showHelpTopic">A decorator of the help viewmodel.</param>
        /// <param name="usageCounter">Counts the usage of the feature.</param>
        public SeriesAnalysisEditorViewModel(ISeriesAnalysisEditorView view, IShowHelpTopic showHelpTopic, IUsageCounter usageCounter)
            : base(
                  view,
                  nameof(SeriesAnalysisEditorViewModel),
                    showHelpTopic,
                    "seriesanalysiseditor")

        {
            m_usageCounter = usageCounter;
            CloseCommand = new DelegateCommand<Boolean?>(ExecuteClose);
            // The view gets this model as its data context before any property is set, so the
            // bindings pick up every later change notification.
            view.Model = this;
        }

        /// <summary>
        /// Executes the close dialog command.
        /// </summary>
        /// <param name="commandParameter">What to pass on to the dialog's <see cref="IWindowView.Close"/> method.</param>
        private void ExecuteClose(Boolean? commandParameter)
        {
            // Only a true parameter writes the edited values back into the setting; false or null
            // leaves the setting untouched and only closes the dialog.
            if (commandParameter == true)
            {
                m_setting.RateOfChangeAnalysis.Method = Method;
                m_setting.RateOfChangeAnalysis.Unit = Unit;
                m_setting.RateOfChangeAnalysis.Length = Length;
                m_setting.IncludeAnalysisDescriptionInTitle = IncludeAnalysisDescriptionInTitle;
                m_setting.ScaleSetting.ScaleFactor = ScaleFactor;
                // The title is written back only in custom title mode, so in any other mode a
                // stale Title value never overwrites the setting's title.
                if (IsTitleEditable)
                {
                    m_setting.Title = Title;
                }
            }

            // A null parameter is treated as cancel, so the dialog result is false.
            View.Close(commandParameter == true);
        }

        /// <summary>
        /// Command for the Close Button
        /// </summary>
        public ICommand CloseCommand { get; }

        /// <summary>
        /// The scale factors offered run from -12 to 12 inclusive, which is 25 entries, each paired
        /// with its display expression; a stored factor outside this range has no matching item in
        /// the combo box.
        /// </summary>
        public static IEnumerable<ValueDescription<Int32>> AvailableScaleFactors
        {
            get
            {
                // The upper bound is exclusive, so 12 is the last factor returned.
                for (var scaleFactor = -12; scaleFactor < 13; scaleFactor++)
                {
                    yield return new ValueDescription<Int32>(scaleFactor, ScaleToExpressionStringConverter.GetExpressionFromScale(scaleFactor));
                }
            }
        }

        /// <summary>
        /// Method to fetch the value for the Method in the Rate of Change analysis
        /// </summary>
        public RateOfChangeMethod Method
        {
            get
            {
                return m_method;
            }
            set
            {
                if (value != m_method)
                {
                    m_method = value;
                    OnPropertyChanged(nameof(Method));
                }
            }
        }

        /// <summary>
        /// Method to fetch the value for the Unit in the Rate of Change analysis
        /// </summary>
        public StandardLengthUnit Unit
        {
            get
            {
                return m_unit;
            }
            set
            {
                if (value != m_unit)
                {
                    m_unit = value;
                    OnPropertyChanged(nameof(Unit));
                }
            }
        }

        /// <summary>
        /// Method to fetch the value for the Length in the Rate of Change analysis
        /// </summary>
        public Int32 Length
        {
            get
            {
                return m_length;
            }
            set
            {
                if (value != m_length)
                {
                    m_length = value;
                    OnPropertyChanged(nameof(Length));
                }
            }
        }

        /// <summary>
        /// Method to fetch the value for the Scale Factor in the Scale analysis
        /// </summary>
        public Int32 ScaleFactor
        {
            get
            {
                return m_scaleFactor;
            }
            set
            {
                if (value != m_scaleFactor)
                {
                    m_scaleFactor = value;
                    OnPropertyChanged(nameof(ScaleFactor));
                }
            }
        }

        public Boolean IncludeAnalysisDescriptionInTitle
        {
            get => m_includeAnalysisDescriptionInTitle;
            set
            {
                if (value != m_includeAnalysisDescriptionInTitle)
                {
                    m_includeAnalysisDescriptionInTitle = value;
                    OnPropertyChanged(nameof(IncludeAnalysisDescriptionInTitle));
                }
            }
        }

        /// <summary>
        /// The title box is enabled only in custom title mode; this value is fixed once Initialize
        /// has run.
        /// </summary>
        public bool IsTitleEditable => m_titleMode == TitleMode.Custom;

        public string Title
        {
            get => m_title;
            set
            {
                if (value != m_title)
                {
                    m_title = value;
                    OnPropertyChanged(nameof(Title));
                }
            }
        }

        /// <summary>
        /// This must be called before the dialog is shown: ExecuteClose writes into the setting
        /// stored here, and closing with OK before this runs would fail on a null setting.
        /// </summary>
        public void Initialize(SeriesCalculationSetting setting, TitleMode titleMode)
        {
            // A null setting throws here, before any property is changed.
            ArgumentNullExceptionEx.ThrowIfNull(setting, nameof(setting));
            Method = setting.RateOfChangeAnalysis.Method;
            Unit = setting.RateOfChangeAnalysis.Unit;
            Length = setting.RateOfChangeAnalysis.Length;
            ScaleFactor = setting.ScaleSetting.ScaleFactor;
            IncludeAnalysisDescriptionInTitle = setting.IncludeAnalysisDescriptionInTitle;
            // The title mode is stored before Title is assigned; the title box's enabled state
            // (IsTitleEditable) reads it, so its change is raised.
            m_titleMode = titleMode;
            OnPropertyChanged(nameof(IsTitleEditable));
            Title = setting.Title;
            // The setting is kept by reference, and changes are only written into it on OK.
            m_setting = setting;
            m_usageCounter.Increment("Excel.SeriesAnalysisEditor");
        }
    }
}
