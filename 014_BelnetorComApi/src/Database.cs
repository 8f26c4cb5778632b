/*
 * Exposes a COM-visible database facade over catalogs, a relative reference resolver, a
 * calculation engine, a central database communicator and a search loader. The fetch, create,
 * upload, delete, metadata-information and search methods check a license feature, increment a
 * named usage counter and turn COM variants (a string, object arrays of one or two dimensions, or
 * wrapper objects) into lists before handing the work on. Fetch methods return wrappers around
 * unfinished tasks. Results stay in the order of the requested names even when relative references
 * and direct names load through separate paths. Series creation validates names and arrays, then
 * builds the series and its metadata asynchronously. Uploads and deletions block until the server
 * answers, while unified series requests complete per-expression task sources after the
 * calculation and trim all series to one shared calendar range.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen;
using ZallaRen.AccountSettings;
using ZallaRen.Analytics.Providers.CentralDatabase;
using ZallaRen.Collections;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;
using ZallaRen.DataSeries;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;

namespace Belnetor.ComApi
{
	/// <summary>
	/// Represents a database. Don't rename, methods/properties are used by en external tool
	/// </summary>
	[ComVisible(true), ClassInterface(ClassInterfaceType.None), ComDefaultInterface(typeof(IDatabase)), Guid("551F064F-9666-454E-8509-040EED14CBBC")]
	public sealed class Database : MarshalByRefObject, IDatabase
	{
		private readonly ISeriesCatalog m_seriesCatalog;
		private readonly IEntityCatalog m_entityCatalog;
		private readonly ISeriesWithRevisionsCatalog m_seriesWithRevisionsCatalog;
		/// <summary>
		/// Turns relative references into entities whose primary names then drive series loading;
		/// FetchOneEntity also sends plain names through it.
		/// </summary>
		private readonly IRelativeReferenceResolver m_relativeReferenceResolver;
		/// <summary>
		/// Used only by unified series requests routed from FetchSeries.
		/// </summary>
		private readonly ICalculationEngine m_calculationEngine;
		private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;
		/// <summary>
		/// Used by uploads and deletions, which both block on its tasks.
		/// </summary>
		private readonly ICentralDatabaseCommunicator m_communicator;
		private readonly IConverter m_converter;
		private readonly ITitleGenerator m_titleGenerator;
		private readonly ILogger m_logger;
		private readonly ISearchResultLoader m_searchResultLoader;
		private readonly IEntityDefinitionCollectionSource m_entityDefinitionCollectionSource;
		/// <summary>
		/// License gate queried with "ApiEntity", "ApiRevisions" or "ApiSearch" before each counted
		/// operation.
		/// </summary>
		private readonly IAccountRoleSource m_accountTypeInformation;
		private readonly IUsageCounter m_usageCounter;
		/// <summary>
		/// Same object as m_usageCounter when that counter also implements IUsageCounterContainer,
		/// otherwise null.
		/// </summary>
		private readonly IUsageCounterContainer m_usageCounterContainer;

		/// <summary>
		/// Initializes a new instance of the <see cref="Database"/> class.
		/// </summary>
		public Database(ISeriesCatalog seriesCatalog, IEntityCatalog entityCatalog, ISeriesWithRevisionsCatalog seriesWithRevisionsCatalog, ICalculationEngine calculationEngine, IDictionaryAttributeCollectionSource attributeCollectionSource, ITitleGenerator titleGenerator, ICentralDatabaseCommunicator communicator, IConverter converter, IRelativeReferenceResolver relativeReferenceResolver, ILogger logger, ISearchResultLoader searchResultLoader, IEntityDefinitionCollectionSource entityDefinitionCollectionSource, IAccountRoleSource accountTypeInformation, IUsageCounter usageCounter)
		{
			m_seriesCatalog = seriesCatalog;
			m_entityCatalog = entityCatalog;
			m_seriesWithRevisionsCatalog = seriesWithRevisionsCatalog;
			m_relativeReferenceResolver = relativeReferenceResolver;
			m_calculationEngine = calculationEngine;
			m_attributeCollectionSource = attributeCollectionSource;
			m_titleGenerator = titleGenerator;
			m_communicator = communicator;
			m_converter = converter;
			m_logger = logger;
			m_searchResultLoader = searchResultLoader;
			m_entityDefinitionCollectionSource = entityDefinitionCollectionSource;
			m_accountTypeInformation = accountTypeInformation;
			m_usageCounter = usageCounter;
			// The as cast yields null for a counter without a container, and StoreUsageCounter
			// then does nothing.
			m_usageCounterContainer = usageCounter as IUsageCounterContainer;
		}

		/// <summary>
		/// Requests one series
		/// </summary>
		public ISeries FetchOneSeries(string seriesName)
		{
			// Logging happens before the license check, so denied calls are logged too.
			m_logger.LogDebug($"IDatabase.FetchOneSeries('{seriesName}'");

			if (!m_accountTypeInformation.HasAccess("ApiEntity"))
				throw new InvalidOperationException("Access denied for this license");

			m_usageCounter.Increment("Belnetor.ComApi.Database.FetchOneSeries");
			// ResolveSeries returns an unfinished task that is handed to the wrapper as it is, so
			// load errors surface through the returned object rather than as exceptions from this
			// call.
			var drr = ResolveSeries(seriesName);

			// Store is reached only on paths that do not throw first; a call that fails after the
			// increment does not store here.
			StoreUsageCounter();
			return new SeriesWrapper(seriesName, drr, m_attributeCollectionSource, m_titleGenerator, m_converter);
		}

		private void StoreUsageCounter()
		{
			// Null-conditional call: without a container the counts are incremented but never
			// stored by this class.
			m_usageCounterContainer?.Store();
		}

		/// <summary>
		/// Requests one <see cref="ISeriesWithRevisions"/>
		/// </summary>
		public ISeriesWithRevisions FetchOneSeriesWithRevisions(string seriesName)
		{
			m_logger.LogDebug($"IDatabase.FetchOneSeries('{seriesName}'");

			if (!m_accountTypeInformation.HasAccess("ApiRevisions"))
				throw new InvalidOperationException("Access denied for this license");

			m_usageCounter.Increment("Belnetor.ComApi.Database.FetchOneSeriesWithRevisions");
			// Relative references are resolved to a primary name first; other names are just
			// lowercased before the revisions catalog is asked.
			var drr = ResolveSeriesWithRevision(seriesName);

			StoreUsageCounter();
			return new SeriesWithRevisionsWrapper(drr, m_attributeCollectionSource, m_titleGenerator, m_converter);
		}

		/// <summary>
		/// Requests one or more series with revisions. Accepts System.Object as Variant
		/// is not directly callable from TheBeast.
		/// </summary>
		public ISeriesWithRevisions[] FetchSeriesWithRevisions(object /* string | Array */ seriesNames)
		{
			m_logger.LogDebug($"IDatabase.FetchSeriesWithRevisions('{seriesNames}'");

			if (!m_accountTypeInformation.HasAccess("ApiRevisions"))
				throw new InvalidOperationException("Access denied for this license");

			m_usageCounter.Increment("Belnetor.ComApi.Database.FetchSeriesWithRevisions");
			// Accepts a single string or a one- or two-dimensional object array of strings; any
			// other input throws ArgumentException.
			var names = ResolveStrings(seriesNames);
			// An empty array returns an empty result without starting any load.
			if (names.Count == 0)
			{
				StoreUsageCounter();
				return Array.Empty<ISeriesWithRevisions>();
			}

			// ResolveSeriesWithRevisions yields tasks in input order, so the i-th wrapper belongs
			// to the i-th name; ToArray creates the wrappers, not finished loads.
			var responses = ResolveSeriesWithRevisions(names).Select(s => (ISeriesWithRevisions)new SeriesWithRevisionsWrapper(s, m_attributeCollectionSource, m_titleGenerator, m_converter)).ToArray();
			StoreUsageCounter();
			return responses;
		}

		/// <summary>
		/// Requests one or more series. Accepts System.Object as Variant
		/// is not directly callable from TheBeast.
		/// </summary>
		ISeries[] IDatabase.FetchSeries(object /* string | Array */ seriesNames)
		{
			m_logger.LogDebug($"IDatabase.FetchSeries('{seriesNames}'");

			if (!m_accountTypeInformation.HasAccess("ApiEntity"))
				throw new InvalidOperationException("Access denied for this license");

			m_usageCounter.Increment("Belnetor.ComApi.Database.FetchSeries");
			// A request built by CreateUnifiedSeriesRequest goes to the calculation engine instead
			// of name lookup; the cast expects the concrete SeriesRequest.
			var exp = seriesNames as ISeriesRequest;
			if (exp != null)
			{
				StoreUsageCounter();
				return RequestUnifiedSeries((SeriesRequest)exp);
			}

			var names = ResolveStrings(seriesNames);
			// A single name goes through FetchOneSeries, which increments its own counter as well,
			// so such a call is counted under both names.
			if (names.Count == 1)
			{
				StoreUsageCounter();
				return new ISeries[] { FetchOneSeries(names[0]) };
			}

			// ZipSafe pairs each load task with its original name by position; the wrapper keeps
			// the caller's spelling while the catalog got the lowercased or resolved name.
			var responses = ResolveSeries(names).ZipSafe(names, (series, name) => (ISeries)new SeriesWrapper(name, series, m_attributeCollectionSource, m_titleGenerator, m_converter)).ToArray();
			StoreUsageCounter();
			return responses;
		}

		/// <summary>
		/// Resolves the List-object containing an unknown object type
		/// </summary>
		public static List<object> ResolveList(object input)
		{
			// A value that is not an array, including a single string, comes back as a one-element
			// list.
			if (!input.GetType().IsArray)
				return new List<object>(1) { input };

			Type? oldType = null;

			// Array covariance lets string[] and other reference-type arrays match object?[] here;
			// value-type arrays such as int[] do not and reach the final throw.
			if (input is object?[] array)
			{
				int size = array.GetLength(0);
				var retval = new List<object>(size);

				// Looping from GetLowerBound to GetUpperBound reads arrays whose lower bound is
				// not zero, such as one-based arrays passed through COM.
				for (int i = array.GetLowerBound(0), n = array.GetUpperBound(0); i <= n; i++)
				{
					var item = array[i];
					if (item == null)
						throw new ArgumentException("Value must not be null");

					var currentType = item.GetType();
					// The first element fixes the element type: for example {"a", 1} throws,
					// naming String and Int32.
					if (oldType == null)
						oldType = currentType;
					else if (oldType != currentType)
						throw new ArgumentException("The list must only contain one type. Found both " + oldType.Name + " and " + currentType.Name);

					retval.Add(item);
				}

				return retval;
			}

			// Two-dimensional input is flattened row by row: a 2 by 3 matrix yields r0c0, r0c1,
			// r0c2, r1c0, r1c1, r1c2.
			if (input is object?[,] matrix)
			{
				int rows = matrix.GetLength(0);
				int cols = matrix.GetLength(1);

				var retval = new List<object>(rows * cols);

				for (int row = matrix.GetLowerBound(0), nRow = matrix.GetUpperBound(0); row <= nRow; row++)
				{
					for (int col = matrix.GetLowerBound(1), nCol = matrix.GetUpperBound(1); col <= nCol; col++)
					{
						var item = matrix[row, col];
						if (item == null)
							throw new ArgumentException("Value must not be null");

						var currentType = item.GetType();
						if (oldType == null)
							oldType = currentType;
						else if (oldType != currentType)
							throw new ArgumentException("The list must only contain one type. Found both " + oldType.Name + " and " + currentType.Name);

						retval.Add(item);
					}
				}

				return retval;
			}

			throw new ArgumentException("Unknown data type");
		}

		/// <summary>
		/// Resolves the List-object containing a string
		/// </summary>
		public static List<string> ResolveStrings(object input)
		{
			// Same shapes as ResolveList, but each element must be a string; error messages give
			// the position in the array's own bounds.
			if (input is string text)
				return new List<string>(1) { text };

			if (input is object[] objects)
			{
				int size = objects.GetLength(0);
				var retval = new List<string>(size);
				for (int i = objects.GetLowerBound(0), n = objects.GetUpperBound(0); i <= n; i++)
				{
					if (!(objects[i] is string str))
						throw new ArgumentException("Unknown data type at [" + i + "]");

					retval.Add(str);
				}

				return retval;
			}

			// Cells are read row-major, so a 2 by 2 block of names comes out top-left, top-right,
			// bottom-left, bottom-right.
			if (input is object[,] matrix)
			{
				int rows = matrix.GetLength(0);
				int cols = matrix.GetLength(1);

				var retval = new List<string>(rows * cols);

				for (int row = matrix.GetLowerBound(0), nRow = matrix.GetUpperBound(0); row <= nRow; row++)
				{
					for (int col = matrix.GetLowerBound(1), nCol = matrix.GetUpperBound(1); col <= nCol; col++)
					{
						if (!(matrix[row, col] is string str))
							throw new ArgumentException("Unknown data type at [" + row + ", " + col + "]");

						retval.Add(str);
					}
				}

				return retval;
			}

			// Null input, arrays of other ranks and non-string scalars all end here.
			throw new ArgumentException("Unknown data type");
		}

		/// <summary>
		/// Requests one entity
		/// </summary>
		public IEntity FetchOneEntity(string entityName)
		{
			m_logger.LogDebug($"IDatabase.FetchOneEntity('{entityName}'");

			if (!m_accountTypeInformation.HasAccess("ApiEntity"))
				throw new InvalidOperationException("Access denied for this license");

			m_usageCounter.Increment("Belnetor.ComApi.Database.FetchOneEntity");
			Dictionary<string, string> param = new Dictionary<string, string>();
			// Even a plain name passes through the relative reference resolver with an empty
			// parameter dictionary; SingleItemUnwrap requires exactly one result for the one
			// identifier.
			Task<DownloadResult<ZallaRen.Common.Entities.IEntity>> drr = SingleItemUnwrap(m_relativeReferenceResolver.ResolveRelativeReferences(new[] { (new ItemIdentifier(entityName, null), (IDictionary<string, string>)param) }, new CalculationContext(CachePreference.DownloadIfOlder, null), CancellationToken.None));

			StoreUsageCounter();
			// The wrapper gets three tasks that each await the same download task and pull out the
			// primary name, the error or the metadata; a null result yields null in all three.
			return new EntityWrapper(entityName, PrimaryNameFromResult(drr), ErrorFromResult(drr), MetadataFromResult(drr), m_attributeCollectionSource, m_titleGenerator, m_converter);
		}

		/// <summary>
		/// Requests one or more entities. Accepts System.Object as Variant
		/// is not directly callable from TheBeast.
		/// </summary>
		IEntity[] IDatabase.FetchEntities(object /* string | Array */ entityNames)
		{
			m_logger.LogDebug($"IDatabase.FetchEntities('{entityNames}'");

			if (!m_accountTypeInformation.HasAccess("ApiEntity"))
				throw new InvalidOperationException("Access denied for this license");

			m_usageCounter.Increment("Belnetor.ComApi.Database.FetchEntities");

			//string
			if (entityNames is string str)
			{
				// A lone string is handled by FetchOneEntity, which increments its own counter
				// too.
				StoreUsageCounter();
				return new IEntity[] { FetchOneEntity(str) };
			}

			//multidimensional array
			if (entityNames is object?[,] dimensions)
			{
				// Two-dimensional names go straight to the entity catalog with AvoidCache and keep
				// their case; this branch does not resolve relative references.
				int rows = dimensions.GetLength(0);
				int cols = dimensions.GetLength(1);
				var names = new List<string>(rows * cols);

				for (int row = dimensions.GetLowerBound(0), nRow = dimensions.GetUpperBound(0); row <= nRow; row++)
				{
					for (int col = dimensions.GetLowerBound(1), nCol = dimensions.GetUpperBound(1); col <= nCol; col++)
					{
						if (!(dimensions[row, col] is string value))
							throw new ArgumentException("Unknown datatype at [" + row + ", " + col + "]");

						names.Add(value);
					}
				}

				// Load tasks are paired with names by position and wrapped; ToArray below creates
				// all wrappers before returning.
				var responses = CatalogExtensions.LoadEntitiesAsync(m_entityCatalog, names, new CalculationContext(CachePreference.AvoidCache, null), CancellationToken.None).ZipSafe(names, (first, second) => (IEntity)new EntityWrapper(second, PrimaryNameFromResult(first), ErrorFromResult(first), MetadataFromResult(first), m_attributeCollectionSource, m_titleGenerator, m_converter));

				StoreUsageCounter();
				return responses.ToArray();
			}

			//array
			if (entityNames is object?[] srcArray)
			{
				int rowSize = srcArray.GetLength(0);
				var names = new List<string>(rowSize);

				for (int row = srcArray.GetLowerBound(0), nRow = srcArray.GetUpperBound(0); row <= nRow; row++)
				{
					if (!(srcArray[row] is string value))
						throw new ArgumentException("Unknown datatype at [" + row + "]");

					// One-dimensional names are lowercased before ResolveEntities, which splits
					// relative references from direct names and uses DownloadIfOlder.
					names.Add(value.ToLowerInvariant());
				}

				var responses = ResolveEntities(names);

				StoreUsageCounter();
				return responses.ZipSafe(names, (first, second) => (IEntity)new EntityWrapper(second, PrimaryNameFromResult(first), ErrorFromResult(first), MetadataFromResult(first), m_attributeCollectionSource, m_titleGenerator, m_converter)).ToArray();
			}

			// Reached for any other type, such as an array of a value type.
			throw new ArgumentException("Unknown datatype " + entityNames.GetType());
		}


		/// <summary>
		/// Creates a series object by daily value dates and values.
		/// </summary>
		ISeries IDatabase.CreateSeriesObject(string name, string description, string region, string category, SeriesFrequency frequency, SeriesWeekdays dayMask, object /* datetime | datetime[] */ startDateOrDates, object /* double[] */ values, IMetadata metadata)
		{
			// Null forecast flags make the shared method skip flag validation and count the call
			// under the plain CreateSeriesObject name.
			return CreateSeriesObjectWithForecastFlags(name, description, region, category, frequency, dayMask, startDateOrDates, values, null, metadata);
		}

		public ISeries CreateSeriesObjectWithForecastFlags(string name, string description, string region, string category, SeriesFrequency frequency, SeriesWeekdays dayMask, object /* datetime | datetime[] */ startDateOrDates, object /* double[] */ values, object /* boolean[] */ forecastFlags, IMetadata metadata)
		{
			if (!m_accountTypeInformation.HasAccess("ApiEntity"))
				throw new InvalidOperationException("Access denied for this license");

			// Counter key example: with flags it ends in CreateSeriesObjectWithForecastFlags,
			// without them in CreateSeriesObject.
			m_usageCounter.Increment("Belnetor.ComApi.Database.CreateSeriesObject" + (forecastFlags == null ? string.Empty : "WithForecastFlags"));
			ArgumentExceptionEx.ThrowIfNullOrEmpty(name, "name");
			ArgumentExceptionEx.ThrowIfNullOrEmpty(description, "description");
			ArgumentExceptionEx.ThrowIfNullOrEmpty(region, "region");
			ArgumentExceptionEx.ThrowIfNullOrEmpty(category, "category");
			ArgumentNullExceptionEx.ThrowIfNull(startDateOrDates, "startDateOrDates");
			ArgumentNullExceptionEx.ThrowIfNull(values, "values");
			// The metadata must be a MetadataWrapper; its collection is frozen before it becomes
			// the parent of the series metadata built later.
			MetadataWrapper metadataWrapper = (MetadataWrapper)metadata;
			metadataWrapper.MetaAttributeCollection.MakeImmutable();


			DateTime[] dates;
			try
			{
				// When flattening fails with InvalidCastException, the failure is rethrown as
				// ArgumentException naming startDateOrDates.
				dates = GuessDates(startDateOrDates);
			}
			catch (InvalidCastException e)
			{
				throw new ArgumentException("startDateOrDates must be a `datetime` or an array of `datetime`", nameof(startDateOrDates), e);
			}
			if (dates.Length == 0)
				throw new ArgumentOutOfRangeException(nameof(startDateOrDates), "There must be at least one date");

			// Example: "IH:MB:Foo" becomes "ih:mb:foo", used as the wrapper name and PrimName
			// attribute, and the primary name "foo", used as the series name.
			string lowercaseName = name.ToLowerInvariant();
			string primaryName = RemovePrefixAndValidate(lowercaseName);
			// Values are flattened from any array shape; a scalar throws ArgumentException.
			double[] observations = GuessObservations(values);
			if (observations.Length == 0)
				throw new ArgumentOutOfRangeException(nameof(startDateOrDates), "There must be at least one value");
			// Accepted: one start date with any number of values, or one date per value. One date
			// with 5 values passes; 3 dates with 5 values throws.
			if (dates.Length > 1 && dates.Length != observations.Length)
				throw new ArgumentOutOfRangeException(nameof(startDateOrDates), dates.Length, "There must be one start date or the same number of dates as values");

			bool[]? forecastFlagArray;
			if (forecastFlags != null)
			{
				forecastFlagArray = GuessForecasts(forecastFlags);
				// Lengths must match because the flag at index i marks the value at index i as a
				// forecast.
				if (forecastFlagArray.Length != observations.Length)
					throw new ArgumentOutOfRangeException(nameof(forecastFlags), forecastFlagArray.Length, "The arrays forecastFlags and values must be equally long");
			}
			else
				forecastFlagArray = null;

			// Highest and Lowest are replaced by Daily and Annual before the cast below, which
			// maps enum values by number.
			if (frequency == SeriesFrequency.Highest)
				frequency = SeriesFrequency.Daily;
			if (frequency == SeriesFrequency.Lowest)
				frequency = SeriesFrequency.Annual;

			SeriesCalendarFrequency calendarFrequency = (SeriesCalendarFrequency)frequency;
			// The day mask is likewise cast by numeric value.
			Weekdays calendarDayMask = (Weekdays)dayMask;
			IEnumerable<ObservationValue> obs;
			// obs is a deferred query; it is only enumerated inside CreateDailyObservation, into
			// an array or zipped with the dates.
			if (forecastFlagArray != null)
				obs = observations.Select((x, i) => new ObservationValue(x, forecastFlagArray[i] ? ObservationProperties.Forecast : 0));
			else
				obs = observations.Select(x => new ObservationValue(x));

			// The task is not awaited here, so errors raised inside it, such as an unknown region,
			// appear through the wrapper rather than as exceptions from this method.
			Task<DownloadResult<Series>> response = CreateDailyObservation(description, region, category, dayMask, metadataWrapper, dates, lowercaseName, primaryName, observations, calendarFrequency, calendarDayMask, obs);

			StoreUsageCounter();
			return new SeriesWrapper(lowercaseName, response, m_attributeCollectionSource, m_titleGenerator, m_converter);
		}

		/// <summary>
		/// Builds the series and its metadata from a start date or from one date per value.
		/// </summary>
		private async Task<DownloadResult<Series>> CreateDailyObservation(string description, string region, string category, SeriesWeekdays dayMask, MetadataWrapper metadataWrapper, DateTime[] dates, string lowercaseName, string primaryName, double[] observations, SeriesCalendarFrequency calendarFrequency, Weekdays calendarDayMask, IEnumerable<ObservationValue> obs)
		{
			Series series;
			// One date with several values is a start date from which the calendar generates the
			// remaining points; one date with one value takes the dated branch below.
			if (dates.Length == 1 && observations.Length > 1)
			{
				DateTime startDate = dates[0];
				var calendar = new SeriesCalendar(calendarFrequency, calendarDayMask, startDate, 0, observations.Length, null);
				DateTime firstDate = calendar.GetTimeFromIndex(0);
				// If index 0 maps to a time after startDate, the calendar is rebuilt from that
				// first time; the StartDate attribute still receives the caller's date.
				if (firstDate > startDate)
					calendar = new SeriesCalendar(calendarFrequency, calendarDayMask, firstDate, 0, observations.Length, null);

				var values = new ObservationValueCollection(obs.ToArray(), 0);
				// The calendar is built for observations.Length points: with 5 values lastIndex is
				// 4, giving the last and previous last values at 4 and 3. This branch has at least
				// two values, so lastIndex - 1 exists.
				int lastIndex = calendar.Count - 1;
				ObservationValue lastValue = values[lastIndex];
				ObservationValue previousLastValue = values[lastIndex - 1];
				DateTime endDate = calendar.GetTimeFromIndex(calendar.Count - 1);

				var meta = await CreateMetaAttributeCollection(lowercaseName, description, region, category, startDate, calendarFrequency, calendarDayMask, metadataWrapper.MetaAttributeCollection, endDate, lastValue, previousLastValue);
				series = new Series(primaryName, primaryName, values, calendar, meta);
			}
			else
			{
				// Zip pairs dates with values by position; here the two counts are equal, or both
				// are 1.
				var datedValues = dates.Zip(obs, (date, value) => (date, value)).ToList();
				// The start is the smallest date, while the last and previous last values come
				// from the last two positions in the caller's order, not from the latest dates.
				DateTime startDate = dates.Min();
				DateTime endDate = DateTime.MinValue;
				ObservationValue? lastValue = null;
				ObservationValue? previousLastValue = null;
				if (datedValues.Count > 0)
				{
					int lastIndex = datedValues.Count - 1;
					var (date, value) = datedValues[lastIndex];
					endDate = date;
					lastValue = value;
					if (datedValues.Count > 1)
						previousLastValue = datedValues[lastIndex - 1].value;
				}

				var meta = await CreateMetaAttributeCollection(lowercaseName, description, region, category, startDate, calendarFrequency, calendarDayMask, metadataWrapper.MetaAttributeCollection, endDate, lastValue, previousLastValue);
				series = new Series(primaryName, primaryName, datedValues, calendarFrequency, calendarDayMask, meta, false);
			}

			// The series is built locally, so the result is marked Downloaded and carries no
			// error.
			return new DownloadResult<Series>(series, null, DownloadItemCacheStatus.Downloaded, null, false);
		}

		private async Task<DownloadResult<Series>> ResolveSeries(string seriesName)
		{
			string name;
			// A relative reference is first resolved to an entity whose primary name is loaded;
			// other names are only lowercased.
			if (Identifier.IsRelativeReference(seriesName))
			{
				var param = new Dictionary<string, string>();
				var resolvedEntity = (await m_relativeReferenceResolver.ResolveRelativeReferences(new[] { (new ItemIdentifier(seriesName, null), (IDictionary<string, string>)param) }, new CalculationContext(CachePreference.DownloadIfOlder, null), CancellationToken.None).ConfigureAwait(false)).Single();
				// A resolver error comes back as a Series-typed error result instead of an
				// exception, so it reaches the wrapper like a load failure.
				if (resolvedEntity?.DownloadError != null)
					return resolvedEntity.CastError<Series>();

				name = resolvedEntity?.Data?.PrimaryName ?? throw new InvalidOperationException("resolvedEntity.Data?.PrimaryName == null");
			}
			else
			{
				name = seriesName.ToLowerInvariant();
			}

			// One name in gives one task out: Single takes that task and it is awaited here.
			return await CatalogExtensions.LoadSeriesAsync(m_seriesCatalog, new[] { name }, new CalculationContext(CachePreference.DownloadIfOlder, null), CancellationToken.None).Single().ConfigureAwait(false);
		}

		private async Task<DownloadResult<ZallaRen.DataSeries.ISeriesWithRevisions>> ResolveSeriesWithRevision(string seriesName)
		{
			string name;
			if (Identifier.IsRelativeReference(seriesName))
			{
				var param = new Dictionary<string, string>();
				var resolvedEntity = (await m_relativeReferenceResolver.ResolveRelativeReferences(new[] { (new ItemIdentifier(seriesName, null), (IDictionary<string, string>)param) }, new CalculationContext(CachePreference.DownloadIfOlder, null), CancellationToken.None).ConfigureAwait(false)).Single();
				if (resolvedEntity?.DownloadError != null)
					return resolvedEntity.CastError<ZallaRen.DataSeries.ISeriesWithRevisions>();

				name = resolvedEntity?.Data?.PrimaryName ?? throw new InvalidOperationException("resolvedEntity.Data?.PrimaryName == null");
			}
			else
			{
				name = seriesName.ToLowerInvariant();
			}

			return await CatalogExtensions.LoadSeriesAsync(m_seriesWithRevisionsCatalog, new[] { name }, new CalculationContext(CachePreference.DownloadIfOlder, null), CancellationToken.None).Single().ConfigureAwait(false);
		}

		/// <summary>
		/// Splits names into relative references and direct names, recording each original index so
		/// results from both load paths land in one array in input order. Example: ["a", relative,
		/// "b"] loads a and b directly into slots 0 and 2 and puts the relative load in slot 1.
		/// </summary>
		private IEnumerable<Task<DownloadResult<ZallaRen.DataSeries.ISeriesWithRevisions>>> ResolveSeriesWithRevisions(List<string> seriesNames)
		{
			int count = seriesNames.Count;
			var relativeNames = new List<(string name, int i)>();
			var directNames = new List<(string name, int i)>(count);
			for (int i = 0; i < count; i++)
			{
				string inputName = seriesNames[i];
				if (Identifier.IsRelativeReference(inputName))
					relativeNames.Add((inputName, i));
				else
					directNames.Add((inputName.ToLowerInvariant(), i));
			}


			var responses = new Task<DownloadResult<ZallaRen.DataSeries.ISeriesWithRevisions>>[count];

			if (directNames.Count > 0)
			{
				// All direct names go to the catalog in one call, and its tasks are zipped back to
				// their recorded indices.
				var task = CatalogExtensions.LoadSeriesAsync(m_seriesWithRevisionsCatalog, directNames.Select(x => x.name).ToList(), new CalculationContext(CachePreference.DownloadIfOlder, null), CancellationToken.None);
				foreach ((Task<DownloadResult<ZallaRen.DataSeries.ISeriesWithRevisions>> series, int i) in task.Zip(directNames, (t, r) => (task: t, r.i)))
					responses[i] = series;
			}

			if (relativeNames.Count > 0)
			{
				// The relative load starts once for all relative names; each slot gets a task that
				// waits for that shared load and then for its own element.
				var loadTask = LoadRelativeSeriesWithRevisions(relativeNames.Select(x => x.name).ToList());
				for (int n = 0; n < relativeNames.Count; n++)
				{
					(string _, int i) = relativeNames[n];
					responses[i] = WaitForItemInList(loadTask, n);
				}
			}

			// Each index was put in exactly one of the two lists, so one of the branches filled
			// every slot.
			return responses;
		}

		/// <summary>
		/// Resolves all relative names in one resolver call, then loads the resolved primary names
		/// in one catalog call; failed resolutions become completed error tasks at their index.
		/// </summary>
		private async Task<Task<DownloadResult<ZallaRen.DataSeries.ISeriesWithRevisions>>[]> LoadRelativeSeriesWithRevisions(List<string> seriesNames)
		{
			int count = seriesNames.Count;
			// One empty parameter dictionary is shared by all identifiers in the call.
			var emptyDictionary = new Dictionary<string, string>();

			var responses = new Task<DownloadResult<ZallaRen.DataSeries.ISeriesWithRevisions>>[count];

			var resolvedEntities = await m_relativeReferenceResolver.ResolveRelativeReferences(seriesNames.Select(name => (new ItemIdentifier(name, null), (IDictionary<string, string>)emptyDictionary)), new CalculationContext(CachePreference.DownloadIfOlder, null), CancellationToken.None).ConfigureAwait(false);

			var upstreamSeriesNames = new List<(string name, int i)>(count);
			// Results are numbered by position, so the i-th result is treated as the answer for
			// the i-th name.
			foreach (var (result, i) in resolvedEntities.Select((result, i) => (result, i)))
			{
				if (result?.DownloadError != null)
					responses[i] = Task.FromResult(result.CastError<ZallaRen.DataSeries.ISeriesWithRevisions>());
				else
				{
					if (result?.Data == null)
						throw new InvalidOperationException("result.Data == null");

					upstreamSeriesNames.Add((result.Data.PrimaryName, i));
				}
			}
			// Catalog tasks are zipped with upstreamSeriesNames, so each one lands at its original
			// index i, not at its position among the successful names.
			foreach ((Task<DownloadResult<ZallaRen.DataSeries.ISeriesWithRevisions>> task, int i) in CatalogExtensions.LoadSeriesAsync(m_seriesWithRevisionsCatalog, upstreamSeriesNames.Select(x => x.name),
					new CalculationContext(CachePreference.DownloadIfOlder, null), CancellationToken.None)
				.Zip(upstreamSeriesNames, (task, r) => (task: task, r.i)))
				responses[i] = task;

			return responses;
		}

		/// <summary>
		/// Resolves the seriesNames and wraps them in an enumerable of the response. All series in
		/// same order as names.
		/// </summary>
		/// <param name="seriesNames">to work on</param>
		/// <returns>Tasks in same order as the input list</returns>
		private IEnumerable<Task<DownloadResult<Series>>> ResolveSeries(List<string> seriesNames)
		{
			// Same split and reassembly as ResolveSeriesWithRevisions, with Pair holding the index
			// and the plain series catalog doing the loading.
			int count = seriesNames.Count;
			var relativeNames = new List<Pair<string, int>>();
			var directNames = new List<Pair<string, int>>(count);
			for (int i = 0; i < count; i++)
			{
				string inputName = seriesNames[i];
				if (Identifier.IsRelativeReference(inputName))
					relativeNames.Add(Pair.Create(inputName, i));
				else
					directNames.Add(Pair.Create(inputName.ToLowerInvariant(), i));
			}


			var responses = new Task<DownloadResult<Series>>[count];

			if (directNames.Count > 0)
			{
				// ZipSafe pairs each catalog task with its (name, index) pair, and Second puts it
				// back at the input position.
				foreach ((Task<DownloadResult<Series>> series, Pair<string, int> r) in CatalogExtensions.LoadSeriesAsync(m_seriesCatalog, directNames.Select(x => x.First).ToList(), new CalculationContext(CachePreference.DownloadIfOlder, null),
					CancellationToken.None).ZipSafe(directNames))
					responses[r.Second] = series;
			}

			if (relativeNames.Count > 0)
			{
				var loadTask = LoadRelativeSeries(relativeNames.Select(x => x.First).ToList());
				for (int n = 0; n < relativeNames.Count; n++)
				{
					var relative = relativeNames[n];
					responses[relative.Second] = WaitForItemInList(loadTask, n);
				}
			}

			return responses;
		}

		/// <summary>
		/// Awaits the outer task that produces per-name tasks, then the one at index; this lets
		/// every slot be returned before relative resolution has finished.
		/// </summary>
		private static async Task<T> WaitForItemInList<T>(Task<Task<T>[]> seriesRequests, int index)
		{
			var arr = await seriesRequests.ConfigureAwait(false);
			return await arr[index].ConfigureAwait(false);
		}

		/// <summary>
		/// Mirrors LoadRelativeSeriesWithRevisions for plain series, using Result to separate
		/// resolved entities from failures.
		/// </summary>
		private async Task<Task<DownloadResult<Series>>[]> LoadRelativeSeries(List<string> seriesNames)
		{
			int count = seriesNames.Count;
			var emptyDictionary = new Dictionary<string, string>();

			var responses = new Task<DownloadResult<Series>>[count];

			var resolvedEntities = await m_relativeReferenceResolver.ResolveRelativeReferences(seriesNames.Select(name => (new ItemIdentifier(name, null), (IDictionary<string, string>)emptyDictionary)), new CalculationContext(CachePreference.DownloadIfOlder, null), CancellationToken.None).ConfigureAwait(false);

			var upstreamSeriesNames = new List<(string name, int i)>(count);
			foreach (Pair<DownloadResult<ZallaRen.Common.Entities.IEntity>, int> x in resolvedEntities.Select((result, i) => Pair.Create(result, i)))
			{
				// A successful resolution gives a primary name to load; a failure becomes a
				// completed error task at the same index.
				if (x.First.Result(out ZallaRen.Common.Entities.IEntity result, out _))
					upstreamSeriesNames.Add((result.PrimaryName, x.Second));
				else
					responses[x.Second] = Task.FromResult(x.First.CastError<Series>());
			}

			// r is the (name, i) tuple, so Item2 is the original index.
			foreach ((Task<DownloadResult<Series>> task, var r) in CatalogExtensions.LoadSeriesAsync(m_seriesCatalog, upstreamSeriesNames.Select(x => x.name), new CalculationContext(CachePreference.DownloadIfOlder, null),
				CancellationToken.None).ZipSafe(upstreamSeriesNames))
				responses[r.Item2] = task;

			return responses;
		}

		/// <summary>
		/// Direct names are loaded from the entity catalog; relative ones use one resolver call
		/// whose results are the entities themselves, so no second catalog call follows.
		/// </summary>
		private IEnumerable<Task<DownloadResult<ZallaRen.Common.Entities.IEntity>>> ResolveEntities(List<string> entityNames)
		{
			int count = entityNames.Count;
			var relativeNames = new List<Pair<string, int>>();
			var directNames = new List<Pair<string, int>>(count);
			for (int i = 0; i < count; i++)
			{
				string inputName = entityNames[i];
				if (Identifier.IsRelativeReference(inputName))
					relativeNames.Add(Pair.Create(inputName, i));
				else
					directNames.Add(Pair.Create(inputName.ToLowerInvariant(), i));
			}


			var responses = new Task<DownloadResult<ZallaRen.Common.Entities.IEntity>>[count];

			if (directNames.Count > 0)
			{
				foreach ((Task<DownloadResult<ZallaRen.Common.Entities.IEntity>> series, Pair<string, int> r) in CatalogExtensions.LoadEntitiesAsync(m_entityCatalog, directNames.Select(x => x.First).ToList(),
						new CalculationContext(CachePreference.DownloadIfOlder, null), CancellationToken.None)
					.ZipSafe(directNames))
					responses[r.Second] = series;
			}

			if (relativeNames.Count > 0)
			{
				var emptyDictionary = new Dictionary<string, string>();
				var task = m_relativeReferenceResolver.ResolveRelativeReferences(relativeNames.Select(x => (new ItemIdentifier(x.First, null), (IDictionary<string, string>)emptyDictionary)), new CalculationContext(CachePreference.DownloadIfOlder, null), CancellationToken.None);

				for (int n = 0; n < relativeNames.Count; n++)
				{
					var relative = relativeNames[n];
					// n is the position among relative names, matching the resolver's result
					// order, while relative.Second is the overall slot.
					responses[relative.Second] = UnwrapElementAt(task, n);
				}
			}

			return responses;
		}

		/// <summary>
		/// All relative slots await the same resolver task, so the resolver runs once for all of
		/// them.
		/// </summary>
		private static async Task<T> UnwrapElementAt<T>(Task<IEnumerable<T>> requests, int index)
		{
			var r = await requests.ConfigureAwait(false);
			return r.ElementAt(index);
		}

		/// <summary>
		/// Single throws unless exactly one result came back, which faults the returned task.
		/// </summary>
		private static async Task<T> SingleItemUnwrap<T>(Task<IEnumerable<T>> entityResult)
		{
			var r = await entityResult.ConfigureAwait(false);
			return r.Single();
		}

		private async Task<MetaAttributeCollection> CreateMetaAttributeCollection(string name, string description, string region, string category, DateTime startDate, SeriesCalendarFrequency frequency, Weekdays dayMask, MetaAttributeCollection parentMetadata, DateTime endDate, ObservationValue? lastValue, ObservationValue? previousLastValue)
		{
			// A region is accepted only if the attribute collection knows a value for it under
			// "Region"; otherwise ArgumentException, which faults the series task because this
			// method is async.
			if (await m_attributeCollectionSource.AttributeCollection.TryGetAttributeValue("Region", region, CancellationToken.None) == null)
				throw new ArgumentException("Unknown region specified: '" + region + "'", nameof(region));

			// Built with the caller's frozen metadata as parent; Scale is fixed at 0 and dates are
			// written as yyyy-MM-dd in the invariant culture.
			var meta = new MetaAttributeCollection(parentMetadata, false)
			{
				{ "EntityType", "TimeSeries" },
				{ "Frequency", ZallaRen.Common.WellKnownAttributeNames.FrequencyToString(frequency) },
				{ "DayMask", (int)dayMask },
				{ "StartDate", startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) },
				{ "PrimName", name },
				{ "Scale", 0 },
				{ "Description", description }
				};
			// Last value attributes are written only when a last value exists, is not missing and
			// an end date was set; PreviousLastValue also needs a previous value that is not
			// missing.
			if (lastValue != null)
				if (!lastValue.Value.IsMissing)
					if (endDate != DateTime.MinValue)
					{
						meta.Add("LastValueDate", endDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
						meta.Add("LastValue", lastValue.Value.Value);
						if (previousLastValue != null)
							if (!previousLastValue.Value.IsMissing)
								meta.Add("PreviousLastValue", previousLastValue.Value.Value);
					}

			// Defaults are added after the fields above and before category and region.
			CentralDatabaseSeriesHelper.AddDefaultAttributes(meta);

			//Category
			meta.Add("IHCategory", category);
			meta.Add("Region", region);

			// Made read-only before being handed to the series.
			meta.MakeReadOnly();
			return meta;
		}

		/// <summary>
		/// Stores one or more series. Accepts System.Object as Variant is not directly
		/// callable from TheBeast.
		/// </summary>
		void IDatabase.UploadOneOrMoreSeries(object /* SeriesWrapper | SeriesWrapper[,] | SeriesWrapper[,,]*/ series)
		{
			if (!m_accountTypeInformation.HasAccess("ApiEntity"))
				throw new InvalidOperationException("Access denied for this license");

			m_usageCounter.Increment("Belnetor.ComApi.Database.UploadOneOrMoreSeries");
			SeriesWrapper[] seriesArray;
			// Accepts one SeriesWrapper or an array of any rank, flattened into one list.
			switch (series)
			{
				case SeriesWrapper serieswrapper:
					seriesArray = new[] { serieswrapper };
					break;
				case Array array:
					seriesArray = array.FlattenArray<SeriesWrapper>().ToArray();
					break;
				default:
					throw new ArgumentException("Unknown datatype " + series.GetType(), nameof(series));
			}
			// The check runs before any network call, so nothing is uploaded when one wrapper has
			// no series.
			if (seriesArray.Any(x => x.Series == null))
				throw new InvalidOperationException("One or more series are null");


			// The IsDebugEnabled check skips building the joined name list when debug logging is
			// off.
			if (m_logger.IsDebugEnabled)
				m_logger.LogDebug($"Uploading series '{(string.Join(", ", seriesArray.Select(x => x.Series.PrimaryName).ToArray()))}'");
			// Blocks the COM call until all update tasks finish; WhenAll keeps results in the
			// order of seriesArray, which the zip below pairs by position.
			var retval = Task.WhenAll(m_communicator.UpdateEntities(seriesArray.Select(x => x.Series).ToList(), CancellationToken.None)).GetAwaiter().GetResult();

			var builder = new StringBuilder();
			// Each failure adds a line of the form "name : message"; uploads that succeeded stay
			// in place when others fail.
			foreach ((DownloadResult<CentralDatabaseResponse> result, var series1) in retval.ZipSafe(seriesArray))
			{
				if (result.DownloadError != null)
				{
					builder.AppendLine(series1.Series.PrimaryName + " : " + result.DownloadError.Message);
					continue;
				}

				if (result.Data == null)
					throw new InvalidOperationException("result.Data == null");

				if (result.Data.ResponseType != CentralDatabaseResponseType.Ok)
					builder.AppendLine(series1.Series.PrimaryName + " : " + result.Data.ServerMessage);
			}

			// Failures are reported together in one exception after every result has been checked.
			if (builder.Length > 0)
				throw new InvalidOperationException("Some uploads failed\n" + builder);

			StoreUsageCounter();
		}

		/// <summary>
		/// Deletes one or more series. Accepts System.Object as Variant is not directly
		/// callable from TheBeast.
		/// </summary>
		void IDatabase.DeleteOneOrMoreSeries(object /* string | Array */ names)
		{
			if (!m_accountTypeInformation.HasAccess("ApiEntity"))
				throw new InvalidOperationException("Access denied for this license");

			m_usageCounter.Increment("Belnetor.ComApi.Database.DeleteOneOrMoreSeries");
			string[] namesArray;
			// Names are validated and stripped of the ih:mb: prefix before sending; a single
			// string is lowercased first, array elements are used as given.
			switch (names)
			{
				case string str:
					namesArray = new[] { RemovePrefixAndValidate(str.ToLowerInvariant()) };
					break;
				case Array array:
					namesArray = array.FlattenArray<string>().Select(RemovePrefixAndValidate).ToArray();
					break;
				default:
					throw new ArgumentException("Unknown datatype " + names.GetType(), nameof(names));
			}


			// Blocks until every delete task finishes; results are paired with namesArray by
			// position below.
			var result = Task.WhenAll(m_communicator.Delete(namesArray, CancellationToken.None)).GetAwaiter().GetResult();

			var builder = new StringBuilder();
			foreach ((DownloadResult<CentralDatabaseResponse> result1, var name) in result.ZipSafe(namesArray))
			{
				if (result1.DownloadError != null)
				{
					builder.AppendLine(name + " : " + result1.DownloadError.Message);
					continue;
				}

				if (result1.Data == null)
					throw new InvalidOperationException("result.Data == null");

				if (result1.Data.ResponseType != CentralDatabaseResponseType.Ok)
					builder.AppendLine(name + " : " + result1.Data.ServerMessage);
			}

			// As with uploads, all failures are collected into one exception and the counter is
			// stored only when none failed.
			if (builder.Length > 0)
				throw new InvalidOperationException("Some deletions failed\n" + builder);

			StoreUsageCounter();
		}

		/// <summary>
		/// Example: "ih:mb:foo:bar" passes the prefix check, becomes "foo:bar", and "foo" and "bar"
		/// are each checked as primary names with int.MaxValue as the length limit; "foo:bar" is
		/// returned.
		/// </summary>
		private static string RemovePrefixAndValidate(string name)
		{
			if (!Identifier.IsValid(name))
				throw new ArgumentException("The series name is not valid", nameof(name));
			// Ordinal comparison is case-sensitive, so "IH:MB:x" passes only if the caller
			// lowercased it first.
			if (!name.StartsWith("ih:mb:", StringComparison.Ordinal))
				throw new ArgumentException("The series name must start with ih:mb", nameof(name));
			string _name = name.Substring(6);
			foreach (string s in _name.Split(':'))
			{
				var v = PrimaryNameValidator.IsPrimaryNameValid(s, int.MaxValue);
				if (!v.IsValid)
					throw new ArgumentException(v.ErrorMessage, nameof(name));
			}

			return _name;
		}

		/// <summary>
		/// Creates an empty instance of <see cref="IMetadata"/>.
		/// </summary>
		IMetadata IDatabase.CreateEmptyMetadata()
		{
			// Not license-checked or counted; the new collection has no parent.
			return new MetadataWrapper(new MetaAttributeCollection(), m_attributeCollectionSource, m_titleGenerator, m_converter);
		}

		/// <summary>
		/// Derives an instance of <see cref="IMetadata"/>. The return instance has its parent
		/// collection added to metadata.
		/// </summary>
		IMetadata IDatabase.CreateDerivedMetadata(IMetadata metadata)
		{
			// The new collection takes the given one as its parent; the argument must be a
			// MetadataWrapper.
			return new MetadataWrapper(new MetaAttributeCollection(((MetadataWrapper)metadata).MetaAttributeCollection, false), m_attributeCollectionSource, m_titleGenerator, m_converter);
		}

		/// <summary>
		/// Requests information about a metadata
		/// </summary>
		IMetadataInformation IDatabase.GetMetadataInformation(string name)
		{
			if (!m_accountTypeInformation.HasAccess("ApiEntity"))
				throw new InvalidOperationException("Access denied for this license");

			m_usageCounter.Increment("Belnetor.ComApi.Database.GetMetadataInformation");
			// Hidden attributes are reported as unknown unless IsReallyHiddenFromClient keeps them
			// visible.
			if (!m_attributeCollectionSource.AttributeCollection.TryGetValue(name, out var info) || IsReallyHiddenFromClient(info))
				throw new ArgumentOutOfRangeException(nameof(name), "Unknown metadata name: '" + name + "'");

			StoreUsageCounter();
			return new MetadataInformationWrapper(info);
		}

		/// <summary>
		/// Creates an empty <see cref="ISearchQuery"/> for searching.
		/// </summary>
		public ISearchQuery CreateSearchQuery()
		{
			return new SearchQueryWrapper(m_entityDefinitionCollectionSource, m_attributeCollectionSource);
		}

		/// <summary>
		/// Executes one or more search queries
		/// </summary>
		/// <param name="searchQuery">One or more search queries </param>
		/// <returns>The search results from the database</returns>
		public ISearchResult Search(object /* SearchQueryWrapper | SearchQueryWrapper[] | SearchQueryWrapper[,] | SearchQueryWrapper[,,]*/ searchQuery)
		{
			if (!m_accountTypeInformation.HasAccess("ApiSearch"))
				throw new InvalidOperationException("Access denied for this license");

			m_usageCounter.Increment("Belnetor.ComApi.Database.Search");
			SearchQueryWrapper[] queryArray;
			// A single query, or an array of any rank that must hold at least one query.
			switch (searchQuery)
			{
				case SearchQueryWrapper queryWrapper:
					queryArray = new[] { queryWrapper };
					break;
				case Array array:
					queryArray = array.FlattenArray<SearchQueryWrapper>().ToArray();
					if (queryArray.Length == 0)
						throw new ArgumentException("There must at least one search query", nameof(searchQuery));
					break;
				default:
					throw new ArgumentException("Unknown datatype " + searchQuery.GetType(), nameof(searchQuery));
			}

			// All sets merge into one SearchQuery; the discontinued flag comes from the last query
			// only, so queries flagged true then false search without discontinued series.
			var query = new SearchQuery { IncludeDiscontinuedSeries = queryArray[queryArray.Length - 1].IncludeDiscontinued };
			query.Sets.AddRange(queryArray.Select(x => x.Set));

			// Only the first result of the one-query list is used, with DownloadIfExpired as the
			// cache choice.
			var result = m_searchResultLoader.Search(new List<SearchQuery>(1) { query }, CachePreference.DownloadIfExpired).FirstOrDefault();
			var error = result?.DownloadError;
			// A download error is rethrown as it is, before the counter is stored.
			if (error != null)
				throw error;

			StoreUsageCounter();
			// No data gives an empty result that is not truncated.
			if (result?.Data == null)
				return new SearchResult(Array.Empty<IEntity>(), false);
			return new SearchResult(result.Data.Select(e => (IEntity)new EntityWrapper(e, m_attributeCollectionSource, m_titleGenerator, m_converter)).ToArray(), result.Data.IsTruncated);
		}

		/// <summary>
		/// Creates an empty <see cref="ISeriesRequest"/> for requesting one or more series
		/// </summary>
		ISeriesRequest IDatabase.CreateUnifiedSeriesRequest()
		{
			// Not license-checked or counted; the object is meant to be passed back into
			// FetchSeries.
			return new SeriesRequest();
		}

		/// <summary>
		/// Compensates for the server sending out some attributes that the client needs as
		/// hidden
		/// </summary>
		public static bool IsReallyHiddenFromClient(DictionaryAttributeDefinition info)
		{
			// True only for hidden attributes other than the seven ids kept visible: Frequency,
			// PrimName, DayMask, EntityType, LastRevisionAdjustmentTimeStamp, StartDate and
			// EndDate.
			if (!info.IsHiddenFromUser) return false;
			return info.Id != "Frequency" && info.Id != "PrimName" && info.Id != "DayMask" && info.Id != "EntityType" && info.Id != "LastRevisionAdjustmentTimeStamp" && info.Id != "StartDate" && info.Id != "EndDate";
		}

		/// <summary>
		/// These three helpers each await the same task; awaiting a finished task again just
		/// returns its result, so the download runs once.
		/// </summary>
		private static async Task<string> PrimaryNameFromResult(Task<DownloadResult<ZallaRen.Common.Entities.IEntity>> entityResult)
		{
			var r = await entityResult.ConfigureAwait(false);
			return r?.Data?.PrimaryName;
		}

		private static async Task<ZallaRen.Communication.Download.DownloadException> ErrorFromResult(Task<DownloadResult<ZallaRen.Common.Entities.IEntity>> entityResult)
		{
			var r = await entityResult.ConfigureAwait(false);
			return r?.DownloadError;
		}

		private static async Task<MetaAttributeCollection> MetadataFromResult(Task<DownloadResult<ZallaRen.Common.Entities.IEntity>> entityResult)
		{
			var r = await entityResult.ConfigureAwait(false);
			return r?.Data?.MetaAttributes;
		}

		/// <summary>
		/// Guesses the value type. My be any type name COM types.
		/// </summary>
		/// <param name="values">to guess observations from</param>
		/// <returns>Guessed observations</returns>
		private static double[] GuessObservations(object values)
		{
			// Any array rank is flattened to doubles; a single number is rejected.
			if (!(values is Array array))
				throw new ArgumentException("The values must be specified as an array");

			return array.FlattenArray<double>().ToArray();
		}

		/// <summary>
		/// Guesses the forecast flag type. My be any type name COM types.
		/// </summary>
		/// <param name="values">to guess forecast flags from</param>
		/// <returns>Guessed forecast flags</returns>
		private static bool[] GuessForecasts(object values)
		{
			// Same shape rules as GuessObservations, with elements read as booleans.
			if (!(values is Array array))
				throw new ArgumentException("The values must be specified as an array");

			return array.FlattenArray<bool>().ToArray();
		}

		/// <summary>
		/// Guesses the date type. My be any type name COM types.
		/// </summary>
		/// <returns>Guessed dates</returns>
		private static DateTime[] GuessDates(object startDateOrDates)
		{
			// A DateTime is used as it is, a double or int is read as a Matlab day number, and
			// arrays try DateTime elements first, then numbers.
			switch (startDateOrDates)
			{
				case DateTime dt:
					return new[] { dt };
				case double d:
					return new[] { FromMatlabDate(d) };
				case int i:
					return new[] { FromMatlabDate(i) };
				case Array _array:
					return ToArray(_array);
				default:
					// This is InvalidOperationException, not InvalidCastException, so the caller's
					// catch does not rewrap it.
					throw new InvalidOperationException("Unknown date format " + startDateOrDates.GetType());
			}
		}

		#region Unified COM server request

		/// <summary>
		/// Returns one wrapper per expression at once, each holding a task source that the
		/// continuation completes after the calculation ends.
		/// </summary>
		private ISeries[] RequestUnifiedSeries(SeriesRequest seriesRequest)
		{
			List<TaskCompletionSource<DownloadResult<Series>>> requestedSeries;
			Task<List<DownloadResult<Series>>> calcRequest;
			ISeries[] retvalObs;
			// Submitting the request and reading Expressions both happen while LockObject is held,
			// so they run as one critical section for this request.
			lock (seriesRequest.LockObject)
			{
				//Request calculation
				calcRequest = m_calculationEngine.RequestSeries(seriesRequest);

				//Create return series
				int count = seriesRequest.Expressions.Count;
				retvalObs = new ISeries[count];
				requestedSeries = new List<TaskCompletionSource<DownloadResult<Series>>>(count);
				for (int i = 0; i < count; i++)
				{
					var expr = seriesRequest.Expressions[i];
					var request = new TaskCompletionSource<DownloadResult<Series>>();

					// expr.Name becomes the wrapper name; its task stays pending until the
					// continuation sets it.
					retvalObs[i] = new SeriesWrapper(expr.Name, request.Task, m_attributeCollectionSource, m_titleGenerator, m_converter);
					requestedSeries.Add(request);
				}
			}

			//Map the results when request is complete
			calcRequest.ContinueWith(list =>
			{
				// A faulted calculation fails every wrapper with the same inner exceptions;
				// TrySetException does not throw if a source was already completed.
				if (list.IsFaulted)
				{
					foreach (var request in requestedSeries)
						request.TrySetException(list.Exception!.InnerExceptions);
					return;
				}

				// A cancelled calculation cancels every wrapper's task.
				if (list.IsCanceled)
				{
					foreach (var request in requestedSeries)
						request.TrySetCanceled();
					return;
				}

				// ExecuteSynchronously runs this on the thread that completes the calculation,
				// under the default scheduler rather than a captured context.
				ProcessCalculationResult(seriesRequest, list.Result, requestedSeries);
			}, CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);

			//Return
			return retvalObs;
		}

		/// <summary>
		/// Results are matched to task sources by index, one result per expression in expression
		/// order.
		/// </summary>
		private static void ProcessCalculationResult(SeriesRequest seriesRequest, List<DownloadResult<Series>> seriesResult, List<TaskCompletionSource<DownloadResult<Series>>> requestedSeries)
		{
			SeriesCalendar? sharedCalendar = null;
			int listSize = requestedSeries.Count;
			List<Pair<Series, TaskCompletionSource<DownloadResult<Series>>>> calculatedResults = new List<Pair<Series, TaskCompletionSource<DownloadResult<Series>>>>(listSize);
			for (int i = 0; i < listSize; i++)
			{
				//Validate result
				var result = seriesResult[i];
				var request = requestedSeries[i];
				// An error completes its wrapper at once; only successful series go on to the
				// range adjustment.
				if (result.DownloadError != null)
				{
					request.SetResult(new DownloadResult<Series>(null, result.DownloadError, 0, null, false));
					continue;
				}

				if (result.Data == null)
					throw new InvalidOperationException("result.Data == null");

				calculatedResults.Add(Pair.Create(result.Data, request));

				// The calendar of the first successful series is used for all of them; later
				// calendars are not compared.
				if (sharedCalendar == null)
					sharedCalendar = result.Data.Calendar;
			}

			// If every result failed, all sources are already set and there is nothing to trim.
			if (sharedCalendar == null) return;

			//Shorten the series based on the options
			AdjustSeriesStartAndEnd(seriesRequest, calculatedResults, sharedCalendar);
		}

		private static void AdjustSeriesStartAndEnd(SeriesRequest seriesRequest, List<Pair<Series, TaskCompletionSource<DownloadResult<Series>>>> seriesResult, SeriesCalendar calendar)
		{
			// UserDefined with an empty point means no limit on that side; when neither side is
			// limited the series are completed unchanged.
			bool noMatterIfEmpty = seriesRequest.StartDateMode == CalendarDateMode.UserDefined && seriesRequest.StartPoint.IsEmpty;
			bool noMatterIfEmptyEnd = seriesRequest.EndDateMode == CalendarDateMode.UserDefined && seriesRequest.EndPoint.IsEmpty;
			if (noMatterIfEmpty && noMatterIfEmptyEnd)
			{
				CompleteTasks(seriesResult);
				return;
			}

			// Work is done in calendar indices: with StartIndex 10 and Count 5, index is 10 and
			// lastIndex is 14.
			int index = calendar.StartIndex;
			int lastIndex = index + calendar.Count - 1;
			int startIndex = index;

			//Find new series start index if DataInAllSeries
			List<ObservationValueCollection>? values = null;
			// DataInAllSeries with a relative or empty start moves startIndex past every index
			// where any series is missing; if one series lacks values at 10 and 11, startIndex
			// becomes 12.
			if (seriesRequest.StartDateMode == CalendarDateMode.DataInAllSeries)
			{
				if (seriesRequest.StartPoint.IsRelative || seriesRequest.StartPoint.IsEmpty)
				{
					values = seriesResult.Select(r => r.First.Observations).ToList();
					while (startIndex <= lastIndex)
					{
						if (!values.Any(x => x[startIndex].IsMissing))
							break;

						startIndex++;
					}
				}
			}

			int endIndex = lastIndex;

			//Find new series end index if DataInAllSeries
			if (seriesRequest.EndDateMode == CalendarDateMode.DataInAllSeries)
			{
				if (seriesRequest.EndPoint.IsRelative || seriesRequest.EndPoint.IsEmpty)
				{
					if (values == null)
						values = seriesResult.Select(r => r.First.Observations).ToList();

					// The end scan stops at startIndex; if no index has data in all series,
					// endIndex ends below startIndex and the length below clamps to 0.
					while (endIndex >= startIndex)
					{
						if (!values.Any(x => x[endIndex].IsMissing))
							break;

						endIndex--;
					}
				}
			}

			//Shorten series if possible based on DataInAllSeries
			if (startIndex != index || endIndex != lastIndex)
			{
				// Continuing the example with startIndex 12 and endIndex 14: len is 3 and the
				// calendar is rebuilt with arguments 2 and (12 + 3) - 10 - 5 = 0.
				int len = Math.Max(0, endIndex - startIndex + 1);
				calendar = new SeriesCalendar(calendar, startIndex - calendar.StartIndex, (startIndex + len) - calendar.StartIndex - calendar.Count);
			}

			//Find date dates
			int newStart = seriesRequest.StartPoint.GetCalendarIndex(calendar, false);
			// The end point is mapped onto the same, possibly narrowed, calendar as the start
			// point above.
			int newEnd = seriesRequest.EndPoint.GetCalendarIndex(calendar, true);

			// When the requested points equal the original first and last indices, the series are
			// completed with their own calendars and no trimming is applied.
			if (newStart == index && newEnd == lastIndex)
			{
				CompleteTasks(seriesResult);
				return;
			}

			//Shorten series if possible based on user requested range
			if (startIndex != newStart || endIndex != newEnd)
			{
				// Same rebuild as above, from newStart to newEnd, with offsets taken from the
				// current calendar's StartIndex and Count.
				int len = Math.Max(0, newEnd - newStart + 1);
				calendar = new SeriesCalendar(calendar, newStart - calendar.StartIndex, (newStart + len) - calendar.StartIndex - calendar.Count);
			}

			// Every successful series receives the same trimmed calendar.
			ShortenSeries(seriesResult, calendar);
		}

		private static void CompleteTasks(IEnumerable<Pair<Series, TaskCompletionSource<DownloadResult<Series>>>> seriesResult)
		{
			// Each source gets its series unchanged and no error.
			foreach (var pair in seriesResult)
				pair.Second.SetResult(new DownloadResult<Series>(pair.First, null, 0, null, false));
		}

		private static void ShortenSeries(IEnumerable<Pair<Series, TaskCompletionSource<DownloadResult<Series>>>> seriesResult, SeriesCalendar calendar)
		{
			foreach (var pair in seriesResult)
			{
				Series srcSeries = pair.First;
				// Name, primary name, observations and metadata are reused; only the calendar is
				// replaced.
				Series series = new Series(srcSeries.Name, srcSeries.PrimaryName, srcSeries.Observations, calendar, srcSeries.MetaAttributes);	//empty valuelabels
				pair.Second.SetResult(new DownloadResult<Series>(series, null, 0, null, false));
			}
		}

		#endregion

		/// <summary>
		/// Converts a date from the Matlab genesis (0000-00-00 00:00:00), to a <see
		/// cref="DateTime"/> object (9999-12-31 23:59:59) . The fraction part of the input
		/// parameter represents the time of the day. The fractional part 0.5 corresponds to noon.
		/// </summary>
		/// <param name="offsetFromGenesis">The days offset from the Matlab genesis</param>
		/// <returns>A dotnet <see cref="DateTime"/> with the same absolute value</returns>
		internal static DateTime FromMatlabDate(double offsetFromGenesis)
		{
			// Subtracting this constant turns the Matlab day number into an OLE Automation date
			// for FromOADate; for example an input of 693960.5 becomes 0.5, whose fraction is
			// noon.
			const long matlabOffset = 693960;
			return DateTime.FromOADate(offsetFromGenesis - matlabOffset);
		}

		internal static DateTime[] ToArray(Array a)
		{
			try
			{
				// Tries DateTime elements first; if that throws InvalidCastException, the elements
				// are read as Matlab day numbers instead, so numbers n and n + 1 become two
				// consecutive days.
				return a.FlattenArray<DateTime>().ToArray();
			}
			catch (InvalidCastException)
			{
			}

			return a.FlattenArray<double>().Select(FromMatlabDate).ToArray();
		}
	}
}
