/*
 * Backs the settings panel of a performance analysis by adding UI state, validation and command
 * routing to the performance properties. The host must call Initialize first. It stores the
 * analysis id and document, builds the fill-down handler, and creates a helper over
 * VisibleChannels that makes PerformanceChannelViewProperties rows and calls OnChannelsUpdated.
 * That callback passes this object to the stored result's properties through LoadRecord while an
 * in-progress flag is claimed, so the changes it causes are not sent back to the document. Every
 * other property change goes to the document through PropertiesChanged, and a ChangePeriod change
 * also re-raises the three derived flags.
 */
using ZallaRen;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Performance;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace Belnetor.MainApp.Documents
{
    public sealed class PerformanceViewProperties : PerformanceProperties, IAnalysisViewModel, IDataErrorInfo, ICommandTarget
    {
        private readonly IConverter m_converter;
        /// <summary>
        /// Entries for the period picker, shown in this order; each pairs a ChangePeriod with a
        /// short label and a longer description.
        /// </summary>
        private static readonly ValueDescription<ChangePeriod>[] Periods = new[]
            {
                new ValueDescription<ChangePeriod>(ChangePeriod.None, "None", "No performance applied"),
                new ValueDescription<ChangePeriod>(ChangePeriod.YearToDate, "Year to date", "Performance for the specified year"),
                new ValueDescription<ChangePeriod>(ChangePeriod.QuarterToDate, "Quarter to date", "Performance for the specified quarter"),
                new ValueDescription<ChangePeriod>(ChangePeriod.MonthToDate, "Month to date", "Performance for the specified month"),
                new ValueDescription<ChangePeriod>(ChangePeriod.WeekToDate, "Week to date", "Performance for the specified week"),
                new ValueDescription<ChangePeriod>(ChangePeriod.YearsBack, "Years back", "Performance from a number of years back to the last observation"),
                new ValueDescription<ChangePeriod>(ChangePeriod.QuartersBack, "Quarters back", "Performance from a number of quarters back to the last observation"),
                new ValueDescription<ChangePeriod>(ChangePeriod.MonthsBack, "Months back", "Performance from a number of months back to the last observation"),
                new ValueDescription<ChangePeriod>(ChangePeriod.WeeksBack, "Weeks back", "Performance from a number of weeks back to the last observation"),
                new ValueDescription<ChangePeriod>(ChangePeriod.SpecificDate, "Specific date", "Performance from a specific date to the last observation"),
            };

        /// <summary>
        /// Set only in Initialize; OnPropertyChanged and OnChannelsUpdated use it without a null
        /// check, so Initialize must run before either is reached.
        /// </summary>
        private IManuscriptDataViewModel m_document;
        public ObservableCollection<PerformanceChannelViewProperties> VisibleChannels { get; } = new ObservableCollection<PerformanceChannelViewProperties>();
        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();
        private bool m_isInitializedWithData;
        private Guid m_analysisId;
        /// <summary>
        /// Claimed only inside OnChannelsUpdated, and OnPropertyChanged checks it to decide whether
        /// to notify the document.
        /// </summary>
        private readonly InProgressFlag m_isDoingInternalUpdates = new InProgressFlag();

        public PerformanceViewProperties(
            IConverter converter,
            IShowHelpTopic showHelp,
            IViewPropertiesState state)
        {
            m_converter = converter;

            // The Help command opens the performance analysis help topic; the ICommandTarget
            // methods below send routed commands to this helper.
            m_routedCommandHelper.AddHandler(
                ApplicationCommands.Help,
                x => showHelp.Show("performanceanalysis"));

            State = state;
        }

        public FillDownHandler<PerformanceChannelViewProperties> FillDownHandler { get; private set; }

        public IViewPropertiesState State { get; }

        public static IEnumerable<ValueDescription<ChangePeriod>> ChangePeriods => Periods.Wrap();
        /// <summary>
        /// True for SpecificDate and the four to-date periods, which take a date; for example,
        /// MonthToDate gives true and MonthsBack gives false.
        /// </summary>
        public bool CanEnterSpecificDate => this.ChangePeriod != ChangePeriod.None
            && (this.ChangePeriod == ChangePeriod.SpecificDate
                || this.ChangePeriod == ChangePeriod.MonthToDate
                || this.ChangePeriod == ChangePeriod.QuarterToDate
                || this.ChangePeriod == ChangePeriod.WeekToDate
                || this.ChangePeriod == ChangePeriod.YearToDate);

        /// <summary>
        /// True only for the four periods counted backwards, which take a count that the indexer
        /// below checks.
        /// </summary>
        public bool CanEnterNumberOfPeriods => this.ChangePeriod != ChangePeriod.None
            && (this.ChangePeriod == ChangePeriod.MonthsBack
                || this.ChangePeriod == ChangePeriod.QuartersBack
                || this.ChangePeriod == ChangePeriod.WeeksBack
                || this.ChangePeriod == ChangePeriod.YearsBack);

        public bool HasChangePeriod => this.ChangePeriod != ChangePeriod.None;

        void IAnalysisViewModel.Initialize(
            Guid analysisId,
            IManuscriptDataViewModel manuscriptViewModel,
            bool isBackgroundRender)
        {
            m_analysisId = analysisId;
            this.m_document = manuscriptViewModel ?? throw new ArgumentNullException(nameof(manuscriptViewModel));
            // Built before Helper because the helper's callback and the bindings both need the
            // document already set.
            this.FillDownHandler = new FillDownHandler<PerformanceChannelViewProperties>(this.m_document);

            Helper = new AnalysisViewHelperInstance<PerformanceChannelViewProperties>(
                m_document,
                m_converter,
                this.VisibleChannels,
                m_analysisId,
                () => new PerformanceChannelViewProperties(),
                this.OnChannelsUpdated);

            // Set last, so anything watching this flag sees it only after Helper and
            // FillDownHandler exist.
            IsInitializedWithData = true;
        }

        private void OnChannelsUpdated()
        {
            // The using block releases the claim on every exit, including the two early returns.
            using (m_isDoingInternalUpdates.Claim())
            {
                var existingResult = m_document.GetCalculationResult(m_analysisId);
                // With no stored calculation result there is nothing to reload, so the current
                // values stay as they are.
                if (existingResult == null)
                    return;

                var properties = existingResult.AnalysisProperties;
                if (properties == null)
                    return;

                properties.LoadRecord(this, m_converter);
            }
        }

        public bool IsBusyDuringCalculate => false;

        public bool IsInitializedWithData
        {
            get => this.m_isInitializedWithData;
            private set => this.UpdateProperty(ref m_isInitializedWithData, value);
        }

        public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // The derived flags have no setters, so their change notifications are raised here
            // whenever ChangePeriod changes.
            if (e.PropertyName == nameof(this.ChangePeriod))
            {
                OnPropertyChanged(nameof(this.CanEnterSpecificDate));
                OnPropertyChanged(nameof(this.CanEnterNumberOfPeriods));
                OnPropertyChanged(nameof(this.HasChangePeriod));
            }

            // Skips notification while OnChannelsUpdated reloads values, including the
            // derived-flag notifications raised above; otherwise every reloaded value would be
            // reported back as a user edit.
            if (!m_isDoingInternalUpdates.IsClaimed)
            {
                this.m_document.PropertiesChanged(m_analysisId, this, e.PropertyName);
            }
        }

        void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e)
        {
            m_routedCommandHelper.PreviewExecute(e);
        }

        void ICommandTarget.Execute(ExecutedRoutedEventArgs e)
        {
            m_routedCommandHelper.Execute(e);
        }

        void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e)
        {
            m_routedCommandHelper.CanExecute(e);
        }

        /// <summary>
        /// Only NumberOfPeriods is checked: 0 or a negative count returns the message, while 1 or
        /// more returns an empty string, meaning valid. Every other column is always valid.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == nameof(this.NumberOfPeriods))
                {
                    if (this.NumberOfPeriods < 1)
                        return "Number of periods must be 1 or higher";
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// The object-level error is always empty, so validation is reported only per property
        /// through the indexer.
        /// </summary>
        public string Error => string.Empty;

        public AnalysisViewHelperInstance<PerformanceChannelViewProperties> Helper { get; private set; }
    }
}
