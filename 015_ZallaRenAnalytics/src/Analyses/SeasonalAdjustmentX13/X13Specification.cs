using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13;

/// <summary>
/// The input of one x13as run: the series and the settings, written as an x13as spec file by
/// <see cref="Spec"/>. <see cref="SpecOutputInvariant"/> is the same run with a neutral title and
/// every component saved, so results can be shared whatever the title and the output channels.
/// </summary>
public sealed record X13Specification
{
    /// <summary>
    /// The value that x13as reads as a missing observation.
    /// </summary>
    private const double MissingCode = -99999;

    public string? Title { get; set; }

    public Series? Series { get; set; }

    public string? InputChannelId { get; set; }

    public X13Method AdjustmentMethod { get; set; }

    public bool IsAdjustmentMethodAuto { get; set; }

    public bool GenerateTrendSeries { get; set; }

    public bool GenerateSeasonalComponentSeries { get; set; }

    public bool GenerateIrregularComponentSeries { get; set; }

    public bool AutoARIMA { get; set; }

    public bool AutoTradingDay { get; set; }

    public bool AutoEaster { get; set; }

    public bool AutoOutlier { get; set; }

    public bool ConstantRegression { get; set; }

    public bool IsStockSeries { get; set; }

    public IReadOnlyList<HolidayRegressor>? Holidays { get; set; }

    /// <summary>
    /// Gets the spec file for this run.
    /// </summary>
    public string Spec => BuildSpec(Title ?? string.Empty, GenerateTrendSeries, GenerateSeasonalComponentSeries, GenerateIrregularComponentSeries);

    /// <summary>
    /// Gets the spec file that gives the same figures whatever the title and the wanted outputs.
    /// </summary>
    public string SpecOutputInvariant => BuildSpec("x13", true, true, true);

    public string Hash => ComputeHash(Spec);

    public string HashOutputInvariant => ComputeHash(SpecOutputInvariant);

    /// <summary>
    /// Returns a new dictionary of the settings, for usage reports and cache keys.
    /// </summary>
    public Dictionary<string, object>? GetSettingsDictionary()
    {
        var settings = new Dictionary<string, object>
        {
            ["method"] = AdjustmentMethod.ToString(),
            ["mode"] = IsAdjustmentMethodAuto ? "auto" : "manual",
            ["arima"] = AutoARIMA,
            ["tradingday"] = AutoTradingDay,
            ["easter"] = AutoEaster,
            ["outlier"] = AutoOutlier,
            ["constant"] = ConstantRegression,
            ["stock"] = IsStockSeries,
        };
        if (Holidays is { Count: > 0 })
        {
            settings["holidays"] = string.Join(",", Holidays.Select(h => h.Name));
        }
        return settings;
    }

    /// <summary>
    /// Why a series of <paramref name="frequency"/> cannot be adjusted with <paramref name="method"/>
    /// and the Easter and trading day tests asked for, or null when it can: X-11 and the Easter and
    /// trading day regressors take monthly or quarterly series; SEATS takes the periods of the spec.
    /// </summary>
    public static string? GetFrequencyAndMethodCompatabilityError(SeriesCalendarFrequency frequency, X13Method method, bool useEasterDetection, bool useTradingDayDetection)
    {
        bool monthlyOrQuarterly = frequency is SeriesCalendarFrequency.Monthly or SeriesCalendarFrequency.Quarterly;
        if (!monthlyOrQuarterly && frequency is not (SeriesCalendarFrequency.BiMonthly or SeriesCalendarFrequency.QuadMonthly or SeriesCalendarFrequency.SemiAnnual))
        {
            return "Seasonal adjustment needs monthly, bimonthly, quarterly, four-monthly or half-yearly observations";
        }

        if (method == X13Method.X11 && !monthlyOrQuarterly)
        {
            return "The X-11 method needs monthly or quarterly observations";
        }

        if ((useEasterDetection || useTradingDayDetection) && !monthlyOrQuarterly)
        {
            return "Easter and trading day effects can only be estimated for monthly or quarterly observations";
        }

        return null;
    }

