/*
 * Backs the input settings of a series list with bindable commands, option lists and a filtered
 * channel view. The constructor wires fill-down over Channels with each change wrapped in a
 * manuscript undo transaction, a view that hides exchange-rate channels, and two commands. One
 * command opens the forecast editor for a channel through ShowEditor, which rebuilds that
 * channel's forecast only when the dialog is confirmed and then reports the change to Requirement.
 * The other turns off legacy currency conversion. The static lists pair each conversion or fill-in
 * enum value with a short title and a longer description for selection controls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Collections;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;

namespace Belnetor.MainApp.Documents
{
    /// <summary>
    /// Requirement is supplied from outside through IRequiresObject, and ShowEditor reports
    /// forecast edits to it, so it must be set before a forecast edit is confirmed.
    /// </summary>
    public sealed class SeriesListInputViewProperties : SeriesListInputProperties, IRequiresObject<SeriesListViewProperties>
    {
        /// <summary>
        /// Host used to show the forecast editor modally; ShowEditor waits for its result before
        /// deciding whether to change the channel.
        /// </summary>
        private readonly IModalDialogHost m_dialogHost;
        /// <summary>
        /// Called once per ShowEditor call, so each edit gets a fresh editor view model and nothing
        /// from an earlier or cancelled edit carries over.
        /// </summary>
        private readonly Func<ForecastEditorViewModel> m_dialogFactory;

        public SeriesListInputViewProperties(IManuscriptViewModel manuscript, IModalDialogHost dialogHost, IViewPropertiesState state, Func<ForecastEditorViewModel> dialogFactory)
        {
            m_dialogHost = dialogHost;
            m_dialogFactory = dialogFactory;
            // The handler works on the same Channels collection as the rest of this class, and
            // every fill-down it performs is grouped into one undoable manuscript transaction
            // under the description the handler passes in.
            FillDownHandler = new FillDownHandler<SeriesListInputChannelProperties>(Channels, description => new ManuscriptViewModelUndoTransaction(manuscript, description));
            BeginChannelForecastEditCommand = new DelegateCommand<SeriesListInputChannelViewProperties>(ShowEditor);
            // Only ever clears the legacy flag; through the observer registered below, this also
            // raises a change for InLegacyMode.
            UpdateDefaultCurrencyConversionMethod = new DelegateCommand(() => UseLegacyCurrencyConversionMethod = false);
            // A live view over Channels that keeps only channels whose IsExchangeRate is false.
            ChannelsWithNoExchangeRates = new FilteringCollectionView<SeriesListInputChannelProperties>(Channels, x => !x.IsExchangeRate);
            State = state;

            // InLegacyMode is recomputed from both the legacy flag and the conversion mode, so a
            // change to either must refresh bindings to it.
            Observe(nameof(UseLegacyCurrencyConversionMethod), () => OnPropertyChanged(nameof(InLegacyMode)));
            Observe(nameof(ConversionMode), () => OnPropertyChanged(nameof(InLegacyMode)));
        }

        public FillDownHandler<SeriesListInputChannelProperties> FillDownHandler { get; }
        public FilteringCollectionView<SeriesListInputChannelProperties> ChannelsWithNoExchangeRates { get; }

        public ICommand BeginChannelForecastEditCommand { get; }

        public ICommand UpdateDefaultCurrencyConversionMethod { get; }

        public IViewPropertiesState State { get; }

        /// <summary>
        /// Does nothing, and shows no dialog, when the command parameter is null or the channel has
        /// no original series to forecast from.
        /// </summary>
        private void ShowEditor(SeriesListInputChannelViewProperties? channelProperties)
        {
            if (channelProperties?.OriginalSeries == null)
            {
                return;
            }

            var vm = m_dialogFactory();
            // The editor starts from the channel's title, source series and current forecast, so
            // it opens showing the existing settings.
            vm.Initialize(channelProperties.Title, channelProperties.OriginalSeries, channelProperties.Forecast);
            // The nullable result is true on confirmation; false or null leaves the channel's
            // forecast exactly as it was.
            var result = m_dialogHost.ShowDialog(vm);

            if (result.HasValue && result.Value)
            {
                // The value and date methods are copied before the observations are rebuilt, so
                // the rebuilt dates below are formatted with the same DateMethod that is stored.
                channelProperties.Forecast.ValueMethod = vm.ValueMethod;
                channelProperties.Forecast.DateMethod = vm.DateMethod;

                // Existing observations are dropped rather than merged, so after confirmation the
                // stored list holds exactly the rows the editor returned, and a confirmed empty
                // editor leaves no observations.
                channelProperties.Forecast.Forecasts.Clear();
                // Dates are stored as invariant strings: an absolute date for PointInTime,
                // otherwise the relative offset, so a value such as 3 is stored as "3" in every
                // culture. Each observation gets a new id, so ids from earlier edits are never
                // reused.
                var forecast = vm.GetForecasts().Select(x => new ForecastObservation
                {
                    ObservationDate = vm.DateMethod == ForecastDateMethod.PointInTime
                                    ? x.AbsoluteObservationDate.ToInvariantString()
                                    : x.RelativeObservationDate.ToString(CultureInfo.InvariantCulture),
                    Value = x.ForecastValue,
                    ChangeSinceDate = x.ValueRelativeDate,
                    Id = Manuscript.CreateChannelId(),
                });
                // The Select is lazy, so new ids are created here while the rows are added, once
                // per editor row.
                channelProperties.Forecast.Forecasts.AddRange(forecast);

                // The notification goes out only after the list is fully replaced, and the
                // channel's last-forecast value is refreshed afterwards from the new observations.
                Requirement.NotifyForecastsChanged(channelProperties);
                channelProperties.UpdateLastForecast();
            }
        }

        /// <summary>
        /// These bindable properties return the matching All* list below, passed through Wrap, each
        /// time they are read.
        /// </summary>
        public static IEnumerable<ValueDescription<MissingValueMethod>> MissingValueMethods => AllMissingValueMethods.Wrap();

        public static IEnumerable<ValueDescription<ToLowerFrequencyConversionMethod>> ToLowerFrequencyConversionMethods => AllToLowerFrequencyConversionMethods.Wrap();

        public static IEnumerable<ValueDescription<ToHigherFrequencyConversionMethod>> ToHigherFrequencyConversionMethods => AllToHigherFrequencyConversionMethods.Wrap();

        public static IEnumerable<ValueDescription<PartialPeriodsToLowerMethod>> PartialPeriodsToLowerMethods => AllPartialPeriodsToLowerMethods.Wrap();

        public static IEnumerable<ValueDescription<CurrencyConversionMethod>> CurrencyConversionMethods => AllCurrencyConversionMethods.Wrap();

        public static IEnumerable<ValueDescription<SeriesListConversionMode>> ConversionModes => AllConversionModes.Wrap();

        /// <summary>
        /// Each entry pairs an enum value with a short title and a longer description; Auto lets
        /// the choice depend on the series properties.
        /// </summary>
        public static IEnumerable<ValueDescription<MissingValueMethod>> AllMissingValueMethods { get; } =
        [
            new (MissingValueMethod.Auto                 , "Automatic"            , "Automatically select method based on series properties"),
            new (MissingValueMethod.None               , "Do not fill in"       , "Leave missing values as null values"),
            new (MissingValueMethod.PreviousValue     , "Previous value"       , "Replace missing values with the previous value"),
            new (MissingValueMethod.NextValue         , "Next value"           , "Replace missing values with the next value"),
            new (MissingValueMethod.LinearInterpolation, "Linear interpolation" , "Replace missing values with a linear interpolation of the previous and next valid value"),
            new (MissingValueMethod.ZeroValue              , "Zero value"           , "Replace missing values with zero"),
        ];

        /// <summary>
        /// Options for converting a series to a lower frequency, from picking one value of the
        /// period to aggregating it or its percentage change.
        /// </summary>
        public static IEnumerable<ValueDescription<ToLowerFrequencyConversionMethod>> AllToLowerFrequencyConversionMethods { get; } =
        [
            new (ToLowerFrequencyConversionMethod.Auto              , "Automatic"                       , "Automatically select method based on series properties"),
            new (ToLowerFrequencyConversionMethod.Average                , "Average"                         , "Use the average value of the period"),
            new (ToLowerFrequencyConversionMethod.First                  , "First"                           , "Use the first value of the period"),
            new (ToLowerFrequencyConversionMethod.Flow                   , "Flow"                            , "Aggregate the value of the period"),
            new (ToLowerFrequencyConversionMethod.Highest                , "Highest"                         , "Use the highest value of the period"),
            new (ToLowerFrequencyConversionMethod.Last                   , "Last"                            , "Use the last value of the period"),
            new (ToLowerFrequencyConversionMethod.Lowest                 , "Lowest"                          , "Use the lowest value of the period"),
            new (ToLowerFrequencyConversionMethod.PercentageChange       , "Percentage change"              , "Aggregate percentage change of the period"),
            new (ToLowerFrequencyConversionMethod.ConditionalPercentageChange, "Percentage change, conditional" , "Aggregate percentage change of the period depending on series properties"),
        ];

        /// <summary>
        /// Options for converting a series to a higher frequency, from interpolation to spreading
        /// or repeating the value across the new periods.
        /// </summary>
        public static IEnumerable<ValueDescription<ToHigherFrequencyConversionMethod>> AllToHigherFrequencyConversionMethods { get; } =
        [
            new (ToHigherFrequencyConversionMethod.Auto                   , "Automatic"                          , "Automatically select method based on series properties"),
            new (ToHigherFrequencyConversionMethod.CubicInterpolation                       , "Cubic interpolation"                , "Use cubic interpolation over the period"),
            new (ToHigherFrequencyConversionMethod.Distribute              , "Distribute"                         , "Distribute the value over the period"),
            new (ToHigherFrequencyConversionMethod.LinearInterpolation                      , "Linear interpolation"               , "Use linear interpolation over the period"),
            new (ToHigherFrequencyConversionMethod.PercentageChange  , "Percentage change"                  , "Distribute percentage change over the period"),
            new (ToHigherFrequencyConversionMethod.ConditionalPercentageChange     , "Percentage change, conditional"     , "Distribute percentage change over the period depending on the series attributes"),
            new (ToHigherFrequencyConversionMethod.Pulse                       , "Pulse"                              , "Sets only the value for the first observation in the period"),
            new (ToHigherFrequencyConversionMethod.QuadraticInterpolation       , "Quadratic distribution"             , "Use quadratic interpolation to distribute the value over the period"),
            new (ToHigherFrequencyConversionMethod.Same                        , "Same"                               , "Use the original value for all periods"),
        ];

        /// <summary>
        /// None (do not extend) comes before Auto on purpose of display order only; reordering changes
        /// what the user sees first.
        /// </summary>
        public static IEnumerable<ValueDescription<PartialPeriodsToLowerMethod>> AllPartialPeriodsToLowerMethods { get; } =
        [
            new (PartialPeriodsToLowerMethod.None  , "Do not extend"   , "Only include full periods of the lower frequency"),
            new (PartialPeriodsToLowerMethod.Auto    , "Automatic"        , "Automatically select method based on series properties"),
            new (PartialPeriodsToLowerMethod.RepeatLastValue       , "Repeat"           , "Use the last (or first) value to extend incomplete periods"),
            new (PartialPeriodsToLowerMethod.FlowCurrentSum         , "Flow"             , "Use the last (or first) partial average to extend incomplete periods"),
            new (PartialPeriodsToLowerMethod.PastRateOfChange , "Rate of change"   , "Use the previous (or next) year's rate of change to extend incomplete periods"),
            new (PartialPeriodsToLowerMethod.Zero         , "Zero"             , "Extend incomplete periods with zeroes"),
        ];

        /// <summary>
        /// Legacy is offered alongside the newer methods, and None skips currency conversion
        /// entirely.
        /// </summary>
        public static IEnumerable<ValueDescription<CurrencyConversionMethod>> AllCurrencyConversionMethods { get; } =
        [
            new (CurrencyConversionMethod.Auto       , "Automatic"        , "Automatically select method based on series properties"),
            new (CurrencyConversionMethod.Legacy  , "Legacy"           , "Use old behavior"),
            new (CurrencyConversionMethod.First           , "First"            , "Use first value in exchange period"),
            new (CurrencyConversionMethod.First5DayMedian , "First 5d median"  , "Use median of first 5 values in exchange period"),
            new (CurrencyConversionMethod.Last            , "Last"             , "Use last value in exchange period"),
            new (CurrencyConversionMethod.Last5DayMedian  , "Last 5d median"   , "Use median of last 5 values in exchange period"),
            new (CurrencyConversionMethod.Average         , "Average"          , "Use the average of the exchange period"),
            new (CurrencyConversionMethod.None            , "None"             , "Do not perform any currency conversion"),
        ];

        /// <summary>
        /// Unlike the other lists, this one is private and exposed only through ConversionModes,
        /// and its two entries carry a title but no description.
        /// </summary>
        private static readonly ValueDescription<SeriesListConversionMode>[] AllConversionModes =
        [
            new(SeriesListConversionMode.AllSeries, "Same settings for all series"),
            new(SeriesListConversionMode.PerSeries, "Separate settings for each series"),
        ];

        /// <summary>
        /// Nullable because it is assigned after construction; ShowEditor calls it directly once an
        /// edit is confirmed.
        /// </summary>
        public SeriesListViewProperties? Requirement { get; set; }
    }
}
