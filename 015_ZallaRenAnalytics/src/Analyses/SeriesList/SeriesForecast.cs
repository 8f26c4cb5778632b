/*
 * Groups the forecast observations of a series with the methods used to read their values and
 * dates, and a flag saying whether forecasts take precedence.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System.Collections.Generic;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public class SeriesForecast : PropertyChangedBase
    {
        private bool m_preferForecasts;

        public SeriesForecast()
        {
            // Created once here, and because the property has no setter, the same list lives as
            // long as the object.
            Forecasts = new List<ForecastObservation>();
        }

        [ManuscriptChannelsProperty]
        public List<ForecastObservation> Forecasts { get; }

        [ManuscriptProperty("The value method", Default = ForecastValueMethod.AbsoluteValue)]
        public ForecastValueMethod ValueMethod { get; set; }

        [ManuscriptProperty("The date method.", Default = ForecastDateMethod.PointInTime)]
        public ForecastDateMethod DateMethod { get; set; }

        [ManuscriptProperty("Forecast value preference", Default = false)]
        public bool PreferForecasts
        {
            get
            {
                return m_preferForecasts;
            }
            set
            {
                UpdateProperty(ref m_preferForecasts, value);
            }
        }

        public bool HasForecasts
        {
            // Reflects the current count; because a plain List raises no notifications, no change
            // notification accompanies a change in this value.
            get { return Forecasts.Count > 0; }
        }
    }
}
