/*
 * Exposes the add-in's worksheet functions to Excel through COM. COM creates the class with its
 * parameterless constructor, and that constructor asks the container to call Initialize with every
 * dependency. GarderenGet, GarderenDate and GarderenMeta share one flow: check the login, count
 * the usage and switch culture for the rest of the call. They then take the first cell of the
 * identifier as the series name, start a retriever task, show a progress tracker and block on the
 * task's result. Any failure is turned into a cell text beginning with "#ERR ". QuanoVelContribute
 * reads every cell of its three arguments, sends them synchronously through the contribute
 * reporter and returns a status message.
 */
using Belnetor.Excel.Core.Utilities;
using Belnetor.Excel.Utilities;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;
using Unity;
using Range = Microsoft.Office.Interop.Excel.Range;

namespace Belnetor.Excel.Udf
{
    [Guid("00FF56A2-6182-4EF5-B26F-E1349B65E17C")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IFunctions))]
    [ComVisible(true)]
    public sealed class Functions : IFunctions
    {
        private ICultureChanger m_cultureChanger;
        private IContributeReporter m_contributeReporter;
        private IErrorSink m_errorSink;
        private IUsageCounter m_usageCounter;
        private IUdfDataRetriever m_udfDataRetriever;
        private ICredentialsVerifier m_credentialsVerifier;
        private ILogger m_logger;
        private IProgressTrackerController m_progressTrackerController;

        /// <summary>
        /// Error texts are returned as ordinary strings, so the cell shows them as text rather than
        /// as an Excel error value.
        /// </summary>
        private const string NoSeriesNameDefined = "#ERR No series name provided";
        private const string NoLoginErrorMessage = "#ERR No login";

        public Functions()
        {
            // BuildUp calls the InjectionMethod-marked Initialize, which fills every field. Until
            // it runs, every dependency field is null.
            AddIn.Container.BuildUp(this);
        }

        [InjectionMethod]
        public void Initialize(
            ICultureChanger cultureChanger,
            ILogger logger,
            IContributeReporter contributeReporter,
            IErrorSink errorSink,
            IUdfDataRetriever udfDataRetriever,
            ICredentialsVerifier credentialsVerifier,
            IProgressTrackerController progressTrackerController,
            IUsageCounter usageCounter)
        {
            m_credentialsVerifier = credentialsVerifier;
            m_cultureChanger = cultureChanger;
            m_contributeReporter = contributeReporter;
            m_errorSink = errorSink;
            m_usageCounter = usageCounter;
            m_logger = logger;
            m_udfDataRetriever = udfDataRetriever;
            m_progressTrackerController = progressTrackerController;
        }

        /// <summary>
        /// includeDate set to TRUE returns date/value pairs. Anything else returns values only.
        /// </summary>
        object IFunctions.GarderenGet(object identifier, [Optional] object startPoint, [Optional] object endPoint, [Optional] object includeDate)
        {
            if (!m_credentialsVerifier.HasCredentials)
            {
                return NoLoginErrorMessage;
            }

            m_usageCounter.Increment("Excel.Udf.GarderenGet");

            // ChangeCulture returns a disposable, and the using block restores the culture on
            // every return path, including the early error returns.
            using (m_cultureChanger.ChangeCulture())
            {
                // Only the first cell counts. A number in that cell becomes an empty string
                // through ConvertFromRange, so the call returns NoSeriesNameDefined.
                var primaryName = ConvertFromRange<string>(identifier, false).FirstOrDefault();
                if (string.IsNullOrEmpty(primaryName))
                {
                    return NoSeriesNameDefined;
                }

                // This culture is used to parse date arguments given as text.
                var culture = m_cultureChanger.DefaultSystemCulture;

                try
                {
                    var date1 = new UdfDateIndicator(startPoint, culture);
                    var date2 = new UdfDateIndicator(endPoint, culture);

                    if (IncludeDateAndValue(includeDate))
                    {
                        var task = m_udfDataRetriever.GetObservations(primaryName, date1, date2);
                        // The tracker is shown for the running task. task.Result then blocks
                        // Excel's calling thread until the download finishes.
                        m_progressTrackerController.ShowProgressTracker(task, null, "Loading data");

                        return task.Result;
                    }
                    else
                    {
                        var task = m_udfDataRetriever.GetValue(primaryName, date1, date2);
                        m_progressTrackerController.ShowProgressTracker(task, null, "Loading data");

                        return task.Result;
                    }
                }
                catch (AggregateException ae)
                {
                    var exc = ae.UnwrapIfSingle();
                    m_logger.LogError(exc, "Failed to retrieve values.");
                    return "#ERR " + exc.Message;
                }
                catch (Exception exc)
                {
                    m_logger.LogError(exc, "Failed to retrieve values.");
                    return "#ERR " + exc.Message;
                }
            }
        }

        /// <summary>
        /// Only a real boolean TRUE turns on date output. Null, Type.Missing, the number 1 and the
        /// text "TRUE" all return false.
        /// </summary>
        private static bool IncludeDateAndValue(object dateAndValue)
        {
            if (dateAndValue == null)
            {
                return false;
            }
            else if (dateAndValue.Equals(Type.Missing))
            {
                return false;
            }
            else if (dateAndValue is bool tf)
            {
                return tf;
            }
            return false;
        }

        /// <summary>
        /// Same flow as GarderenGet, but it returns the calendar dates of the selected observations
        /// instead of their values.
        /// </summary>
        object IFunctions.GarderenDate(object identifier, [Optional] object startPoint, [Optional] object endPoint)
        {
            if (!m_credentialsVerifier.HasCredentials)
            {
                return NoLoginErrorMessage;
            }

            m_usageCounter.Increment("Excel.Udf.GarderenDate");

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

                    var task = m_udfDataRetriever.GetDate(primaryName, date1, date2);
                    m_progressTrackerController.ShowProgressTracker(task, null, "Loading data");

                    return task.Result;
                }
                catch (AggregateException ae)
                {
                    var exc = ae.UnwrapIfSingle();
                    m_logger.LogError(exc, "Failed to retrieve date.");
                    return "#ERR " + exc.Message;
                }
                catch (Exception exc)
                {
                    m_logger.LogError(exc, "Failed to retrieve date.");
                    return "#ERR " + exc.Message;
                }
            }
        }

        /// <summary>
        /// The attribute name is passed to the retriever as given. No culture-dependent date
        /// arguments are involved here.
        /// </summary>
        object IFunctions.GarderenMeta(object identifier, string name)
        {
            if (!m_credentialsVerifier.HasCredentials)
            {
                return NoLoginErrorMessage;
            }

            m_usageCounter.Increment("Excel.Udf.GarderenMeta");

            using (m_cultureChanger.ChangeCulture())
            {
                var primaryName = ConvertFromRange<string>(identifier, false).FirstOrDefault();
                if (string.IsNullOrEmpty(primaryName))
                {
                    return NoSeriesNameDefined;
                }

                try
                {
                    var task = m_udfDataRetriever.GetMetadata(primaryName, name);
                    m_progressTrackerController.ShowProgressTracker(task, null, "Loading data");

                    return task.Result;
                }
                catch (AggregateException ae)
                {
                    var exc = ae.UnwrapIfSingle();
                    m_logger.LogError(exc, "Failed to retrieve meta.");
                    return "#ERR " + exc.Message;
                }
                catch (Exception exc)
                {
                    m_logger.LogError(exc, "Failed to retrieve meta.");
                    return "#ERR " + exc.Message;
                }
            }
        }

        /// <summary>
        /// This function does not check HasCredentials. The credentials for the send are loaded
        /// from the connector configuration inside the reporter.
        /// </summary>
        object IFunctions.QuanoVelContribute(object identifier, object identifierType, object value)
        {
            m_usageCounter.Increment("Excel.Udf.QuanoVelContribute");

            using (m_cultureChanger.ChangeCulture())
            {
                try
                {
                    // All three arguments are read across every cell. A non-text identifier cell
                    // becomes an empty string, which the formatter rejects. A non-numeric value
                    // cell becomes NaN. The sequences are lazy and are first enumerated inside
                    // SendData.
                    var contributeData = new ContributeData(
                        ConvertFromRange<string>(identifier, true),
                        ConvertFromRange<string>(identifierType, true),
                        ConvertFromRange<double>(value, true));

                    // Wait blocks until every server attempt has finished. A failure arrives as an
                    // AggregateException, so the returned message is the wrapper's message.
                    m_contributeReporter.SendData(contributeData).Wait();

                    return "Quanovel data sent";
                }
                catch (Exception exc)
                {
                    // Errors go to the error sink, and the cell still receives a readable text
                    // instead of an exception.
                    m_errorSink.ReportError(exc);
                    return "Error sending to Quanovel: " + exc.Message;
                }
            }
        }

        /// <summary>
        /// Reads a worksheet argument as a sequence of T. A Range yields one item per cell, or only
        /// its first cell when multiValues is false. Any other non-null object yields itself if it
        /// is already a T, otherwise one placeholder. Null also yields one placeholder. For
        /// example, a cell holding 3.5 read as string gives an empty string, and a text cell read
        /// as double gives NaN.
        /// </summary>
        private static IEnumerable<T> ConvertFromRange<T>(object range, bool multiValues)
        {
            if (range is Range r)
            {
                foreach (Range item in r.Cells)
                {
                    T tValue;
                    // Value2 gives numbers and dates as double and text as string, so a date cell
                    // read as string falls through to the placeholder.
                    var value = item.Value2;
                    if (value is T t)
                    {
                        tValue = t;
                        yield return tValue;
                    }
                    else
                    {
                        yield return (T)CheckType<T>();
                    }

                    // Only pick one value
                    if (!multiValues)
                    {
                        break;
                    }
                }
            }
            else if (range != null)
            {
                if (range is T value)
                {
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
        /// Supplies the placeholder for a cell of the wrong type: NaN when T is double, an empty
        /// string for every other T.
        /// </summary>
        private static object CheckType<T>()
        {
            if (typeof(double) == typeof(T))
            {
                return double.NaN;
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
