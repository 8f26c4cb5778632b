namespace ZallaRen.Utilities
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using ZallaRen.Collections;
  using ZallaRen.Common.Entities;

  /// <summary>
  /// Observations by date on the calendar of one frequency and day mask: each date holds a value, or a skip
  /// marker for a date that the series' calendar passes over. Dates are kept in the order added until
  /// <see cref="Adjust"/> sorts them; a date added twice keeps the value added last.
  /// </summary>
  public sealed class ObservationDateValueCollection
  {
    private readonly SeriesCalendar m_calendar;
    private List<(int Index, ObservationValue? Value)> m_entries = new List<(int Index, ObservationValue? Value)>();

    private ObservationDateValueCollection(SeriesCalendar calendar)
    {
      m_calendar = calendar;
    }

    /// <summary>
    /// An empty collection whose calendar reaches from <paramref name="minimumAllowedDate"/> on, so that any
    /// date from then on has an index.
    /// </summary>
    public static ObservationDateValueCollection CreateWithExtendedRange(SeriesCalendarFrequency frequency, Weekdays dayMask, DateTime minimumAllowedDate)
    {
      return new ObservationDateValueCollection(new SeriesCalendar(frequency, dayMask, minimumAllowedDate, 0, 0));
    }

    /// <summary>The lowest index held, skip dates included (0 when empty).</summary>
    public int StartIndex => m_entries.Count == 0 ? 0 : m_entries.Min(e => e.Index);

    /// <summary>The highest index held, skip dates included (-1 when empty, so that the first added value gets 0).</summary>
    public int EndIndex => m_entries.Count == 0 ? -1 : m_entries.Max(e => e.Index);

    public DateTime StartDate => GetTimeFromIndex(StartIndex);

    public DateTime GetTimeFromIndex(int index) => m_calendar.GetTimeFromIndex(index);

    public void Add(DateTime time, ObservationValue value) => m_entries.Add((m_calendar.GetIndexFromTime(time), value));

    /// <summary>Adds the value at the period after <see cref="EndIndex"/>.</summary>
    public void Add(ObservationValue value) => m_entries.Add((EndIndex + 1, value));

    public void AddSkipDate(DateTime time) => m_entries.Add((m_calendar.GetIndexFromTime(time), null));

    /// <summary>
    /// Sorts by date (<see cref="DateValueAdjustProperties.SortByDate"/>), removes the skip and missing value
    /// markers that the flags name from the start and end, and then gives every period between the first and
    /// last date that holds nothing a missing value (<see cref="DateValueAdjustProperties.FillMissingPoints"/>).
    /// </summary>
    public void Adjust(DateValueAdjustProperties adjustProperties)
    {
      if (adjustProperties.HasFlag(DateValueAdjustProperties.SortByDate))
      {
        m_entries = m_entries.OrderBy(e => e.Index).ToList();
      }

      bool Removable(ObservationValue? value, DateValueAdjustProperties missing, DateValueAdjustProperties skip) =>
        value.HasValue ? value.Value.IsMissing && adjustProperties.HasFlag(missing) : adjustProperties.HasFlag(skip);

      while (m_entries.Count > 0 && Removable(m_entries[0].Value, DateValueAdjustProperties.RemoveMissingValuesFromStart, DateValueAdjustProperties.RemoveSkipDatesFromStart))
      {
        m_entries.RemoveAt(0);
      }

      while (m_entries.Count > 0 && Removable(m_entries[m_entries.Count - 1].Value, DateValueAdjustProperties.RemoveMissingValuesFromEnd, DateValueAdjustProperties.RemoveSkipDatesFromEnd))
      {
        m_entries.RemoveAt(m_entries.Count - 1);
      }

      if (adjustProperties.HasFlag(DateValueAdjustProperties.FillMissingPoints))
      {
        var held = new HashSet<int>(m_entries.Select(e => e.Index));
        var filled = new List<(int Index, ObservationValue? Value)>(m_entries.Count);
        for (int i = 0; i < m_entries.Count; i++)
        {
          filled.Add(m_entries[i]);
          if (i + 1 < m_entries.Count)
          {
            for (int index = m_entries[i].Index + 1; index < m_entries[i + 1].Index; index++)
            {
              if (held.Add(index))
              {
                filled.Add((index, ObservationValue.Missing));
              }
            }
          }
        }

        m_entries = filled;
      }
    }

    /// <summary>
    /// The last two observations, looking back from the last date: skip dates are passed over, and so are
    /// missing values unless <paramref name="marker"/> is <see cref="MissingDateMarker.Missing"/> (they count as
    /// they are) or <see cref="MissingDateMarker.Zero"/> (they count as zero). <paramref name="endDate"/> is the
    /// date of the last observation, or of the last date held when there is none.
    /// </summary>
    public Pair<ObservationValue?, ObservationValue?> GetLastAndPreviousObservation(MissingDateMarker marker, out DateTime endDate)
    {
      endDate = GetTimeFromIndex(EndIndex);
      var found = new List<ObservationValue>(2);
      foreach (var (index, value) in ByIndex().Reverse())
      {
        if (!value.HasValue || (value.Value.IsMissing && marker != MissingDateMarker.Missing && marker != MissingDateMarker.Zero))
        {
          continue;
        }

        if (found.Count == 0)
        {
          endDate = GetTimeFromIndex(index);
        }

        found.Add(value.Value.IsMissing && marker == MissingDateMarker.Zero ? new ObservationValue(0, value.Value.Properties) : value.Value);
        if (found.Count == 2)
        {
          break;
        }
      }

      return Pair.Create<ObservationValue?, ObservationValue?>(found.Count > 0 ? found[0] : null, found.Count > 1 ? found[1] : null);
    }

    /// <summary>
    /// The observations from the first date to the last and their calendar. With
    /// <paramref name="skipDatesInCalendar"/> the skip dates go into the calendar as dates it passes over;
    /// without, they stand as missing values. A period between the dates that holds nothing is missing.
    /// </summary>
    public (ObservationValueCollection Observations, SeriesCalendar Calendar) ToObservationValueCollection(bool skipDatesInCalendar)
    {
      var values = new List<ObservationValue>();
      var skipDates = new List<DateTime>();
      int next = StartIndex;
      foreach (var (index, value) in ByIndex())
      {
        for (; next < index; next++)
        {
          values.Add(ObservationValue.Missing);
        }

        if (value.HasValue)
        {
          values.Add(value.Value);
        }
        else if (skipDatesInCalendar)
        {
          skipDates.Add(GetTimeFromIndex(index));
        }
        else
        {
          values.Add(ObservationValue.Missing);
        }

        next = index + 1;
      }

      var calendar = new SeriesCalendar(m_calendar.Frequency, m_calendar.DayMask, StartDate, 0, values.Count, skipDates);
      return (new ObservationValueCollection(values.ToArray(), 0), calendar);
    }

    /// <summary>The dates held in index order, each once with the value added last.</summary>
    private IEnumerable<(int Index, ObservationValue? Value)> ByIndex()
    {
      var byIndex = new SortedDictionary<int, ObservationValue?>();
      foreach (var (index, value) in m_entries)
      {
        byIndex[index] = value;
      }

      return byIndex.Select(e => (e.Key, e.Value));
    }
  }
}
