/*
 * Holds a forecast channel's settings for display, along with the series the forecast applies to.
 * It also keeps two display strings: the point in time of the series' last valid observation and
 * of the last converted forecast point, both formatted in the current culture from the series
 * calendar. Setting Series recomputes both strings and raises change notifications.
 * UpdateLastForecast is public, so callers can refresh the forecast string on its own. The
 * constructor subscribes to PreferForecasts changes on Forecast, so bindings to the pass-through
 * property refresh too.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using ZallaRen.AnalyticsProperties.Analyses.Forecast;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Analytics;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    public sealed class ForecastChannelViewProperties
        : ForecastChannelProperties, IStandardChannelView, IListChannel
    {
        private string m_description;
        private string m_descriptionWithListInfo;
        private string m_lastObservation;
        private string m_lastForecast;
        private Series m_series;
        private bool m_hasInputError;

        public ForecastChannelViewProperties()
        {
            // Forecast is dereferenced here, so it must be non-null by the time this constructor
            // body runs.
            Forecast.Observe(nameof(Forecast.PreferForecasts), ReportChangedPreferForecasts);

            // Ends the constructor body; the local function below runs only as the subscription
            // callback.
            return;

            // As PreferForecasts is a pass-through property, need to manually notify changes of Forecast to make content
            //  controls bound to PreferForecasts update.
            void ReportChangedPreferForecasts()
            {
                OnPropertyChanged(nameof(PreferForecasts));

                // This is necessary so that window displaying ForecastChannelViewProperties refreshes when
                //  PreferForecasts changes.
                OnPropertyChanged(nameof(Forecast));
            }
        }

        /// <summary>
        /// The series the forecast is applied to and from which the last observation is taken.
        /// </summary>
        public Series Series
        {
            get { return m_series; }
            set
            {
                // Assigning the same series again does nothing, so no recomputation or
                // notifications happen.
                if (m_series != value)
                {
                    m_series = value;
                    OnPropertyChanged(nameof(Series));

                    // A null series, or one with no valid observation, leaves no index to format,
                    // so LastObservation becomes null.
                    if (m_series != null &&
                        ForecastConverter.TryGetIndexOfLastValidValue(m_series.Observations, out var lastObservationIndex))
                    {
                        LastObservation = SeriesCalendarFormatter.FormatPointInTime(
                            CultureInfo.CurrentCulture, null, m_series.Calendar, lastObservationIndex);
                    }
                    else
                    {
                        LastObservation = null;
                    }

                    // The last forecast depends on the series calendar and observations, so it is
                    // recomputed on every series change.
                    UpdateLastForecast();
                    OnPropertyChanged(nameof(HasSeriesData));
                }
            }
        }

        /// <summary>
        /// Gets whether we have a series or not, doesn't matter if the series is empty.
        /// </summary>
        public bool HasSeriesData => m_series != null;

        public string LastObservation
        {
            get => m_lastObservation;
            set => UpdateProperty(ref m_lastObservation, value);
        }

        public string LastForecast
        {
            get => m_lastForecast;
            set => UpdateProperty(ref m_lastForecast, value);
        }

        public bool PreferForecasts
        {
            get { return Forecast.PreferForecasts; }
            set { Forecast.PreferForecasts = value; }
        }

        public void UpdateLastForecast()
        {
            if (m_series != null)
            {
                // The forecasts are converted into points on the series calendar, using the
                // forecast's date and value methods.
                var converter = new ForecastConverter(Forecast);
                // ToList materialises the conversion once, so Any and Last below do not enumerate
                // it twice.
                var convertedForecast = converter.ConvertToObservations(Forecast.Forecasts, m_series.Calendar,
                    m_series.Observations, Forecast.DateMethod, Forecast.ValueMethod).ToList();

                if (convertedForecast.Any())
                {
                    // Only the point in time (Item1) of the final converted pair is formatted; if
                    // the conversion yields three points, the third one's time is shown.
                    var lastObservation = convertedForecast.Select(x => x.Item1).Last();
                    LastForecast = SeriesCalendarFormatter.FormatPointInTime(CultureInfo.CurrentCulture, null,
                        Series.Calendar, lastObservation);
                }
                else
                {
                    // Forecasts that convert to no points leave nothing to show.
                    LastForecast = null;
                }
            }
            else
            {
                LastForecast = null;
            }
        }

        #region Channel system

        public string AnalysisChannelId { get; set; }

        public string Description
        {
            get => m_description;
            set => UpdateProperty(ref m_description, value);
        }

        public string DescriptionWithListInfo
        {
            // Falls back to Description until list-specific text is set; assigning null restores
            // the fallback.
            get => m_descriptionWithListInfo ?? m_description;
            set => UpdateProperty(ref m_descriptionWithListInfo, value);
        }

        public bool HasInputError
        {
            get => m_hasInputError;
            set => UpdateProperty(ref m_hasInputError, value);
        }

        /// <summary>
        /// Created once per instance with no setter, so callers change its contents rather than
        /// replace it.
        /// </summary>
        public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();

        /// <summary>
        /// The IListChannel members here are explicit implementations that forward to same-named
        /// members of this object.
        /// </summary>
        bool IListChannel.IsList
        {
            get => IsList;
            set => IsList = value;
        }

        string IListChannel.ListId
        {
            get => ListId;
            set => ListId = value;
        }

        bool IListChannel.IsExpanded
        {
            get => IsExpanded;
            set => IsExpanded = value;
        }

        bool IListChannel.IsCustom
        {
            get => IsCustom;
            set => IsCustom = value;
        }

        /// <summary>
        /// Exposed read-only through the interface.
        /// </summary>
        bool IListChannel.LoadPropertiesFromList => LoadPropertiesFromList;

        string IListChannel.SortString
        {
            get => SortString;
            set => SortString = value;
        }

        #endregion
    }
}
