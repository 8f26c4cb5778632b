/*
 * Provides COM-visible Excel worksheet functions: three read series data through IUdfDataRetriever
 * and one sends values through IContributeReporter. Dependencies are not passed to the
 * constructor; Unity's BuildUp fills them through Initialize when Excel creates the object. Each
 * function converts its cell or literal arguments with ConvertFromRange and runs inside a culture
 * scope from ICultureChanger. It then blocks on the returned task while a progress tracker is
 * shown, and turns any failure into text so the cell shows a message instead of an Excel error.
 * The three read functions first require credentials and a non-empty series name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Belnetor.Excel.Core.Utilities;
using Belnetor.Excel.Utilities;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient.Infrastructure;
using Microsoft.Office.Interop.Excel;
using Unity;
using Range = Microsoft.Office.Interop.Excel.Range;

namespace Belnetor.Excel.Udf
{
  /// <summary>
  /// ClassInterfaceType.None together with ComDefaultInterface means Excel sees only the IFunctions
  /// members, which are implemented explicitly below.
  /// </summary>
  [Guid("00FF56A2-6182-4EF5-B26F-E1349B65E17C")]
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  [ComDefaultInterface(typeof(IFunctions))]
  public sealed class Functions : IFunctions
  {
    private ICultureChanger m_cultureChanger;
    private IContributeReporter m_contributeReporter;
    private IErrorSink m_errorSink;
    private IUdfDataRetriever m_udfDataRetriever;
    private ICredentialsVerifier m_credentialsVerifier;
    private ILogger m_logger;
    private IProgressTrackerController m_progressTrackerController;

    private const string NoSeriesNameDefined = "#ERR No series name provided";
    private const string NoLoginErrorMessage = "#ERR No login";

    /// <summary>
    /// COM activation needs a public parameterless constructor, so dependencies are injected
    /// afterwards: BuildUp on the add-in container calls the [InjectionMethod] Initialize on this
    /// existing instance.
    /// </summary>
    public Functions()
    {
      AddIn.Container.BuildUp(this);
    }

    [InjectionMethod]
    public void Initialize(ICultureChanger cultureChanger, ILogger logger, IContributeReporter contributeReporter, IErrorSink errorSink, IUdfDataRetriever udfDataRetriever, ICredentialsVerifier credentialsVerifier, IProgressTrackerController progressTrackerController)
    {
      m_credentialsVerifier = credentialsVerifier;

      m_cultureChanger = cultureChanger;
      m_contributeReporter = contributeReporter;
      m_errorSink = errorSink;
      m_logger = logger;
      m_udfDataRetriever = udfDataRetriever;
      m_progressTrackerController = progressTrackerController;
    }

    object IFunctions.GarderenGet(object identifier, [Optional] object startPoint, [Optional] object endPoint, [Optional] object includeDate)
    {
      // Checked before entering the culture scope, so a missing login returns the fixed text
      // without reading any argument.
      if (!m_credentialsVerifier.HasCredentials)
      {
        return NoLoginErrorMessage;
      }

      using (m_cultureChanger.ChangeCulture())
      {
        // Only the first cell is read; a cell whose Value2 is not a string, such as the number 42
        // (a double), yields an empty string, and the function returns NoSeriesNameDefined.
        var primaryName = ConvertFromRange<string>(identifier, false).FirstOrDefault();
        if (string.IsNullOrEmpty(primaryName))
        {
          return NoSeriesNameDefined;
        }

        var defaultCulture = m_cultureChanger.DefaultSystemCulture;
        try
        {
          // A missing start or end point is not rejected here; the indicator records it through
          // IsMissing.
          var date1 = new UdfDateIndicator(startPoint, defaultCulture);
          var date2 = new UdfDateIndicator(endPoint, defaultCulture);

          if (IncludeDateAndValue(includeDate))
          {
            var observationsTask = m_udfDataRetriever.GetObservations(primaryName, date1, date2);
            // Result blocks the calling thread until the task completes; a failed task rethrows
            // wrapped in AggregateException, which is caught below.
            m_progressTrackerController.ShowProgressTracker(observationsTask, null, "Loading data");
            return observationsTask.Result;
          }

          var valueTask = m_udfDataRetriever.GetValue(primaryName, date1, date2);
          m_progressTrackerController.ShowProgressTracker(valueTask, null, "Loading data");
          return valueTask.Result;
        }
        catch (AggregateException e)
        {
          // Task failures arrive here; the exception is passed through UnwrapIfSingle before it is
          // logged, and its message is shown in the cell after "#ERR ".
          var exception = e.UnwrapIfSingle();
          m_logger.LogError(exception, "Failed to retrieve values.");
          return "#ERR " + exception.Message;
        }
        catch (Exception e)
        {
          // Catches failures that are not wrapped by a task, for instance from the synchronous
          // calls above.
          m_logger.LogError(e, "Failed to retrieve values.");
          return "#ERR " + e.Message;
        }
      }
    }

    /// <summary>
    /// Only a boxed bool true selects the dated output; null, Type.Missing, false and any other
    /// type all give false, including the number 1, which Excel passes as a double.
    /// </summary>
    private static bool IncludeDateAndValue(object dateAndValue)
    {
      if (dateAndValue == null)
      {
        return false;
      }

      if (dateAndValue.Equals(Type.Missing))
      {
        return false;
      }

      if (dateAndValue is bool)
      {
        var bres = (bool)dateAndValue;
        return bres;
      }

      return false;
    }

    /// <summary>
    /// Follows the same flow as GarderenGet but always asks the retriever for a date, with no
    /// includeDate switch.
    /// </summary>
    object IFunctions.GarderenDate(object identifier, [Optional] object startPoint, [Optional] object endPoint)
    {
      if (!m_credentialsVerifier.HasCredentials)
      {
        return NoLoginErrorMessage;
      }

      using (m_cultureChanger.ChangeCulture())
      {
        var culture = m_cultureChanger.DefaultSystemCulture;
        var primaryName = ConvertFromRange<string>(identifier, false).FirstOrDefault();
        if (string.IsNullOrEmpty(primaryName))
        {
          return NoSeriesNameDefined;
        }

        try
        {
          var date1 = new UdfDateIndicator(startPoint, culture);
          var date2 = new UdfDateIndicator(endPoint, culture);

          var dateTask = m_udfDataRetriever.GetDate(primaryName, date1, date2);
          m_progressTrackerController.ShowProgressTracker(dateTask, null, "Loading data");

          return dateTask.Result;
        }
        catch (AggregateException e)
        {
          var exception = e.UnwrapIfSingle();
          m_logger.LogError(exception, "Failed to retrieve date.");
          return "#ERR " + exception.Message;
        }
        catch (Exception e)
        {
          m_logger.LogError(e, "Failed to retrieve date.");
          return "#ERR " + e.Message;
        }
      }
    }

    /// <summary>
    /// The metadata name is taken as a plain string, and no date range is involved.
    /// </summary>
    object IFunctions.GarderenMeta(object identifier, string name)
    {
      if (!m_credentialsVerifier.HasCredentials)
      {
        return NoLoginErrorMessage;
      }

      using (m_cultureChanger.ChangeCulture())
      {
        var primaryName = ConvertFromRange<string>(identifier, false).FirstOrDefault();
        if (string.IsNullOrEmpty(primaryName))
        {
          return NoSeriesNameDefined;
        }

        try
        {
          var metaTask = m_udfDataRetriever.GetMetadata(primaryName, name);
          m_progressTrackerController.ShowProgressTracker(metaTask, null, "Loading data");

          return metaTask.Result;
        }
        catch (AggregateException e)
        {
          var exception = e.UnwrapIfSingle();
          m_logger.LogError(exception, "Failed to retrieve meta.");
          return "#ERR " + exception.Message;
        }
        catch (Exception e)
        {
          m_logger.LogError(e, "Failed to retrieve meta.");
          return "#ERR " + e.Message;
        }
      }
    }

    /// <summary>
    /// Unlike the read functions, this one has no credentials check and reports failures to
    /// IErrorSink rather than the logger; every cell of each argument range is used.
    /// </summary>
    object IFunctions.QuanoVelContribute(object identifier, object identifierType, object value)
    {
      using (m_cultureChanger.ChangeCulture())
      {
        try
        {
          // These are lazy iterators, so cell values are read only when the sequences are
          // enumerated; cells of the wrong type become empty strings or NaN rather than errors.
          var identifierString = ConvertFromRange<string>(identifier, true);
          var identifierTypeString = ConvertFromRange<string>(identifierType, true);
          var valueDouble = ConvertFromRange<double>(value, true);

          var data = new ContributeData(identifierString, identifierTypeString, valueDouble);

          // Wait blocks until the send finishes and rethrows a failure wrapped in
          // AggregateException, whose message then forms the returned text.
          m_contributeReporter.SendData(data).Wait();

          return "Quanovel data sent";
        }
        catch (Exception e)
        {
          m_errorSink.ReportError(e);
          return "Error sending to Quanovel: " + e.Message;
        }
      }
    }

    /// <summary>
    /// Yields values of T from a Range, a plain value or null. For a Range it walks Cells in order
    /// and reads Value2; with multiValues false it stops after the first cell. Any value that is
    /// not already a T, and a null argument, becomes the placeholder from CheckType.
    /// </summary>
    private static IEnumerable<T> ConvertFromRange<T>(object range, bool multiValues)
    {
      if (range is Range)
      {
        foreach (Range item in ((Range)range).Cells)
        {
          object rowValue = item.Value2;
          T value;
          // The "is T" test does no conversion: a numeric cell holds a double, so it never matches
          // string, and text never matches double.
          if (rowValue is T)
          {
            value = (T)rowValue;
            yield return value;
          }
          else
          {
            yield return (T)CheckType<T>();
          }

          if (!multiValues)
          {
            break;
          }
        }
      }
      else if (range != null)
      {
        if (range is T)
        {
          T value = (T)range;
          yield return value;
        }
        else
        {
          yield return (T)CheckType<T>();
        }
      }
      else
      {
        yield return (T)CheckType<T>();
      }
    }

    /// <summary>
    /// Only string and double are requested in this class; double gets NaN and every other T gets
    /// string.Empty, which the cast in ConvertFromRange accepts only for string.
    /// </summary>
    private static object CheckType<T>()
    {
      if (typeof(double) == typeof(T))
      {
        return double.NaN;
      }

      return string.Empty;
    }
  }
}
