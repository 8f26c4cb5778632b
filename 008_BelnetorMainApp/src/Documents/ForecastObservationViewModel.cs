/*
 * Backs one editable row of a forecast editor: an absolute observation date, an optional relative
 * offset, an optional value relative date with a one-step undo copy, and a forecast number stored
 * unscaled but shown and entered multiplied by a scale. The string setters parse user text in the
 * current culture and fall back to unset markers: int.MinValue for the offset, NaN for the
 * forecast, null for the date. Validation runs through the IDataErrorInfo indexer, which reads the
 * parent editor's date method, series and sibling rows, and IsValid combines three of its column
 * checks.
 */
using System;
using System.Globalization;
using System.Linq;
using ZallaRen.Analytics;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Numerics;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    using System.ComponentModel;

    /// <summary>
    /// The forecast observation view model.
    /// </summary>
    public sealed class ForecastObservationViewModel : ViewModelBase, IDataErrorInfo
    {
        #region Fields
        private readonly ILogger m_logger;
        private readonly SeriesCalendar m_calendar;
        /// <summary>
        /// int.MinValue marks an unset offset; the string setter and ClearFields write it, and
        /// validation and ShowCueBanner test for it.
        /// </summary>
        private int m_relativeObservationDate;
        private PointInTime m_valueRelativeDate;
        /// <summary>
        /// Holds the last non-null ValueRelativeDate replaced through the setter, so
        /// RestoreSavedValueRelativeDate can put it back; DeleteRelativeDate and ClearFields drop
        /// it so nothing is restored afterwards.
        /// </summary>
        private PointInTime m_valueRelativeDateSaved;
        /// <summary>
        /// Stored unscaled, with NaN meaning no forecast; ScaleAdjustedForecastValue multiplies it
        /// by m_scale for display.
        /// </summary>
        private double m_forecastValue;

        private double m_value;
        /// <summary>
        /// Multiplier between stored and displayed numbers for both Value and the forecast; it
        /// changes only through ChangeScale.
        /// </summary>
        private double m_scale;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ForecastObservationViewModel"/> class.
        /// </summary>
        /// <param name="parent">
        /// The parent.
        /// </param>
        /// <param name="observationDate">
        /// The observation date.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="forecast">
        /// The forecast.
        /// </param>
        /// <param name="valueDate">
        /// The value date.
        /// </param>
        /// <param name="relativeObservationDate">
        /// The relative observation date.
        /// </param>
        /// <param name="calendar">
        /// The calendar.
        /// </param>
        public ForecastObservationViewModel(ILogger logger, ForecastEditorViewModel parent, PointInTime observationDate, double value, double scale, double forecast, PointInTime valueDate, int relativeObservationDate, SeriesCalendar calendar)
        {
            // Fields are assigned directly, so no change notifications are raised during
            // construction.
            this.m_logger = logger;
            this.Parent = parent; 
            this.AbsoluteObservationDate = observationDate;
            this.m_relativeObservationDate = relativeObservationDate;
            this.m_valueRelativeDate = valueDate;
            this.m_forecastValue = forecast;
            this.m_value = value;
            this.m_scale = scale;
            this.m_calendar = calendar;
        }

        #endregion

        /// <summary>
        /// Stored numbers stay as they are; only the scaled views are notified so bound cells
        /// redisplay, e.g. a forecast of 2.5 shown as 2500 at scale 1000 shows as 25 at scale 10.
        /// </summary>
        public void ChangeScale(double newScale)
        {
            m_scale = newScale;
            
            OnPropertyChanged(nameof(this.ScaledValue));
            OnPropertyChanged(nameof(this.ScaleAdjustedForecastValue));
            
        }
        #region Public properties
        public ForecastEditorViewModel Parent { get; }

        /// <summary>
        /// Gets the absolute observation date.
        /// </summary>
        public PointInTime AbsoluteObservationDate { get; }

        /// <summary>
        /// Gets the absolute observation date formatted.
        /// </summary>
        public string AbsoluteObservationDateFormatted
        {
            get
            {
                if (this.AbsoluteObservationDate == null)
                {
                    return string.Empty;
                }

                // The date is first mapped to its index in this row's calendar, because the
                // formatter works on calendar indexes.
                var absoluteIndex = this.AbsoluteObservationDate.GetCalendarIndex(this.m_calendar, false);
                return SeriesCalendarFormatter.FormatPointInTime(CultureInfo.CurrentCulture, null, this.m_calendar, absoluteIndex);
            }
        }

        /// <summary>
        /// Gets or sets the relative observation date.
        /// </summary>
        public int RelativeObservationDate
        {
            get => this.m_relativeObservationDate;
            set
            {
                // Changing the offset also changes ShowCueBanner, so both are notified; writing
                // the same value raises nothing.
                if (this.m_relativeObservationDate != value)
                {
                    this.m_relativeObservationDate = value;
                    this.OnPropertyChanged("RelativeObservationDate");
                    this.OnPropertyChanged("ShowCueBanner");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value relative date.
        /// </summary>
        public PointInTime ValueRelativeDate
        {
            get => this.m_valueRelativeDate;
            set
            {
                if (this.m_valueRelativeDate != value)
                {
                    // A null date is never saved, so clearing and then restoring brings back the
                    // last real date rather than null.
                    if (this.m_valueRelativeDate != null)
                    {
                        this.m_valueRelativeDateSaved = this.m_valueRelativeDate;
                    }

                    this.m_valueRelativeDate = value;
                    this.OnPropertyChanged("ValueRelativeDate");
                }
            }
        }

        /// <summary>
        /// The forecast
        /// </summary>
        public double ForecastValue
        {
            get => this.m_forecastValue;
            set
            {
                // The approximate comparison avoids notifications for tiny floating-point
                // differences.
                if (!NumericalUtilities.AreValuesApproximatelyEqual(this.m_forecastValue, value))
                {
                    this.m_forecastValue = value;
                    this.OnPropertyChanged("ForecastValue");
                    this.OnPropertyChanged("ShowCueBanner");
                }
            }
        }

        public double ScaleAdjustedForecastValue
        {
            // Example: stored 2.5 with scale 1000 reads as 2500; writing 3000 stores 3000 / 1000 =
            // 3.
            get => this.m_forecastValue * m_scale;
            set
            {
                // Compares in displayed units; a change also notifies the raw ForecastValue and
                // ShowCueBanner, since both depend on the stored number.
                if (!NumericalUtilities.AreValuesApproximatelyEqual(ScaleAdjustedForecastValue, value))
                {
                    this.m_forecastValue = value / m_scale;
                    this.OnPropertyChanged(nameof(ScaleAdjustedForecastValue));
                    this.OnPropertyChanged("ForecastValue");
                    this.OnPropertyChanged("ShowCueBanner");
                }
            }
        }


        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public double Value
        {
            get => this.m_value;
            set => UpdateProperty(ref m_value, value);
        }

        /// <summary>
        /// Read-only view of Value in display units; ChangeScale raises its change.
        /// </summary>
        public double ScaledValue => m_value * m_scale;

        /// <summary>
        /// Gets a value indicating whether show cue banner.
        /// </summary>
        public bool ShowCueBanner => !double.IsNaN(ForecastValue) || RelativeObservationDate != int.MinValue;
        #endregion

        /// <summary>
        /// Sets the forecast value from string.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        public void SetForecastValueFromString(string value)
        {
             // Text is read in scaled units with the current culture, allowing exponents and group
             // separators, e.g. "1,500" in an English culture at scale 1000 stores 1.5; text that
             // fails to parse, including empty text, becomes NaN, meaning no forecast.
             ScaleAdjustedForecastValue = double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out var forecastValue)
                                          ? forecastValue : double.NaN;
        }

        public void DeleteRelativeDate()
        {
            // Going through the setter saves the old date as the undo copy, so that copy is
            // cleared right after to make the deletion final.
            this.ValueRelativeDate = null;
            m_valueRelativeDateSaved = null;
        }
        
        /// <summary>
        /// Sets the value relative date from string.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        public void SetValueRelativeDateFromString(string value)
        {
            // Each of the three parse failures clears the date and logs a warning instead of
            // throwing; because the setter is used, the previous date survives as the undo copy.
            try
            {
                this.ValueRelativeDate = new PointInTime(value, CultureInfo.CurrentCulture);
            }
            catch (ArgumentOutOfRangeException e)
            {
                this.ValueRelativeDate = null;
                m_logger.LogWarning(e, "Invalid relative date string.");
            }
            catch (OverflowException e)
            {
                this.ValueRelativeDate = null;
                m_logger.LogWarning(e, "Invalid relative date string.");
            }
            catch (FormatException e)
            {
                this.ValueRelativeDate = null;
                m_logger.LogWarning(e, "Invalid relative date string.");
            }
        }

        /// <summary>
        /// Sets the relative observation date from string.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        public void SetRelativeObservationDateFromString(string value)
        {
            // Unparseable text, including empty text, becomes int.MinValue, the unset marker.
            this.RelativeObservationDate = int.TryParse(value, NumberStyles.Integer, CultureInfo.CurrentCulture, out var date) ? date : int.MinValue;
        }

        /// <summary>
        /// The restore saved value relative date.
        /// </summary>
        public void RestoreSavedValueRelativeDate()
        {
            // Restoring is one step: the setter saves the date being replaced, but the next line
            // discards that copy, so a second restore does nothing.
            if (this.m_valueRelativeDateSaved != null)
            {
                this.ValueRelativeDate = this.m_valueRelativeDateSaved;
                this.m_valueRelativeDateSaved = null;
            }
        }

        public void ClearFields()
        {
            // Resets every field to its unset marker; both forecast setters are used so the scaled
            // and raw forms are notified, and the undo copy is dropped last because setting
            // ValueRelativeDate to null saves the current date.
            this.RelativeObservationDate = int.MinValue;
            this.ScaleAdjustedForecastValue = double.NaN;
            this.ForecastValue = double.NaN;
            this.ValueRelativeDate = null;
            m_valueRelativeDateSaved = null;
        }
        /// <summary>
        /// The notify all changed.
        /// </summary>
        public void NotifyAllChanged()
        {
            // A null property name tells WPF bindings that every property changed.
            this.OnPropertyChanged(new PropertyChangedEventArgs(null));
        }

        /// <summary>
        /// The is valid.
        /// </summary>
        /// <returns>true if valid.
        /// </returns>
        public bool IsValid()
        {
            // Each column check returns an empty string when valid, so the concatenation is empty
            // only when all three pass; the forecast is checked under its scaled name.
            return string.IsNullOrEmpty(this["RelativeObservationDate"] + this["ScaleAdjustedForecastValue"] + this["ValueRelativeDate"]);
        }

        /// <summary>
        /// Gets the error message for the property with the given name.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                // The value relative date may not fall after this row's absolute observation date
                // in the row's calendar; an equal index passes.
                if (columnName == "ValueRelativeDate" && this.AbsoluteObservationDate != null &&
                    this.ValueRelativeDate != null &&
                    this.ValueRelativeDate.GetCalendarIndex(this.m_calendar, false)
                    > this.AbsoluteObservationDate.GetCalendarIndex(this.m_calendar, false))
                {
                    return "The value relative date must be before the observation date for the forecast";
                }

                if (columnName == "RelativeObservationDate")
                {
                    // The limits equal 100 years in each unit: 100 years, 4 × 100 quarters, 12 ×
                    // 100 months, 52 × 100 weeks; other date methods get no range check here, and
                    // an unset offset is skipped.
                    if (this.RelativeObservationDate != int.MinValue)
                    {
                        switch (this.Parent.DateMethod)
                        {
                            case ForecastDateMethod.RelativeYearly:

                                if (Math.Abs(this.RelativeObservationDate) > 100)
                                {
                                    return "Years must be between +- 100";
                                }

                                break;
                            case ForecastDateMethod.RelativeQuarterly:
                                if (Math.Abs(this.RelativeObservationDate) > 400)
                                {
                                    return "Quarters must be between +- 400";
                                }

                                break;
                            case ForecastDateMethod.RelativeMonthly:
                                if (Math.Abs(this.RelativeObservationDate) > 1200)
                                {
                                    return "Months must be between +- 1200";
                                }

                                break;
                            case ForecastDateMethod.RelativeWeekly:
                                if (Math.Abs(this.RelativeObservationDate) > 5200)
                                {
                                    return "Weeks must be between +- 5200";
                                }
                                break;
                        }
                     }
                    }
                    
                

                // The remaining checks apply only to relative date methods, where a row must have
                // both an offset and a forecast or neither.
                if (this.Parent.DateMethod != ForecastDateMethod.PointInTime)
                {
                    if (columnName == "ValueRelativeDate" && this.RelativeObservationDate != int.MinValue &&
                        this.ValueRelativeDate != null && !this.ValueRelativeDate.IsEmpty)
                    {
                        
                        // Offsets are measured from the absolute date of the parent's last value,
                        // converted back to a time in the series calendar; with no values the
                        // check is skipped.
                        var calendar = this.Parent.Series.Calendar;
                        var first = this.Parent.Values.LastOrDefault();
                        if (first != null)
                        {
                            var baseDate = calendar.GetTimeFromIndex(first.AbsoluteObservationDate.GetCalendarIndex(calendar, false));

                            // Example: if ForecastConverter puts offset 3 at index 123 and the
                            // value relative date sits at 124, the date lies after the forecast
                            // and fails.
                            var relativeObservationIndex = ForecastConverter.GetRelativeObservationIndex(baseDate, this.RelativeObservationDate, calendar, this.Parent.DateMethod);
                            var valueRelativeDateIndex = this.ValueRelativeDate.GetCalendarIndex(calendar, false);
                            
                            if (valueRelativeDateIndex > relativeObservationIndex)
                            {
                                return
                                    "The value relative date must be before the observation date for the forecast";
                            }

                            // Collects the target indexes of rows listed before this one;
                            // TakeWhile stops at this row or at the first row without an offset,
                            // so later rows never count.
                            var relativeDateIndexes
                                = this.Parent.RelativeDateForecasts.TakeWhile(x => x != this && x.RelativeObservationDate != int.MinValue).Select(
                                    f => ForecastConverter.GetRelativeObservationIndex(baseDate, f.RelativeObservationDate, calendar, this.Parent.DateMethod));

                            // A value relative date must point at an observed value or at an
                            // earlier forecast in this list; a missing observation with no earlier
                            // forecast at that index fails.
                            if (this.Parent.Series.Observations[valueRelativeDateIndex].IsMissing && !relativeDateIndexes.Contains(valueRelativeDateIndex))
                            {
                                return
                                    "There is no previous value or forecast for the value relative date";
                            }
                        }
                    }

                    if (columnName == "RelativeObservationDate")
                    {
                        // A forecast without an offset is reported under the offset column.
                        if (!double.IsNaN(this.ForecastValue) && this.RelativeObservationDate == int.MinValue)
                        {
                            return
                                "You must specify the relative observation date";
                        }
                    }

                    if (columnName == "ScaleAdjustedForecastValue")
                    {
                        // An offset without a forecast is reported under the forecast column.
                        if (this.RelativeObservationDate != int.MinValue && double.IsNaN(this.ForecastValue))
                        {
                            return
                                "You must specify the forecast value";
                        }
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// No object-level error is reported; all messages come from the per-column indexer.
        /// </summary>
        public string Error => string.Empty;
    }
}
