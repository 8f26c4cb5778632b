/*
 * Backs a dialog for editing the forecasts of one series. The dialog shows either a point-in-time
 * grid or a relative-date grid. Initialize fills three row collections: Values with the observed
 * points, ValuesAndForecasts with those same rows plus empty future periods, and
 * RelativeDateForecasts with rows keyed by an integer offset. DateMethod picks which grid is shown
 * and which collection validation and GetForecasts read. ValueMethod and Scale rescale every row
 * through AdjustValues. Paste and delete record undo entries that UndoLastPasteOrDelete replays
 * once. Initialize must run after construction, because Series and ForecastDateMethods stay null
 * until it does.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Numerics;
using ZallaRen.Utilities;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

using Prism.Commands;

namespace Belnetor.MainApp.Documents;

public sealed class ForecastEditorViewModel : WindowViewModelBase<IDialogView<ForecastEditorViewModel>>
{
    /// <summary>
    /// The scale list puts the m_autoValue instance itself first, ahead of fresh copies of the
    /// limited scale list, so later edits to its Description in UpdateAutoDescription act on that
    /// list entry. A null value in the list means automatic scaling.
    /// </summary>
    public ForecastEditorViewModel(IDialogView<ForecastEditorViewModel> view, ILogger logger, IShowHelpTopic showHelp,
        IClipboardAccessor clipboardAccessor)
        : base(view, nameof(ForecastEditorViewModel), showHelp, "forecasteditor")
    {
        m_logger = logger;

        List<ValueDescription<int?>> scaleFactors = new();
        scaleFactors.AddRange(ScaleMapping.LimitedScaleList
                                          .Select(v => new ValueDescription<int?>(v.Value, v.Description))
                                          .Prepend(m_autoValue));

        ScaleFactors = scaleFactors;

        m_clipboardAccessor = clipboardAccessor;

        OkCommand = new DelegateCommand<object?>(Save);
        CancelCommand = new DelegateCommand<object?>(Cancel);
        RemoveAllCommand = new DelegateCommand<object?>(DoRemoveAll);

        // The view reads the commands when it gets its model, so it gets it last.
        View!.Model = this;
    }

#pragma warning disable MA0051 // Method is too long
    /// <summary>
    /// The order matters: rows are populated before DateMethod and ValueMethod are set, because the
    /// ValueMethod setter rescales and rewrites relative dates across the collections. Both setters
    /// act only when the value differs from the current field, so a value equal to the field's
    /// default leaves the initial headers and grid visibilities in place. The cast to
    /// GenesisCalendar throws if the series uses another calendar type.
    /// </summary>
    public void Initialize(string title, Series series, SeriesForecast forecast)
    {
        InputSeriesTitle = title;

        // Keeps only the date methods the series frequency allows, using
        // IsDateMethodValidForFrequency; PointInTime always passes.
        m_forecastDateMethods = AllForecastDateMethods.Where(m => IsDateMethodValidForFrequency(m.Value, ((GenesisCalendar)series.Calendar).Frequency))
                                                      .ToList();
        OnPropertyChanged(nameof(InputSeriesTitle));
        OnPropertyChanged(nameof(ForecastDateMethods));

        PopulateForecastCollection(series, forecast);
        DateMethod = forecast.DateMethod;
        Series = series;
        ValueMethod = forecast.ValueMethod;
    }

    public Series Series { get; private set; } = null!;

    /// <summary>
    /// Replaces the three collections with new instances and raises change notifications, so
    /// bindings drop any rows from a previous call.
    /// </summary>
    private void PopulateForecastCollection(Series series, SeriesForecast forecast)
    {
        Values = [];
        ValuesAndForecasts = [];
        RelativeDateForecasts = [];
        OnPropertyChanged(nameof(Values));
        OnPropertyChanged(nameof(ValuesAndForecasts));
        OnPropertyChanged(nameof(RelativeDateForecasts));

        // Only the scale exponent is kept. For example, a magicScale of 3 gives a scalePow of 1000
        // and a ScaleName from GetScaleName(-3); this same exponent becomes m_automaticScale,
        // which AdjustValues uses while Scale is null.
        NumericalUtilities.SuggestDoubleFormatting(series.Observations, SignificantDigits,
            out int magicScale, out _);

        double scalePow = Math.Pow(10, magicScale);
        m_automaticScale = magicScale;
        ScaleName = NumericalUtilities.GetScaleName(-magicScale);

        // Maps each date to its row so that stored point-in-time forecasts can be attached later.
        // Dictionary.Add throws on a repeated date, and the future loop starts one calendar index
        // past the last observation so its dates follow the observed ones.
        Dictionary<PointInTime, ForecastObservationViewModel> securities = [];

        SeriesCalendar calendar = series.Calendar;

        ObservationValueCollection observationValueCollection = series.Observations;

        int startIndex = observationValueCollection.StartIndex;

        // The observation collection is indexed by calendar index rather than from zero. With a
        // StartIndex of 40 and a Count of 3, the rows come from indices 40, 41 and 42.
        for (int i = 0; i < observationValueCollection.Count; i++)
        {
            int index = startIndex + i;

            PointInTime time = new(calendar.GetTimeFromIndex(index));
            ObservationValue val = observationValueCollection[index];

            // Observed rows start with a NaN forecast, a null relative date and int.MinValue,
            // which marks an unset relative observation date; GetForecasts filters on that marker.
            ForecastObservationViewModel vm = new(m_logger, this, time, val.Value, scalePow, double.NaN, null, int.MinValue, series.Calendar);
            securities.Add(time, vm);

            Values.Add(vm);
            ValuesAndForecasts.Add(vm);
        }

        // When there are no observations, firstCalendarIndex stays 0, so the future rows start at
        // calendar index 0.
        PointInTime? lastObservation = Values.Select(x => x.AbsoluteObservationDate).LastOrDefault();
        int firstCalendarIndex = 0;

        if (lastObservation is not null)
        {
            firstCalendarIndex = lastObservation.GetCalendarIndex(calendar) + 1;
        }

        // Future rows run up to the calendar index of today plus SomeFarYearsCount years, one row
        // per period. A monthly series therefore gets roughly 1200 extra rows, and none at all if
        // that index falls before firstCalendarIndex.
        DateTime someFarDate = DateTime.Today.AddYears(SomeFarYearsCount);
        int maxValidCalendarIndex = calendar.GetIndexFromTime(someFarDate);

        for (int i = firstCalendarIndex; i <= maxValidCalendarIndex; i++)
        {
            PointInTime time = new(calendar.GetTimeFromIndex(i));
            ForecastObservationViewModel vm = new(m_logger, this, time, double.NaN, scalePow, double.NaN, null, int.MinValue, calendar);
            ValuesAndForecasts.Add(vm);
            securities.Add(time, vm);
        }

        // Point-in-time forecasts are parsed with the invariant culture and attached to the row
        // for the same date, which can be an observed row. Any forecast whose date has no row is
        // dropped without notice.
        foreach (ForecastObservation observation in forecast.Forecasts.OrderBy(x => x.ObservationDate, StringNumericComparer.Default))
        {
            if (forecast.DateMethod == ForecastDateMethod.PointInTime)
            {
                PointInTime time = new(observation.ObservationDate!, System.Globalization.CultureInfo.InvariantCulture);

                if (securities.TryGetValue(time, out ForecastObservationViewModel? vm))
                {
                    vm.ForecastValue = observation.Value;
                    vm.ValueRelativeDate = observation.ChangeSinceDate;
                }

                continue;
            }

            // Relative forecasts without a date are skipped. Any other date must be integer text,
            // because int.Parse throws otherwise; that integer becomes the row's
            // RelativeObservationDate.
            if (observation.ObservationDate is null)
            {
                continue;
            }

            ForecastObservationViewModel relativeDateForecast = new(m_logger, this, null, double.NaN, scalePow, observation.Value, observation.ChangeSinceDate, int.Parse(observation.ObservationDate, System.Globalization.CultureInfo.InvariantCulture), calendar);
            RelativeDateForecasts.Add(relativeDateForecast);
        }

        // Add empty rows to start out for easy data paste.
        for (int i = 0; i < ExtraAvailableForecasts; i++)
        {
            // Blank rows carry int.MinValue, so GetForecasts ignores them until the user fills in
            // a relative date.
            ForecastObservationViewModel relativeDateForecast = new(m_logger, this, null, double.NaN, scalePow, double.NaN, null, int.MinValue, calendar);
            RelativeDateForecasts.Add(relativeDateForecast);
        }
    }
#pragma warning restore MA0051 // Method is too long

    public ICommand OkCommand { get; }
    public ICommand CancelCommand { get; }
    public ICommand RemoveAllCommand { get; }

    /// <summary>
    /// The field is assigned before AdjustValues because CanSetScale and IsRelativeAndScaleLess
    /// read the new method. Absolute values make the relative dates read-only and clear them on
    /// every row, and any other method restores each row's saved date. Raising ValueMethod also
    /// refreshes the automatic scale label through the OnPropertyChanged override.
    /// </summary>
    public ForecastValueMethod ValueMethod
    {
        get => m_valueMethod;

        set
        {
            if (m_valueMethod != value)
            {
                m_valueMethod = value;
                OnPropertyChanged(nameof(ValueMethod));
                OnPropertyChanged(nameof(CanSetScale));
                AdjustValues(m_scale);
                ReadOnlyValueRelativeDates = m_valueMethod == ForecastValueMethod.AbsoluteValue;
                UpdateAllValueRelativeDates(ReadOnlyValueRelativeDates);

                switch (value)
                {
                    case ForecastValueMethod.AbsoluteValue:
                        ForecastColumnHeader = "Forecast value";
                        break;

                    case ForecastValueMethod.AbsoluteChange:
                        ForecastColumnHeader = "Forecast difference";
                        break;

                    case ForecastValueMethod.RelativeChange:
                        ForecastColumnHeader = "Forecast percent";
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Union walks each distinct row of both grids once. Clearing a row sets its ValueRelativeDate
    /// to null, and restoring calls the row's own RestoreSavedValueRelativeDate.
    /// </summary>
    private void UpdateAllValueRelativeDates(bool readOnlyValueRelativeDates)
    {
        IEnumerable<ForecastObservationViewModel> all = ValuesAndForecasts.Union(RelativeDateForecasts);

        foreach (ForecastObservationViewModel vm in all)
        {
            if (readOnlyValueRelativeDates)
            {
                vm.ValueRelativeDate = null;
            }
            else
            {
                vm.RestoreSavedValueRelativeDate();
            }
        }
    }

    /// <summary>
    /// PointInTime shows only the point-in-time grid. Each relative method shows the relative grid
    /// and gives its offset column a unit header.
    /// </summary>
    public ForecastDateMethod DateMethod
    {
        get => m_dateMethod;

        set
        {
            if (m_dateMethod != value)
            {
                m_dateMethod = value;
                OnPropertyChanged(nameof(DateMethod));

                if (value == ForecastDateMethod.PointInTime)
                {
                    RelativeDateGridVisibility = Visibility.Collapsed;
                    PointInTimeDateGridVisibility = Visibility.Visible;
                }
                else
                {
                    RelativeDateGridVisibility = Visibility.Visible;
                    PointInTimeDateGridVisibility = Visibility.Collapsed;

                    switch (value)
                    {
                        case ForecastDateMethod.RelativeYearly:
                            RelativeDateColumnHeader = "Years ahead";
                            break;

                        case ForecastDateMethod.RelativeQuarterly:
                            RelativeDateColumnHeader = "Quarters ahead";
                            break;

                        case ForecastDateMethod.RelativeMonthly:
                            RelativeDateColumnHeader = "Months ahead";
                            break;

                        case ForecastDateMethod.RelativeWeekly:
                            RelativeDateColumnHeader = "Weeks ahead";
                            break;
                    }
                }
            }
        }
    }

    public bool ReadOnlyValueRelativeDates
    {
        get => m_readOnlyValueRelativeDates;
        set => UpdateProperty(ref m_readOnlyValueRelativeDates, value);
    }

    public string RelativeDateColumnHeader
    {
        get => m_relativeDateColumnHeader!;
        set => UpdateProperty(ref m_relativeDateColumnHeader, value);
    }

    public string ForecastColumnHeader
    {
        get => m_forecastColumnHeader;
        set => UpdateProperty(ref m_forecastColumnHeader, value);
    }

    public string? InputSeriesTitle { get; private set; }

    public ObservableCollection<ForecastObservationViewModel> Values { get; private set; } = [];
    public ObservableCollection<ForecastObservationViewModel> ValuesAndForecasts { get; private set; } = [];
    public ObservableCollection<ForecastObservationViewModel> RelativeDateForecasts { get; private set; } = [];

    /// <summary>
    /// The result is a lazy LINQ query, so it reflects the rows at the time it is enumerated. In
    /// point-in-time mode it returns every row with a non-NaN forecast, observed rows included; in
    /// relative mode it returns rows whose offset is not int.MinValue.
    /// </summary>
    public IEnumerable<ForecastObservationViewModel> GetForecasts()
    {
        if (DateMethod != ForecastDateMethod.PointInTime)
        {
            return RelativeDateForecasts.Where(x => x.RelativeObservationDate != int.MinValue);
        }

        return ValuesAndForecasts.Where(x => !double.IsNaN(x.ForecastValue));
    }

    public Visibility RelativeDateGridVisibility
    {
        get => m_relativeDateGridVisibility;
        set => UpdateProperty(ref m_relativeDateGridVisibility, value);
    }

    public Visibility PointInTimeDateGridVisibility
    {
        get => m_pointInTimeDateGridVisibility;
        set => UpdateProperty(ref m_pointInTimeDateGridVisibility, value);
    }

    /// <summary>
    /// Pasting starts at startForecast within dataSource and pairs one clipboard line with each row
    /// that follows. Within a row, cells pair with the bound field names, and any extra cells or
    /// fields are ignored. For example, three lines pasted at the fifth row fill rows five to
    /// seven, and nothing is written if startForecast is not in dataSource. Each paste replaces the
    /// undo list, but a null clipboard parse leaves the previous list in place.
    /// </summary>
    public void PasteFromClipboard(ForecastObservationViewModel startForecast,
        IReadOnlyCollection<string> boundSelectedFields, IEnumerable<ForecastObservationViewModel> dataSource)
    {
        IList<IList<string>>? data = ClipboardHelper.ParseClipboardData(m_clipboardAccessor);

        if (data is not null)
        {
            IEnumerable<(ForecastObservationViewModel Item, IList<string> Cells)> items = dataSource.SkipWhile(x => x != startForecast).Zip(data, (v, c) => (Item: v, Cells: c));
            m_undoData = [];

            foreach ((ForecastObservationViewModel forecastObservation, IList<string> pastedData) in items)
            {
                foreach ((string cell, string field) in pastedData.Zip(boundSelectedFields, (c, f) => (c, f)))
                {
                    switch (field)
                    {
                        case nameof(ForecastObservationViewModel.ForecastValue):
                            // The scale-adjusted value is saved because UndoLastPasteOrDelete
                            // writes it back through ScaleAdjustedForecastValue.
                            m_undoData.Add(new UndoData { Data = forecastObservation, FieldName = nameof(ForecastObservationViewModel.ForecastValue), Value = forecastObservation.ScaleAdjustedForecastValue });
                            forecastObservation.SetForecastValueFromString(cell);
                            break;

                        case nameof(ForecastObservationViewModel.ValueRelativeDate):
                            m_undoData.Add(new UndoData { Data = forecastObservation, FieldName = nameof(ForecastObservationViewModel.ValueRelativeDate), Value = forecastObservation.ValueRelativeDate });
                            forecastObservation.SetValueRelativeDateFromString(cell);
                            break;

                        case nameof(ForecastObservationViewModel.RelativeObservationDate):
                            m_undoData.Add(new UndoData { Data = forecastObservation, FieldName = nameof(ForecastObservationViewModel.RelativeObservationDate), Value = forecastObservation.RelativeObservationDate });
                            forecastObservation.SetRelativeObservationDateFromString(cell);
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each pair holds a column name and a row. Both the displayed scale-adjusted column names and
    /// the underlying names map to one of three field names, so undo has only three cases to
    /// handle. Unknown column names are skipped.
    /// </summary>
    public void DeleteSelectedValues(IEnumerable<Pair<string, ForecastObservationViewModel>> selectedValues)
    {
        m_undoData = [];

        foreach (Pair<string, ForecastObservationViewModel> val in selectedValues)
        {
            switch (val.First)
            {
                case nameof(ForecastObservationViewModel.ScaleAdjustedForecastValue):
                case nameof(ForecastObservationViewModel.ForecastValue):
                    m_undoData.Add(new UndoData { Data = val.Second, FieldName = nameof(ForecastObservationViewModel.ForecastValue), Value = val.Second.ScaleAdjustedForecastValue });
                    val.Second.SetForecastValueFromString(null);
                    break;

                case "ScaleAdjustedValueRelativeDate":
                case nameof(ForecastObservationViewModel.ValueRelativeDate):
                    m_undoData.Add(new UndoData { Data = val.Second, FieldName = nameof(ForecastObservationViewModel.ValueRelativeDate), Value = val.Second.ValueRelativeDate });
                    val.Second.DeleteRelativeDate();
                    break;

                case "ScaleAdjustedRelativeObservationDate":
                case nameof(ForecastObservationViewModel.RelativeObservationDate):
                    m_undoData.Add(new UndoData { Data = val.Second, FieldName = nameof(ForecastObservationViewModel.RelativeObservationDate), Value = val.Second.RelativeObservationDate });
                    val.Second.SetRelativeObservationDateFromString(null);
                    break;
            }
        }
    }

    /// <summary>
    /// Replays the saved values in the order they were recorded. The list is then discarded, so
    /// only one undo is possible per paste or delete.
    /// </summary>
    public void UndoLastPasteOrDelete()
    {
        if (m_undoData is null)
        {
            return;
        }

        foreach (UndoData undoData in m_undoData)
        {
            switch (undoData.FieldName)
            {
                case nameof(ForecastObservationViewModel.ForecastValue):
                    // The unboxing casts must match the runtime types stored in UndoData.Value:
                    // double, PointInTime? or int.
                    undoData.Data!.ScaleAdjustedForecastValue = (double)undoData.Value!;
                    break;

                case nameof(ForecastObservationViewModel.ValueRelativeDate):
                    undoData.Data!.ValueRelativeDate = (PointInTime?)undoData.Value;
                    break;

                case nameof(ForecastObservationViewModel.RelativeObservationDate):
                    undoData.Data!.RelativeObservationDate = (int)undoData.Value!;
                    break;
            }
        }

        m_undoData = null;
    }

    /// <summary>
    /// This is true even when the last delete recorded nothing, because the list is then empty
    /// rather than null.
    /// </summary>
    public bool CanUndo => m_undoData is not null;

    /// <summary>
    /// True only while ValidateAllRows runs; the finally block resets it even if IsValid throws.
    /// </summary>
    public bool IsDoingRowValidation { get; set; }

    /// <summary>
    /// Only the collection that matches the current date method is checked. Every invalid row gets
    /// NotifyAllChanged, not just the first, so each one refreshes its bindings.
    /// </summary>
    private bool ValidateAllRows()
    {
        IsDoingRowValidation = true;

        try
        {
            IEnumerable<ForecastObservationViewModel> invalidVms;

            if (DateMethod != ForecastDateMethod.PointInTime)
            {
                invalidVms = RelativeDateForecasts.Where(x => !x.IsValid());
            }
            else
            {
                invalidVms = ValuesAndForecasts.Where(x => !x.IsValid());
            }

            bool allValid = true;

            foreach (ForecastObservationViewModel vm in invalidVms)
            {
                allValid = false;
                vm.NotifyAllChanged();
            }

            return allValid;
        }
        finally
        {
            IsDoingRowValidation = false;
        }
    }

    /// <summary>
    /// The dialog closes with a true result only when every checked row is valid; otherwise it
    /// stays open.
    /// </summary>
    private void Save(object? notUsed)
    {
        if (ValidateAllRows())
        {
            Close(true);
        }
    }

    private void Cancel(object? notUsed)
    {
        Close(false);
    }

    private void Close(bool dialogResult)
    {
        View!.Close(dialogResult);
    }

    /// <summary>
    /// Clears both grids, and Values is covered because its rows are also in ValuesAndForecasts. No
    /// undo entry is recorded.
    /// </summary>
    private void DoRemoveAll(object? ignored)
    {
        foreach (ForecastObservationViewModel availableForecastsViewModel in ValuesAndForecasts)
        {
            availableForecastsViewModel.ClearFields();
        }
        foreach (ForecastObservationViewModel availableForecastsViewModel in RelativeDateForecasts)
        {
            availableForecastsViewModel.ClearFields();
        }
    }

    /// <summary>
    /// A null Scale means automatic scaling from m_automaticScale; any other value is a base-10
    /// exponent with its sign flipped.
    /// </summary>
    public int? Scale
    {
        get => m_scale;

        set
        {
            if (m_scale != value)
            {
                m_scale = value;
                OnPropertyChanged(nameof(Scale));
                AdjustValues(m_scale);
            }
        }
    }

    /// <summary>
    /// With relative change the scale is forced to 0, which gives a factor of 1, so percentages are
    /// never rescaled. Otherwise a Scale of 3 gives 10^-3 = 0.001, and null gives
    /// 10^m_automaticScale. For example, an automatic exponent of 3 gives 1000, which matches what
    /// PopulateForecastCollection used.
    /// </summary>
    private void AdjustValues(int? scale)
    {
        if (IsRelativeAndScaleLess || !CanSetScale)
        {
            scale = 0;
        }

        const double baseTen = 10;
        int? actualScale = scale == null ? null : -scale;

        double scalePow = Math.Pow(baseTen, actualScale ?? m_automaticScale);

        ValuesAndForecasts.ForEach(a => { a.ChangeScale(scalePow); });
        RelativeDateForecasts.ForEach(a => { a.ChangeScale(scalePow); });
    }

    public string? ScaleName
    {
        get => m_scaleName;

        private set
        {
            if (value != m_scaleName)
            {
                m_scaleName = value;
                OnPropertyChanged(nameof(ScaleName));
            }
        }
    }

    /// <summary>
    /// Scaling is offered for absolute values and differences but not for percentages.
    /// </summary>
    public bool CanSetScale => ValueMethod != ForecastValueMethod.RelativeChange;

    /// <summary>
    /// Any change notification for ScaleName or ValueMethod that passes through here rebuilds the
    /// label of the automatic scale entry.
    /// </summary>
    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);

        if (e.PropertyName is nameof(ScaleName) or nameof(ValueMethod))
        {
            UpdateAutoDescription();
        }
    }

    /// <summary>
    /// The label shows the scale name in brackets. It falls back to "(none)" when no name exists,
    /// or when relative change with automatic scale forces a factor of 1.
    /// </summary>
    private void UpdateAutoDescription()
    {
        if (!string.IsNullOrEmpty(ScaleName) && !IsRelativeAndScaleLess)
        {
            m_autoValue.Description = "Automatic (" + ScaleName + ")";
        }
        else
        {
            m_autoValue.Description = "Automatic (none)";
        }
    }

    public IEnumerable<ValueDescription<int?>> ScaleFactors { get; }

    // Real data is shown unscaled, so this is only needed as an extra check for relative changes,
    // e.g. 0.5 - 0.2 shouldn't have 100% change.
    private bool IsRelativeAndScaleLess => ValueMethod == ForecastValueMethod.RelativeChange && m_scale is null;

    public IEnumerable<ValueDescription<ForecastValueMethod>> ForecastValueMethods => AllForecastValueMethods.Wrap();

    /// <summary>
    /// This stays null until Initialize fills it for the current series.
    /// </summary>
    public IEnumerable<ValueDescription<ForecastDateMethod>> ForecastDateMethods => m_forecastDateMethods!;

    private static readonly ValueDescription<ForecastValueMethod>[] AllForecastValueMethods =
    [
        new(ForecastValueMethod.AbsoluteValue, "Absolute values", "Enter forecasts as absolute values"),
        new(ForecastValueMethod.AbsoluteChange, "Differences", "Enter forecasts as absolute differences relative other values"),
        new(ForecastValueMethod.RelativeChange, "Percentages", "Enter forecasts as percent changes relative other values")
    ];

    private static readonly ValueDescription<ForecastDateMethod>[] AllForecastDateMethods =
    [
        new(ForecastDateMethod.PointInTime, "Point in time", "Observation dates for forecasts are absolute points in time"),

        new(ForecastDateMethod.RelativeYearly, "Relative yearly",
            "Observation dates for forecasts are number of years since " +
            "previous forecast or value"),

        new(ForecastDateMethod.RelativeQuarterly, "Relative quarterly",
            "Observation dates for forecasts are number of quarters since " +
            "previous forecast or value"),

        new(ForecastDateMethod.RelativeMonthly, "Relative monthly",
            "Observation dates for forecasts are number of months since " +
            "previous forecast or value"),

        new(ForecastDateMethod.RelativeWeekly, "Relative weekly",
            "Observation dates for forecasts are number of weeks since " +
            "previous forecast or value"),
    ];

    /// <summary>
    /// This relies on the ordering of SeriesCalendarFrequency. A relative method is offered only
    /// when the series frequency compares at or above the matching frequency, and an unknown method
    /// is never offered.
    /// </summary>
    private static bool IsDateMethodValidForFrequency(ForecastDateMethod dateMethod, SeriesCalendarFrequency frequency)
    {
        return dateMethod switch
        {
            ForecastDateMethod.PointInTime => true,
            ForecastDateMethod.RelativeYearly => frequency >= SeriesCalendarFrequency.Annual,
            ForecastDateMethod.RelativeQuarterly => frequency >= SeriesCalendarFrequency.Quarterly,
            ForecastDateMethod.RelativeMonthly => frequency >= SeriesCalendarFrequency.Monthly,
            ForecastDateMethod.RelativeWeekly => frequency >= SeriesCalendarFrequency.Weekly,
            _ => false
        };
    }

    /// <summary>
    /// Records one field change. FieldName is one of the three names that UndoLastPasteOrDelete
    /// switches on, and Value holds the boxed old value.
    /// </summary>
    private sealed class UndoData
    {
        public string? FieldName { get; set; }
        public ForecastObservationViewModel? Data { get; set; }
        public object? Value { get; set; }
    }

    private const int SignificantDigits = 14;    // Use all available precision.
    /// <summary>
    /// The number of years past today through which empty point-in-time rows are created.
    /// </summary>
    private const int SomeFarYearsCount = 100;
    /// <summary>
    /// The number of blank relative-date rows appended for pasting.
    /// </summary>
    private const int ExtraAvailableForecasts = 100;

    private readonly ILogger m_logger;
    private readonly ObservableCollection<ValueDescription<int?>> m_scaleFactors = [];
    private readonly IClipboardAccessor m_clipboardAccessor;
    private ForecastValueMethod m_valueMethod;
    private ForecastDateMethod m_dateMethod;
    private List<ValueDescription<ForecastDateMethod>>? m_forecastDateMethods;
    private Visibility m_pointInTimeDateGridVisibility;
    private List<UndoData>? m_undoData;
    private string? m_relativeDateColumnHeader;
    private int? m_scale;
    private string? m_scaleName;
    /// <summary>
    /// The exponent from SuggestDoubleFormatting, used by AdjustValues while Scale is null.
    /// </summary>
    private int m_automaticScale;
    private readonly ValueDescription<int?> m_autoValue = new(null, "Automatic");
    /// <summary>
    /// Starts as true, which matches the default header "Forecast value" used for absolute values.
    /// </summary>
    private bool m_readOnlyValueRelativeDates = true;
    private Visibility m_relativeDateGridVisibility = Visibility.Collapsed;
    private string m_forecastColumnHeader = "Forecast value";
}
