using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
namespace ZallaRen.Analytics.Providers.Excel
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.OleDb;
  using System.Globalization;
  using System.Windows;
  using System.Windows.Controls;

  using ZallaRen;
  using ZallaRen.Logging;
  using ZallaRen.Utilities;
  using System.Runtime.ExceptionServices;
  using System.Text;
  using ZallaRen.DataSeries;
  using ZallaRen.Communication.Entity;

  public sealed class ExcelDataInterpreter
  {
    private readonly IExcelDateParser m_dateInterpreter;
    private readonly ILogger m_logger;
    private readonly IResolver m_resolver;

    public ExcelDataInterpreter(IResolver resolver, ILogger logger, IExcelDateParser dateInterpreter)
    {
      m_resolver = resolver;
      m_logger = logger;
      m_dateInterpreter = dateInterpreter;
    }

    /// <summary>
    /// Interpret excel query to determine whether it has headers and any dates.
    /// 
    /// NOTE: Throws exceptions, needs to be handled.
    /// </summary>
    /// <param name="dataObject"></param>
    /// <param name="definition"></param>
    /// <param name="ranges"></param>
    public void Interpret(IDataObject dataObject, ExcelSeriesDefinition definition, IEnumerable<ExcelDataRange> ranges)
    {
      // The header flag must be set before ReadValues, because ReadValues skips the first row when
      // it is set.
      definition.DataRange.HasHeader = HasHeader(dataObject);
      ReadValues(ranges, definition);
    }

    private void ReadValues(IEnumerable<ExcelDataRange> ranges, ExcelSeriesDefinition definition)
    {
      using (var connection = m_resolver.Resolve<IConnectionProvider<ExcelSeriesDefinition>>().CreateConnection(new[] {definition}))
      {
        connection.Open();
        using (var command = connection.CreateCommand())
        {
          ExcelDataRange succesDataRange = null;
          var dataRange = definition.DataRange;

          ExceptionDispatchInfo originalExceptionInfo = null;
          // Every range is tried; when several succeed, the last successful one wins, and only the
          // last OleDbException is kept.
          foreach (var dataRangeToTry in ranges)
          {
            // Doubling "]" escapes it inside the bracketed table name, so a range name cannot
            // close the brackets early.
            var query = String.Format(CultureInfo.InvariantCulture, "SELECT * FROM [{0}]", dataRangeToTry.Query?.Replace("]", "]]"));
            if (m_logger.IsDebugEnabled)
            {
              m_logger.LogDebugFormat("Inspecting dates/frequency with query: {0}", query);
            }
            command.CommandText = query;
            try
            {
              using (var reader = command.ExecuteReader())
              {
                if (reader.FieldCount == 0)
                {
                  throw new DataException(string.Format(CultureInfo.InvariantCulture, "Did not find any valid data in selection '{0}'. Is the excel document saved?", definition.DataRange.Query));
                }

                // With fewer than two columns there is only one of dates or data.
                if (reader.FieldCount >= 2)
                {
                  // The header row must be consumed so it is not parsed as the first date.
                  if (dataRange.HasHeader)
                  {
                    reader.Read();
                  }

                  // This advances the reader past the first date row, so the frequency scan below
                  // starts at the row after it.
                  if (TryParseFirstDate(reader, out var startDate, out var dateKind))
                  {
                    if (m_logger.IsDebugEnabled)
                    {
                      m_logger.LogDebugFormat("Found date matching {0} format in Excel file.", dateKind);
                    }

                    definition.HasDates = true;
                    {
                      // Remove before Add so that a retried range replaces the StartDate instead
                      // of adding a second value.
                      definition.MetaAttributes.Remove("StartDate");
                      definition.MetaAttributes.Add("StartDate", startDate);
                    }

                    // An existing Frequency is kept; detection runs only when none is set.
                    if (!definition.MetaAttributes.TryGetFirstValue<object>("Frequency", out _))
                    {
                      var dates = TryReadDates(reader, dateKind, dateIndex:0, maxCount:10);
                      // The start date was consumed earlier, so it is put back in front, giving up
                      // to 11 dates for estimation.
                      dates.Insert(0, startDate);
                      (SeriesCalendarFrequency? frequency, Weekdays dayMask) = FrequencyEstimator.Estimate(dates);
                      if (frequency.HasValue)
                      {
                        var strFrequency = WellKnownAttributeNames.FrequencyToString(frequency.Value);
                        definition.MetaAttributes.Add("Frequency", strFrequency);
                      }

                      if (dayMask != Weekdays.None)
                      {
                        definition.MetaAttributes.Add("DayMask", FrequencyEstimator.ConvertWeekdayToWellKnownCompositeValue(dayMask));
                      }
                    }
                  }
                  else
                  {
                    m_logger.LogDebugFormat("No dates found in Excel file.");
                    definition.HasDates = false;
                  }
                }
              }

              // Reached only when no OleDbException was thrown; a DataException from an empty
              // result propagates and stops the loop.
              succesDataRange = dataRangeToTry;
            }
            catch (OleDbException non)
            {
              // Let's try the next
              originalExceptionInfo = ExceptionDispatchInfo.Capture(non);
            }
          }

          // If we have no success
          if (succesDataRange == null)
          {
            // Throw OleDBException if captured one
            originalExceptionInfo?.Throw();

            var sb = new StringBuilder();
            // The ranges are enumerated a second time, so the sequence must be re-enumerable.
            foreach (var dataRangeToTry in ranges)
            {
              sb.AppendFormat(CultureInfo.InvariantCulture, "Range:\n{0}\n", dataRangeToTry);
            }

            throw new DataException(string.Format(CultureInfo.InvariantCulture, "Unable to get OleDb result for ranges: {0}", sb));
          }

          // If we have success
          succesDataRange.HasHeader = dataRange.HasHeader;
          definition.DataRange = succesDataRange;
        }
        // The using block would close the connection anyway; this is not reached when an exception
        // is thrown.
        connection.Close();
      }
    }

    /// <summary>
    /// Iterate until valid DateTime can be extracted.
    /// If columns are empty, they will be skipped.
    /// If columns has wrong DbType an exception will be thrown and the method tries again.
    /// </summary>
    /// <param name="reader"></param>
    /// <param name="startDate"></param>
    /// <param name="kind"></param>
    /// <returns></returns>
    private bool TryParseFirstDate(IDataReader reader, out DateTime startDate, out ExcelDateKind kind)
    {
      kind = ExcelDateKind.Normal;

      // Rows whose first column is not a date are skipped, so this may consume the whole reader
      // and return false.
      while (reader.Read())
      {
        try
        {
          var value = reader.GetValue(i: 0);

          var foundKind = m_dateInterpreter.TryFigureOutExcelDate(value, out startDate);
          if (foundKind != ExcelDateKind.NoDate)
          {
            kind = foundKind;
            return true;
          }
        }
        catch (InvalidCastException)
        {
          // No valid date, try the next row.
        }
      }
      
      // Clear the initial out value even though they may not use it if we return false. 
      startDate = DateTime.MinValue; 
      return false;
    }

    /// <summary>
    /// Tries to read up to <see cref="maxCount" /> valid DateTime.   
    /// </summary>
    /// <param name="reader">Reader holding data from excel.</param>
    /// <param name="dateKind">Excel data interpretation.</param>
    /// <param name="dateIndex">Zero-based index for date column.</param>
    /// <param name="maxCount">Max read.</param>
    /// <returns></returns>
    private IList<DateTime> TryReadDates(IDataReader reader, ExcelDateKind dateKind, int dateIndex, int maxCount)
    {
      int count = 0;
      var dates = new List<DateTime>();

      // The read happens before the count check, so when maxCount is reached one extra row is
      // consumed and discarded.
      for (; reader.Read() && (count < maxCount); count++)
      {
        try
        {
          // Normal dates are read as DateTime cells; other kinds are parsed from the cell text and
          // are silently dropped on failure.
          if (dateKind == ExcelDateKind.Normal)
          {
            var date = reader.GetDateTime(i: dateIndex);
            dates.Add(date);
          } else if(m_dateInterpreter.TryParseExcelDate(reader.GetString(i: dateIndex), dateKind, out var dateTime))
          {
            dates.Add(dateTime);
          }
        }
        catch (InvalidCastException)
        {
          //Not really a date in first column :(
        }
      }

      return dates;
    }

    private static bool HasHeader(IDataObject dataObject)
    {
      // Throws rather than returning false, which is why callers of Interpret must handle
      // exceptions.
      if (!dataObject.GetDataPresent(DataFormats.Dif))
      {
        // Excel selected. This should always be available. 
        throw new FormatException("Clipboard does not contain data in Dif format. ");
      }

      bool header;
      using (var dif = new DifReader((System.IO.Stream) dataObject.GetData(DataFormats.Dif)))
      {
        dif.ReadFirstRow();
        // Only the last cell of the first row is tested: a number there means data, anything else
        // means a header row.
        var lastHeaderColumn = dif.FirstRow[dif.FieldCount - 1];
        // Uses the current culture, since clipboard text follows the user's locale.
        header = !double.TryParse(lastHeaderColumn, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out _);
      }

      return header;
    }
  }
}
