/*
 * Runs X-13 seasonal adjustment on each channel and writes the adjusted series, plus optional
 * trend, seasonal and irregular component series, into the calculation result. DoAnnounce builds
 * the output lists and downloads holiday regressor information into a shared X13CommonData object,
 * which CopyLists places in the result's internal settings. DownloadAsync then turns the chosen
 * holiday type into per-period regressor vectors for each task. CalculateTaskAsync first handles
 * pass-through and error cases, then tries the local result cache and then the server cache. If
 * both miss, it runs X13Runner, and a cacheable outcome is stored locally afterwards.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.Analyses.AnalysisCache;
using ZallaRen.Analytics.Analyses.Report;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentX13;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.DataSeries;
using ZallaRen.Numerical;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using static System.FormattableString;

namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13;

public sealed class SeasonalAdjustmentX13Analysis : CalculatorWithChannelsBase<SeasonalAdjustmentX13Properties, SeasonalAdjustmentX13ChannelProperties, SeasonalAdjustmentX13CalculationTask>
{
   public override IAnalysisInformation AnalysisInformation => SeasonalAdjustmentX13AnalysisInformation;
   public static SeasonalAdjustmentX13AnalysisInformation SeasonalAdjustmentX13AnalysisInformation { get; } = new();
   public const int CacheFormatVersion = 1;
   private readonly IFileAccessor m_fileAccessor;
   private readonly ITemporaryFileManager m_temporaryFileManager;
   private readonly ISeriesCatalog m_seriesCatalog;
   private readonly IWebConnector m_webConnector;
   /// <summary>
   /// Runs the actual X-13 calculation for a specification; it is called only from
   /// CalculateSeasonalAdjustment.
   /// </summary>
   private readonly X13Runner m_runner;
   /// <summary>
   /// Local disk cache keyed by the specification hash; it is read in TryLoadResultFromCache and
   /// written in TryCacheResult.
   /// </summary>
   private readonly AnalysisResultCache m_analysisResultCache;
   private readonly IUsageCounter m_usageCounter;
   /// <summary>
   /// Supplies the list of available holiday types, and the series names behind each, which
   /// DoAnnounce stores in X13CommonData.Holidays.
   /// </summary>
   private readonly IHolidayRegressorInformationDownloader m_downloader;

   public SeasonalAdjustmentX13Analysis( IConverter converter,
                                         ILogger logger,
                                         IUsageCounter usageCounter,
                                         IFileAccessor fileAccessor,
                                         ITemporaryFileManager temporaryFileManager,
                                         ISeriesCatalog seriesCatalog,
                                         IWebConnector webConnector,
                                         RecordFactory recordFactory,
                                         Func<SeasonalAdjustmentX13CalculationTask> taskFunc,
                                         X13Runner runner,
                                         AnalysisResultCache analysisResultCache,
                                         IHolidayRegressorInformationDownloader downloader ) : base( converter, logger, recordFactory, taskFunc )
   {
      m_usageCounter = usageCounter;
      m_fileAccessor = fileAccessor;
      m_temporaryFileManager = temporaryFileManager;
      m_seriesCatalog = seriesCatalog;
      m_webConnector = webConnector;
      m_runner = runner;
      m_analysisResultCache = analysisResultCache;
      // Counted on each construction, so the counter tracks how many instances are created, not
      // how many channels are calculated.
      m_usageCounter.Increment( "Framework.Analysis.SeasonalAdjustment.x13" );
      m_downloader = downloader;
   }

   /// <summary>
   /// Returns false without touching the result when the base announcement fails; otherwise it
   /// builds output lists and fetches holiday information, then returns true.
   /// </summary>
   public override async Task<bool> DoAnnounce( ICalculationCoordinator coordinator, object? taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result )
   {
      if ( await base.DoAnnounce( coordinator, taskId, analysisProperties, inputData, result ).ConfigureAwait( false ) )
      {
         // The cast relies on CopyLists having replaced InternalSettings with an X13CommonData
         // instance.
         X13CommonData x13Data = (X13CommonData)result.InternalSettings;
         // Settings are grouped by source list first and then by output list, so each output list
         // copies its description and metadata from exactly one source list.
         foreach ( var settingsForSourceControl in x13Data.ListSettings.GroupBy( l => l.SourceListId ) )
         {
            var source = result.Lists.ListFromListId( settingsForSourceControl.Key );
            var listDescription = source.Description;
            foreach ( var listSetting in settingsForSourceControl.GroupBy( l => l.ListId ) )
            {
               // Each setting is paired with its source channel's position, and the pairs are
               // sorted by it. This keeps output channels and their metadata items in source
               // order, whatever order the concurrent bag returns them in.
               var srcChannelsMeta = listSetting.Select( l => (Setting: l, ChannelIndex: ZallaRen.Common.Extensions.ReadOnlyListExtensions.IndexOf( source.ChannelIds, l.SourceChannelId )) )
                                                .OrderBy( v => v.ChannelIndex )
                                                .Select( v => (ChannelId: v.Setting.ChannelId,
                                                               Meta: source.ListMeta.Items[v.ChannelIndex]) )
                                                .ToList();
               result.Lists.StoreListChannelCalculationResult( new ListChannelCalculationResult( listSetting.Key, listDescription, false,
                  srcChannelsMeta.Select( c => c.ChannelId ).ToList(), new ListMetadata( source.ListMeta, srcChannelsMeta.Select( v => v.Meta ).ToList() ) ) );
            }
         }

         // The downloaded holiday types are shared by all tasks; DownloadAsync looks one up by the
         // channel's HolidayType id.
         x13Data.Holidays = await m_downloader.DownloadHolidayRegressors( coordinator.CancellationToken ).ConfigureAwait( false );
         return true;
      }

      return false;
   }

   protected override void CopyLists( CalculationResult inputData, CalculationResult result )
   {
      base.CopyLists( inputData, result );
      // Gives each result a fresh, empty shared data object, so list settings and holidays from an
      // earlier calculation are not carried over.
      result.InternalSettings = new X13CommonData();
   }

   protected override bool UseConcurrentCalculations => true;

   /// <summary>
   /// Shared, per-result state for all channel tasks of one calculation. Holidays is set once in
   /// DoAnnounce, and ListSettings is added to concurrently while channel properties are loaded.
   /// </summary>
   public record X13CommonData : IX13CommonData
   {
      public IReadOnlyCollection<HolidayRegressorInformation> Holidays { get; set; }

      /// <summary>
      /// The list settings. This collection is thread-safe
      /// </summary>
      public ConcurrentBag<X13ListSettings> ListSettings { get; } = new();
   }

   protected override bool StoreChannelPropertiesInInternalSettings => true;

   /// <summary>
   /// Raises the result's RequiredVersion according to the features used. When both conditions
   /// hold, the second assignment wins, so SeasonalAndIrregularAdjustmentVersion is the value left.
   /// </summary>
   protected override SeasonalAdjustmentX13ChannelProperties LoadChannelPropertiesAndStoreSettings( CalculationResult result, AnalysisProperties analysisProperties, ChannelCalculationResult channel )
   {
      var properties = base.LoadChannelPropertiesAndStoreSettings( result, analysisProperties, channel );
      if ( properties.Method == SeasonalAdjustmentX13Method.Auto )
      {
         result.RequiredVersion = DocumentUpgrade.AutoX13AdjustmentVersion;
      }

      if ( properties.Method != SeasonalAdjustmentX13Method.None )
      {
         if ( properties.CalculateSeasonalComponent || properties.CalculateIrregularComponent )
         {
            result.RequiredVersion = DocumentUpgrade.SeasonalAndIrregularAdjustmentVersion;
         }
      }

      return properties;
   }

   protected override bool SupportsAsyncCalculation => true;

   /// <summary>
   /// Results flow through a fixed sequence. Method None passes the input through unchanged, and an
   /// earlier error is copied to every channel. A series that should not be adjusted is passed
   /// through with an explanatory report. Otherwise the cache is consulted before the runner is
   /// invoked.
   /// </summary>
   protected override async Task<bool> CalculateTaskAsync( SeasonalAdjustmentX13CalculationTask calculationTask,
                                                           IProgressReportTracker progressReporter,
                                                           CancellationToken cancellationToken )
   {
      Series? inputSeries = calculationTask.InputCalculationResult.Series;
      var prevError = calculationTask.InputCalculationResult.ErrorMessage;
      var adjustmentMethod = calculationTask.ChannelProperties.Method;
      if ( adjustmentMethod == SeasonalAdjustmentX13Method.None )
      {
         // No adjustment requested, so the input series and any earlier error are forwarded as
         // they are.
         calculationTask.OutputCalculationResult.Series = inputSeries;
         calculationTask.OutputCalculationResult.ErrorMessage = prevError;
         return true;
      }

      if ( adjustmentMethod == SeasonalAdjustmentX13Method.Auto )
      {
         // Auto is resolved to the channel's DefaultMethod, which must be X11 or SEATS, or the
         // mapping below throws.
         adjustmentMethod = calculationTask.ChannelProperties.DefaultMethod;
      }

      // An error from the input channel takes precedence over one already on the output channel.
      // Either way, it is copied to every component channel and reported, and the task still
      // returns true.
      var error = prevError ?? calculationTask.OutputCalculationResult.ErrorMessage;
      if ( error != null )
      {
         calculationTask.OutputCalculationResult.ErrorMessage = error;
         if ( calculationTask.TrendCalculationResult != null )
         {
            calculationTask.TrendCalculationResult.ErrorMessage = error;
         }

         if ( calculationTask.SeasonalComponentCalculationResult != null )
         {
            calculationTask.SeasonalComponentCalculationResult.ErrorMessage = error;
         }

         if ( calculationTask.IrregularComponentCalculationResult != null )
         {
            calculationTask.IrregularComponentCalculationResult.ErrorMessage = error;
         }

         calculationTask.PartialHtmlReport = new X13PartialHtmlReport( calculationTask.OutputCalculationResult.Description, error ) { HasErrors = true };
         return true;
      }

      // When the series already appears adjusted, the input is passed through and the report
      // explains why. The reason from auto detection is preferred when Auto was selected and that
      // reason is set.
      if ( !ShouldDoAdjustment( calculationTask.ChannelProperties, inputSeries?.MetaAttributes ) )
      {
         string reason;
         if ( calculationTask.ChannelProperties.Method == SeasonalAdjustmentX13Method.Auto &&
              !string.IsNullOrEmpty( calculationTask.ChannelProperties.ReasonForNoAutoCalculation ) )
         {
            reason = calculationTask.ChannelProperties.ReasonForNoAutoCalculation;
         }
         else
         {
            reason = "The series is already adjusted";
         }

         calculationTask.PartialHtmlReport = new X13PartialHtmlReport( calculationTask.OutputCalculationResult.Description, reason ) { HasErrors = true };
         calculationTask.OutputCalculationResult.Series = inputSeries;
         calculationTask.OutputCalculationResult.ErrorMessage = prevError;
         return true;
      }

      // Maps the property enum to the runner's enum. This throw happens outside the try below, so
      // the component channels do not receive its message.
      var adjustmentMethodAtTimeOfCalculation = adjustmentMethod == SeasonalAdjustmentX13Method.X11
         ? X13Method.X11
         : adjustmentMethod == SeasonalAdjustmentX13Method.SEATS
            ? X13Method.SEATS
            : throw new InvalidOperationException( "Unknown calculation method for seasonal adjustment: " + adjustmentMethod );

      try
      {
         var spec = CreateFromTask( calculationTask, adjustmentMethodAtTimeOfCalculation );

         // A cache hit fills every output channel and the report, so the runner is skipped
         // entirely.
         if ( await TryLoadResultFromCache( calculationTask, spec, progressReporter.CancellationToken ).ConfigureAwait( false ) )
         {
            return true;
         }

         return await CalculateSeasonalAdjustment( calculationTask, spec, progressReporter.CancellationToken ).ConfigureAwait( false );
      }
      catch ( InvalidOperationException ex )
      {
         if ( calculationTask.TrendCalculationResult != null )
         {
            calculationTask.TrendCalculationResult.ErrorMessage = ex.Message;
         }

         if ( calculationTask.SeasonalComponentCalculationResult != null )
         {
            calculationTask.SeasonalComponentCalculationResult.ErrorMessage = ex.Message;
         }

         if ( calculationTask.IrregularComponentCalculationResult != null )
         {
            calculationTask.IrregularComponentCalculationResult.ErrorMessage = ex.Message;
         }

         throw;
      }
   }

   /// <summary>
   /// Builds the runner's input from the task. For example, SEATS forces AutoARIMA to true even
   /// when UseARIMA is false, while X11 follows UseARIMA. Each Generate flag is true only when the
   /// matching component result channel exists.
   /// </summary>
   internal static X13Specification CreateFromTask( SeasonalAdjustmentX13CalculationTask calculationTask, X13Method adjustmentMethod )
   {
      bool autoARIMA = adjustmentMethod == X13Method.SEATS || calculationTask.ChannelProperties.UseARIMA;

      return new X13Specification
      {
         Title = calculationTask.InputCalculationResult.Description,
         Series = calculationTask.InputCalculationResult.Series,
         InputChannelId = calculationTask.InputCalculationResult.Id,
         AdjustmentMethod = adjustmentMethod,
         IsAdjustmentMethodAuto = calculationTask.ChannelProperties.Method == SeasonalAdjustmentX13Method.Auto,
         GenerateTrendSeries = calculationTask.TrendCalculationResult != null,
         GenerateSeasonalComponentSeries = calculationTask.SeasonalComponentCalculationResult != null,
         GenerateIrregularComponentSeries = calculationTask.IrregularComponentCalculationResult != null,
         AutoARIMA = autoARIMA,
         AutoTradingDay = calculationTask.ChannelProperties.UseTradingDayDetection,
         AutoEaster = calculationTask.ChannelProperties.UseEasterDetection,
         AutoOutlier = calculationTask.ChannelProperties.UseAutoDetectOutlier,
         ConstantRegression = calculationTask.ChannelProperties.UseConstantRegression,
         IsStockSeries = calculationTask.ChannelProperties.IsStockSeries,
         Holidays = calculationTask.HolidayRegressors
      };
   }

   /// <summary>
   /// Prepares holiday regressors before calculation. It does nothing when no holiday type is
   /// chosen, when either channel already has an error, or when there is no input series.
   /// </summary>
   protected override async Task DownloadAsync( SeasonalAdjustmentX13CalculationTask calculationTask, ICalculationCoordinator coordinator )
   {
      if ( string.IsNullOrEmpty(calculationTask.ChannelProperties.HolidayType) )
      {
         return;
      }

      if ( calculationTask.InputCalculationResult.ErrorMessage != null ||
           calculationTask.OutputCalculationResult.ErrorMessage != null ||
           calculationTask.InputCalculationResult.Series == null )
      {
         return;
      }

      // First throws InvalidOperationException if the chosen HolidayType id is not among the
      // holiday types downloaded in DoAnnounce.
      var holidaySeriesNames = ((X13CommonData)calculationTask.Result.InternalSettings).Holidays
                                                                                       .First( h => h.Id == calculationTask.ChannelProperties.HolidayType )
                                                                                       .Series;
      calculationTask.HolidayRegressors = await GetHolidayVector( calculationTask.InputCalculationResult.Series, holidaySeriesNames, coordinator ).ConfigureAwait( false );
   }

   /// <summary>
   /// Starts one load per holiday series name and awaits them together. Task.WhenAll keeps the
   /// results in the same order as holidaySeriesNames, so index i matches each result to its name
   /// in the error message.
   /// </summary>
   private Task<HolidayRegressor[]> GetHolidayVector( Series series, IReadOnlyList<string> holidaySeriesNames, ICalculationCoordinator coordinator )
   {
      return Task.WhenAll( m_seriesCatalog.LoadSeriesAsync( holidaySeriesNames, new CalculationContext( coordinator.CachePreference, coordinator.CalculationContext.DownloadReason ), coordinator.CancellationToken )
                                          .Select( async (task, i) =>
                                           {
                                              var downloadResult = await task.ConfigureAwait( false );
                                              var holidaySeries = downloadResult.Result( ex => new DownloadException( $"Failed to download holiday series + '{holidaySeriesNames[i]}': {ex.Message}" ) );
                                              return new HolidayRegressor( holidaySeries.Name, GetHolidayVector( series, holidaySeries ) );
                                           } ) );
   }

   /// <summary>
   /// Builds one holiday regressor value per output period, including the three-year extension
   /// added by AggregateHolidaySeries. Each value is the period's share of its year's holidays
   /// minus the long-run mean share for that slot of the year. For example, a year with 10
   /// holidays, 2 of them in one month, gives 0.2; if that month's mean share is 0.15, the
   /// regressor is 0.05.
   /// </summary>
   public static Vector GetHolidayVector( Series series, Series holidaySeries )
   {
      SeriesCalendar CreateYearlyCalendar()
      {
         // Sizes the yearly calendar to cover the series plus three extra years. For example, 30
         // monthly observations give ceil(30 / 12) + 3 = 6 years.
         var observationsInRegular = (int)series.Calendar.GetObservationCountInOtherFrequency( SeriesCalendarFrequency.Year );
         var yearlyCountToConvert = (int)Math.Ceiling( series.Observations.Count / (double)observationsInRegular ) + 3;
         return new SeriesCalendar( SeriesCalendarFrequency.Year, Weekdays.All, series.Calendar.GetTimeFromIndex( series.Observations.StartIndex ), 0, yearlyCountToConvert );
      }

      //This is the mean holiday composition per year (mean weight for day, that is also holiday)
      Vector holidaysMeanVector = CalculateHolidayMean( holidaySeries, series.Calendar );

      //This is the count of holidaySeries per year
      SeriesCalendar yearly = CreateYearlyCalendar();
      // Yearly holiday totals used as divisors below; they are indexed by the yearly calendar
      // index.
      var holidayCountInYears = AggregateHolidaySeries( holidaySeries, yearly, yearly.StartIndex, yearly.Count );

      //this is the count of holidaySeries per series
      Vector holidayDaysAddedToSeries = AggregateHolidaySeries( holidaySeries, series.Calendar, series.Observations.StartIndex, series.Observations.Count );

      // Walks the output vector year by year, so each period is divided by the total of the year
      // it falls in.
      int addedSeriesIndex = 0;
      for ( int yearlyObsIndex = yearly.StartIndex; yearlyObsIndex < yearly.StartIndex + yearly.Count; yearlyObsIndex++ )
      {
         // Number of series periods that fall inside this one year, for example 12 for a monthly
         // series.
         int count = series.Calendar.GetRangeOfOtherSeries( yearly, yearlyObsIndex, 1, false ).Item2;
         for ( int i = 0; i < count; i++ )
         {
            // The yearly calendar can extend past the output vector, so the walk stops once every
            // output period has been processed.
            if ( addedSeriesIndex >= holidayDaysAddedToSeries.Count )
            {
               break;
            }

            if ( holidayCountInYears[yearlyObsIndex] != 0 ) //Devide by 0 can occur here...
            {
               holidayDaysAddedToSeries[addedSeriesIndex] /= holidayCountInYears[yearlyObsIndex];
            }

            // Cycles through the mean vector by position modulo its length, which equals the
            // number of periods per year.
            holidayDaysAddedToSeries[addedSeriesIndex] -= holidaysMeanVector[addedSeriesIndex % holidaysMeanVector.Count];
            addedSeriesIndex++;
         }
      }

      return holidayDaysAddedToSeries;
   }

   // The new calendar is frequency at least as sparse as the oldCalendar frequency
   public static Vector AggregateHolidaySeries( Series holidays, SeriesCalendar calendar, int startIndex, int count )
   {
      int AdjustLengthToCoverThreeYearForecast()
      {
         return 3 * (int)calendar.GetObservationCountInOtherFrequency( SeriesCalendarFrequency.Year );
      }

      int newSeriesLength = count + AdjustLengthToCoverThreeYearForecast();
      Vector calendarCounts = new Vector( newSeriesLength );
      for ( int newSeriesIndex = 0, i = startIndex; i < startIndex + newSeriesLength; i++, newSeriesIndex++ )
      {
         calendarCounts[newSeriesIndex] = GetHolidayTrueCount( holidays, calendar, i );
      }

      return calendarCounts;
   }

   /// <summary>
   /// Computes, for each slot within a year (for example each of 12 months), the fraction of all
   /// holidays in the holiday series that fall in that slot.
   /// </summary>
   public static Vector CalculateHolidayMean( Series holidays, SeriesCalendar calendar )
   {
      int ObservationsPerYear()
      {
         return (int)calendar.GetObservationCountInOtherFrequency( SeriesCalendarFrequency.Year );
      }

      SeriesCalendar CreateCalendarSpanningHolidaysInGivenFrequency()
      {
         // Number of holiday-series observations per period of the target frequency, used to size
         // a calendar of that frequency spanning the holiday data.
         double holidayCountInTimeByHolidayCalendar = holidays.Calendar.GetObservationCountInOtherFrequency( calendar.Frequency );
         int newHolidayCalendarCount = (int)Math.Ceiling( holidays.Calendar.Count / holidayCountInTimeByHolidayCalendar );
         return new SeriesCalendar( calendar.Frequency, Weekdays.All, holidays.Calendar.StartDate, 0, newHolidayCalendarCount );
      }

      var holidayCalendar = CreateCalendarSpanningHolidaysInGivenFrequency(); //May have 1, 365, 365.25, 3651 etc, freq. data.
      var holidayMean = new Vector( ObservationsPerYear() );

      for ( var count = holidayCalendar.StartIndex; count < holidayCalendar.Count; count++ )
      {
         // Maps the period to its ordinal within its year, so that the same month in different
         // years adds into the same slot.
         SeriesCalendar.GetOrdinalWithinYear( holidayCalendar.GetTimeFromIndex( count ), holidayCalendar.Frequency, out _, out var yearlyTimeOrdinal );
         holidayMean[yearlyTimeOrdinal] += GetHolidayTrueCount( holidays, holidayCalendar, count );
      }

      // Divides by the total so that the slots hold shares of all counted holidays rather than raw
      // counts.
      holidayMean /= holidayMean.Sum();
      return holidayMean;
   }

   /// <summary>
   /// Counts the holiday observations marked true within one period of otherCalendar. For example,
   /// it counts the holiday days of a daily holiday series that fall inside one month.
   /// </summary>
   private static int GetHolidayTrueCount( Series holidays, SeriesCalendar otherCalendar, int calendarIndex )
   {
      int trueCount = 0;
      (int startIndex, int count) = holidays.Calendar.GetRangeOfOtherSeries( otherCalendar, calendarIndex, 1, false );
      for ( int i = startIndex; i < startIndex + count; i++ )
      {
         trueCount += holidays.Observations[i].IsTrue ? 1 : 0;
      }

      return trueCount;
   }

   public static bool ShouldDoAdjustment( SeasonalAdjustmentX13ChannelProperties channelProperties, MetaAttributeCollection? metaAttributes )
   {
      if ( metaAttributes == null )
      {
         //It cannot do adjustment without meta, because it cannot look up calendar frequency.
         return false;
      }

      //If the channel is not conditional, the user has specified a method so it should be calculated.
      if ( !channelProperties.IsConditional )
      {
         return true;
      }

      //Automatic seasonal adjustment has detected that previous adjustment has been performed by import functions or the user manually.
      if ( channelProperties.Method == SeasonalAdjustmentX13Method.Auto &&
           !string.IsNullOrEmpty( channelProperties.ReasonForNoAutoCalculation ) )
      {
         return false;
      }

      // A conditional channel is adjusted only when neither meta attribute marks the series as
      // already seasonally adjusted.
      return !metaAttributes.ContainsAny( "SeasonAdj" ) && !metaAttributes.ContainsAny( "AnalysisSeasonalAdjustment" );
   }

   /// <summary>
   /// Runs X-13 and writes its outputs. A failure that is a cancellation returns false without
   /// caching. Any other failure puts its message on every channel and in a fresh report, then
   /// falls through to caching. Caching is governed by task.IsCacheable, which the success path
   /// takes from the runner result.
   /// </summary>
   private async Task<bool> CalculateSeasonalAdjustment( SeasonalAdjustmentX13CalculationTask calculationTask, X13Specification spec, CancellationToken cancellationToken )
   {
      var inputSeries = calculationTask.InputCalculationResult.Series;
      try
      {
         var resultX13 = await m_runner.DoCalculation( spec, cancellationToken ).ConfigureAwait( false );

         // Only the adjusted output keeps the input's primary name; the component series are
         // created without one.
         SaveToResult( calculationTask.OutputCalculationResult, resultX13.AdjustedValues, "Seasonal adjustment", primaryName: inputSeries?.PrimaryName );
         SaveToResult( calculationTask.TrendCalculationResult, resultX13.TrendValues, "Trend series" );
         SaveToResult( calculationTask.SeasonalComponentCalculationResult, resultX13.SeasonalComponentValues, "Seasonal component" );
         SaveToResult( calculationTask.IrregularComponentCalculationResult, resultX13.IrregularComponentValues, "Irregular component" );
         calculationTask.PartialHtmlReport = resultX13.Report;
         calculationTask.IsCacheable = resultX13.IsCacheable;

         // Builds a channel's series on the input calendar when values exist. Otherwise it records
         // an error and marks the report as failed. A missing result channel means that component
         // was not requested.
         void SaveToResult( ChannelCalculationResult? resultChannel, ObservationValueCollection? values, string errorName, string? primaryName = null )
         {
            if ( resultChannel == null )
            {
               return;
            }

            if ( inputSeries != null && values != null && resultChannel.MetaAttributes != null )
            {
               resultChannel.Series = new Series( inputSeries.Name,
                  primaryName,
                  values,
                  inputSeries.Calendar,
                  resultChannel.MetaAttributes );
            }
            else if ( resultX13.Report != null )
            {
               // A report with no path but an error message means the run failed as a whole. That
               // message is therefore put on both this channel and the main output channel.
               if ( resultX13.Report.Path == null && !string.IsNullOrEmpty( resultX13.Report.ErrorMessage ) )
               {
                  resultChannel.ErrorMessage = calculationTask.OutputCalculationResult.ErrorMessage = resultX13.Report.ErrorMessage;
               }
               else
               {
                  // Otherwise the report exists, so the generic message points the user to it, and
                  // the report's own error message is replaced too.
                  resultX13.Report.ErrorMessage = resultChannel.ErrorMessage = errorName + " could not be calculated. See report for this series.";
               }

               resultX13.Report.HasErrors = true;
            }
         }
      }
      catch ( AggregateException ex )
      {
         // Cancellation leaves channels untouched and skips caching by returning before
         // TryCacheResult.
         if ( ex.IsOperationCanceled() )
         {
            return false;
         }

         // A single wrapped exception is unwrapped, so its own message is shown rather than the
         // aggregate's.
         var message = ex.UnwrapIfSingle().Message;
         calculationTask.OutputCalculationResult.ErrorMessage = message;
         if ( calculationTask.TrendCalculationResult != null )
         {
            calculationTask.TrendCalculationResult.ErrorMessage = message;
         }

         if ( calculationTask.SeasonalComponentCalculationResult != null )
         {
            calculationTask.SeasonalComponentCalculationResult.ErrorMessage = message;
         }

         if ( calculationTask.IrregularComponentCalculationResult != null )
         {
            calculationTask.IrregularComponentCalculationResult.ErrorMessage = message;
         }

         calculationTask.PartialHtmlReport = new X13PartialHtmlReport( calculationTask.OutputCalculationResult.Description, message );
         Logger.LogError( ex, "Error in Seasonal adjustment X-13" );
      }

      TryCacheResult( calculationTask, spec );

      // Returns false if cancellation was requested during the run, even when results were already
      // written.
      return !cancellationToken.IsCancellationRequested;
   }

   protected override bool CreatesNewCalendar => true;

   /// <summary>
   /// Returns no report when there are none. Otherwise the aggregator is returned both as the lazy
   /// index generator and as the disposable, so whoever receives the pair owns its cleanup.
   /// </summary>
   protected override (Lazy<Task<string>>?, IDisposable?) GenerateHtmlReport( IEnumerable<IPartialHtmlReport> reports )
   {
      var attachedReports = reports.ToList();
      if ( attachedReports.Count == 0 )
      {
         return (null, null);
      }

      var indexGenerator = new X13HtmlReportAggregator( m_fileAccessor, m_temporaryFileManager, attachedReports );
      return (new Lazy<Task<string>>( indexGenerator.GenerateIndex ), indexGenerator);
   }

   /// <summary>
   /// Looks up the local cache first and the server second. A local entry counts only if its stored
   /// Properties equal spec.Spec exactly, and a server entry only if it equals
   /// spec.SpecOutputInvariant. A server hit is then written to the local cache.
   /// </summary>
   private async Task<bool> TryLoadResultFromCache( SeasonalAdjustmentX13CalculationTask task, X13Specification spec, CancellationToken cancellationToken )
   {
      var inputSeries = task.InputCalculationResult.Series;
      if ( inputSeries == null )
      {
         return false;
      }

      bool foundLocalCache;

      // Loads from disk if it's there
      if ( m_analysisResultCache.TryGetItem( spec.Hash, out X13CachedResult? cachedResult ) )
      {
         if ( spec.Spec == cachedResult.Properties )
         {
            foundLocalCache = true;
            m_usageCounter.Increment( "Framework.Analysis.SeasonalAdjustment.x13.Cache.Read" );
            // Marks the entry as recently used in the local cache.
            m_analysisResultCache.MarkItemUsed( spec.Hash );
         }
         else
         {
            // Hash collision
            foundLocalCache = false;
            m_usageCounter.Increment( "Framework.Analysis.SeasonalAdjustment.X13.Cache.FalsePositive" );
         }
      }
      else
      {
         foundLocalCache = false;
      }

      // Loads from server
      if ( !foundLocalCache )
      {
         cachedResult = await TryLoadFromServerCache( spec, cancellationToken ).ConfigureAwait( false );
         if ( cachedResult == null )
         {
            return false;
         }

         if ( cachedResult.Properties != spec.SpecOutputInvariant )
         {
            //Hash collision
            m_usageCounter.Increment( "Framework.Analysis.SeasonalAdjustment.X13.ServerCache.FalsePositive" );
            return false;
         }

         m_usageCounter.Increment( "Framework.Analysis.SeasonalAdjustment.X13.ServerCache.Read" );
      }

      // The null-forgiving operator is justified because both paths reaching this line leave
      // cachedResult non-null.
      SetResult( task.OutputCalculationResult, cachedResult!.OutputError, cachedResult.OutputSeries );
      SetResult( task.TrendCalculationResult, cachedResult.TrendError, cachedResult.TrendSeries );
      SetResult( task.SeasonalComponentCalculationResult, cachedResult.SeasonalComponentTrendError, cachedResult.SeasonalComponentTrendSeries );
      SetResult( task.IrregularComponentCalculationResult, cachedResult.IrregularComponentTrendError, cachedResult.IrregularComponentTrendSeries );

      task.PartialHtmlReport = new CachedX13PartialHtmlReport( task.InputCalculationResult.Description, m_fileAccessor, cachedResult.Report, m_temporaryFileManager.GenerateTemporaryDirectoryPath() );

      if ( !foundLocalCache )
      {
         // Server results are forced cacheable so they are stored locally and found there next
         // time.
         task.IsCacheable = true;
         TryCacheResult( task, spec );
      }

      return true;

      // Whitespace-only cached errors become null, so an empty field does not show as an error.
      // Series are rebuilt only for channels that have meta attributes.
      void SetResult( ChannelCalculationResult? result, string? errorMessage, CachedSeries series )
      {
         if ( result == null )
         {
            return;
         }

         result.ErrorMessage = string.IsNullOrWhiteSpace( errorMessage ) ? null : errorMessage;
         if ( result.MetaAttributes != null )
         {
            result.Series = series.ToSeries( inputSeries.Name, inputSeries.PrimaryName, inputSeries.Calendar, result.MetaAttributes );
         }
      }
   }

   /// <summary>
   /// Returns null, never throws, when the series has no primary name, when the server answers with
   /// anything but 200 OK, or when any exception occurs; all of these count as a cache miss.
   /// </summary>
   private async Task<X13CachedResult?> TryLoadFromServerCache( X13Specification spec, CancellationToken cancellationToken )
   {
      var primName = spec.Series == null ? null : X13Runner.GetSeriesPrimName( spec.Series );
      if ( primName == null )
      {
         return null;
      }

      try
      {
         var type = X13Runner.GetJsonCacheParameter( spec );
         var hash = spec.HashOutputInvariant;

         // Builds the request from the primary name, the URI-escaped JSON parameter string and the
         // output-invariant hash; the Invariant formatting keeps it culture-independent.
         var endPoint = Invariant( $"CalculationCache/fetch?code={primName}&type=X13&parameters={Uri.EscapeDataString( type )}&data_hash={hash}" );
         Logger.LogDebug( $"Asking server for cached X13 calculation: {endPoint}" );

         using var response = await m_webConnector.DownloadJsonAsync( endPoint, JsonRequestData.Get(), cancellationToken ).ConfigureAwait( false );
         if ( response.StatusCode != HttpStatusCode.OK )
         {
            Logger.LogDebug( $"No server cached X13 calculation for {primName}. Status {response.StatusCode} {response.ErrorText}" );
            return null;
         }

         return await JsonSerializer.DeserializeAsync<X13CachedResult>( response.ResponseStream(), JsonSerializerOptions.Web, cancellationToken ).ConfigureAwait( false );
      }
      catch ( Exception ex )
      {
         Logger.LogError( ex, "Failed to load X13 cache from server" );
         return null;
      }
   }

   /// <summary>
   /// Stores outputs, errors and the serialized report under spec.Hash. The entry keeps spec.Spec
   /// as its Properties, and TryLoadResultFromCache compares against that on the next lookup.
   /// </summary>
   private void TryCacheResult( SeasonalAdjustmentX13CalculationTask task, X13Specification spec )
   {
      if ( !task.IsCacheable )
      {
         return;
      }

      var result = new X13CachedResult( spec.Spec,
         new CachedSeries( task.OutputCalculationResult.Series ),
         task.OutputCalculationResult.ErrorMessage,
         new CachedSeries( task.TrendCalculationResult?.Series ),
         new CachedSeries( task.SeasonalComponentCalculationResult?.Series ),
         new CachedSeries( task.IrregularComponentCalculationResult?.Series ),
         task.TrendCalculationResult?.ErrorMessage,
         task.SeasonalComponentCalculationResult?.ErrorMessage,
         task.IrregularComponentCalculationResult?.ErrorMessage,
         CachedX13PartialHtmlReport.SerializeReportToCache( task.PartialHtmlReport ) );

      m_usageCounter.Increment( "Framework.Analysis.SeasonalAdjustment.x13.Cache.Write" );
      m_analysisResultCache.StoreItem( spec.Hash, result );
   }
}