    private string BuildSpec(string title, bool saveTrend, bool saveSeasonal, bool saveIrregular)
    {
        if (Series == null)
        {
            throw new InvalidOperationException("No series has been specified");
        }

        var calendar = Series.Calendar;
        var observations = Series.Observations;
        int period = calendar.Frequency switch
        {
            SeriesCalendarFrequency.Monthly => 12,
            SeriesCalendarFrequency.BiMonthly => 6,
            SeriesCalendarFrequency.Quarterly => 4,
            SeriesCalendarFrequency.QuadMonthly => 3,
            SeriesCalendarFrequency.SemiAnnual => 2,
            _ => throw new InvalidOperationException("Seasonal adjustment needs monthly, bimonthly, quarterly, four-monthly or half-yearly observations"),
        };
        SeriesCalendar.GetOrdinalWithinYear(calendar.GetTimeFromIndex(observations.StartIndex), calendar.Frequency, out int year, out int ordinal);
        string start = Invariant($"{year}.{ordinal + 1}");

        var values = new List<double>(observations.Count);
        for (int i = observations.StartIndex; i < observations.StartIndex + observations.Count; ++i)
        {
            var observation = observations[i];
            values.Add(observation.IsMissing ? MissingCode : observation.Value);
        }

        var spec = new StringBuilder();
        spec.Append("series{\n");
        spec.Append("  title=\"").Append(title.Replace("\"", "'")).Append("\"\n");
        spec.Append("  start=").Append(start).Append('\n');
        spec.Append("  period=").Append(period.ToString(CultureInfo.InvariantCulture)).Append('\n');
        if (values.Contains(MissingCode))
        {
            spec.Append("  missingcode=").Append(MissingCode.ToString(CultureInfo.InvariantCulture)).Append('\n');
        }
        if (IsStockSeries)
        {
            spec.Append("  type=stock\n");
        }
        AppendData(spec, values.Select(v => new[] { v }));
        spec.Append("}\n");

        // A log transform needs positive values; otherwise the series is modelled as it is.
        spec.Append("transform{function=").Append(values.All(v => v > 0) ? "auto" : "none").Append("}\n");

        var variables = new List<string>();
        var tests = new List<string>();
        if (ConstantRegression)
        {
            variables.Add("const");
        }
        // Trading day and Easter effects are kept only where the AIC test finds them.
        if (AutoTradingDay)
        {
            variables.Add(IsStockSeries ? "tdstock[31]" : "td");
            tests.Add(IsStockSeries ? "tdstock" : "td");
        }
        if (AutoEaster)
        {
            variables.Add("easter[8]");
            tests.Add("easter");
        }
        var holidays = Holidays ?? Array.Empty<HolidayRegressor>();
        if (variables.Count > 0 || tests.Count > 0 || holidays.Count > 0)
        {
            spec.Append("regression{\n");
            if (variables.Count > 0)
            {
                spec.Append("  variables=(").Append(string.Join(" ", variables)).Append(")\n");
            }
            if (tests.Count > 0)
            {
                spec.Append("  aictest=(").Append(string.Join(" ", tests)).Append(")\n");
            }
            if (holidays.Count > 0)
            {
                var names = holidays.Select((h, i) => "holiday" + (i + 1).ToString(CultureInfo.InvariantCulture)).ToList();
                spec.Append("  user=(").Append(string.Join(" ", names)).Append(")\n");
                spec.Append("  usertype=holiday\n");
                spec.Append("  start=").Append(start).Append('\n');
                int rows = holidays.Min(h => h.Data.Count);
                AppendData(spec, Enumerable.Range(0, rows).Select(r => holidays.Select(h => h.Data[r]).ToArray()));
            }
            spec.Append("}\n");
        }

        if (AutoARIMA)
        {
            spec.Append("automdl{}\n");
            spec.Append("forecast{maxlead=").Append((2 * period).ToString(CultureInfo.InvariantCulture)).Append("}\n");
        }
        if (AutoOutlier)
        {
            spec.Append("outlier{}\n");
        }

        // The tables read back: 10 seasonal component, 11 adjusted series, 12 trend, 13 irregular.
        string prefix = AdjustmentMethod == X13Method.SEATS ? "s" : "d";
        var tables = new List<string>();
        if (saveSeasonal)
        {
            tables.Add(prefix + "10");
        }
        tables.Add(prefix + "11");
        if (saveTrend)
        {
            tables.Add(prefix + "12");
        }
        if (saveIrregular)
        {
            tables.Add(prefix + "13");
        }
        spec.Append(AdjustmentMethod == X13Method.SEATS ? "seats" : "x11")
            .Append("{save=(").Append(string.Join(" ", tables)).Append(")}\n");
        return spec.ToString();
    }

    private static void AppendData(StringBuilder spec, IEnumerable<double[]> rows)
    {
        spec.Append("  data=(\n");
        foreach (var row in rows)
        {
            spec.Append("   ").Append(string.Join(" ", row.Select(v => v.ToString("R", CultureInfo.InvariantCulture)))).Append('\n');
        }
        spec.Append("  )\n");
    }

    private static string ComputeHash(string text) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text)));

    private static string Invariant(FormattableString formattable) => FormattableString.Invariant(formattable);
}
