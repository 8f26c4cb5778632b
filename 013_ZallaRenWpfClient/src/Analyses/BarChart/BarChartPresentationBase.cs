/*
 * Turns the bar-chart analysis inputs into a fully resolved BarChartProperties record for the
 * presentation to render. DoAnnounce resets the result and stores per-channel internal settings
 * when the inputs or properties change. DoCalculate does its work only while the stored
 * BarChartPresentationSettings are not yet calculated. It loads the saved properties, reconciles
 * columns, groups and graphs with the current input channels, computes the shared display range
 * and each column's value-axis range, and builds cells and glyph indexes. It then applies graph
 * templates, formatting rules and dynamic text, with static helpers doing the reconciliation and
 * templating and instance helpers using the injected factory, converter and title generator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Printing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.BarChart;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Collections;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Http;
using ZallaRen.DataSeries;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Analyses.BarChart.FormatRules;
using ZallaRen.WpfClient.ChartCommon;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Modules.DocumentVariables.ViewModels;
using ZallaRen.WpfClient.Properties;
using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
	/// <summary>
	/// Base for bar-chart analyses. Derived classes can override GetCalculationResults and
	/// ListFilter to change which input channels and lists DoAnnounce records in the result, and
	/// DoCalculate later reads that result.
	/// </summary>
	public abstract class BarChartPresentationBase : IAnalysis
	{
		/// <summary>
		/// Converts stored property values to typed values. It is used when loading records,
		/// reading enum-typed properties and turning grading list values into doubles.
		/// </summary>
		private readonly IConverter m_converter;
		/// <summary>
		/// Builds property records by type. The constructor registers creation delegates on it, and
		/// DoCalculate and AddAutomaticGraph create new columns, cells, groups and graphs through
		/// it.
		/// </summary>
		private readonly IRecordFactory m_recordFactory;
		/// <summary>
		/// Resolves dynamic text in DoCalculate and returns title attribute sets, which
		/// ApplyToolTipDescription looks up by each graph's input channel id.
		/// </summary>
		private readonly IDynamicTextProcessor m_dynamicTextProcessor;
		/// <summary>
		/// Assembles tooltip and legend texts, either from attribute sets or from series metadata.
		/// </summary>
		private readonly ITitleGenerator m_titleGenerator;
		/// <summary>
		/// Supplies, asynchronously, the dictionary attribute definitions that a grading name is
		/// looked up in.
		/// </summary>
		private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;
		/// <summary>
		/// Counts feature use: an applied grading attribute and an automatically reversed value
		/// axis.
		/// </summary>
		private readonly IUsageCounter m_usageCounter;

		/// <summary>
		/// Stores the dependencies and registers factory delegates so that records loaded later in
		/// DoCalculate can be built with arguments, or rejected. The graph-template delegate reads
		/// the last character of the property name as a one-based digit and passes it zero-based,
		/// so a name ending in 3 gives index 2; a final character that is not a digit makes
		/// int.Parse throw.
		/// </summary>
		protected BarChartPresentationBase([NotNull] BarChartPresentationInformationBase analysisInformation, [NotNull] IConverter converter, [NotNull] IRecordFactory recordFactory, [NotNull] IDynamicTextProcessor dynamicTextProcessor, [NotNull] ITitleGenerator titleGenerator,
			[NotNull] IDictionaryAttributeCollectionSource attributeCollectionSource, [NotNull] IUsageCounter usageCounter)
		{
			this.m_converter = converter;
			this.m_recordFactory = recordFactory;
			this.m_dynamicTextProcessor = dynamicTextProcessor;
			this.m_titleGenerator = titleGenerator;
			this.m_attributeCollectionSource = attributeCollectionSource;
			this.m_usageCounter = usageCounter;
			
			this.AnalysisInformation = analysisInformation;

			// Here we register the conversion types for named properties. Since the default constructor of the properties can
			// not take any arguments we need to register a delegate that does that for us.

			this.m_recordFactory.RegisterType<GraphTemplateProperties>(propertyName => new GraphTemplateProperties(int.Parse((string.Empty + propertyName[propertyName.Length - 1]), NumberStyles.Integer, CultureInfo.InvariantCulture) - 1));
			// A header record gets true only when the property is named exactly "Header"; every
			// other name gives false.
			this.m_recordFactory.RegisterType<ColumnHeaderProperties>(propertyName => new ColumnHeaderProperties(propertyName == "Header"));

			// A column record is refused (null) when its stored ColumnType is not a defined enum
			// value, so an unknown stored number yields no record instead of a column with an
			// undefined type. With no stored properties a plain record is created.
			this.m_recordFactory.RegisterType<ColumnProperties>((name, properties) =>
			{
				if (properties != null)
				{
					ColumnType columnType = properties.GetProperty<ColumnType>("ColumnType", this.m_converter);

					if (typeof(ColumnType).IsEnumDefined(columnType) == false)
					{
						return null;
					}    
				}

				return new ColumnProperties();
			});

			// Same check for graph groups: an undefined stored GraphType makes the delegate return
			// null.
			this.m_recordFactory.RegisterType<GraphGroupProperties>((name, properties) =>
			{
				if (properties != null)
				{
					BarChartGraphGroupType graphType = properties.GetProperty<BarChartGraphGroupType>("GraphType", this.m_converter);

					if (typeof(BarChartGraphGroupType).IsEnumDefined(graphType) == false)
					{
						return null;
					}
				}

				return new GraphGroupProperties();
			});

			// Document variables are built by the editor view model's own factory method.
			this.m_recordFactory.RegisterType<DocumentVariable>(EditVariablesViewModel.Instantiate);
		}       

		/// <summary>
		/// The information object passed in at construction.
		/// </summary>
		public IAnalysisInformation AnalysisInformation { get; }

		/// <summary>
		/// Announcing never needs calculated input data.
		/// </summary>
		public bool NeedDataForAnnouncement => false;

		#region MyRegion
		/// <summary>
		/// Shared by all instances. New columns, cells, groups and graphs are each loaded from this
		/// empty channel-property set before their ids and types are assigned.
		/// </summary>
		private static readonly AnalysisChannelProperties EmptyProperties = ManuscriptPropertiesBase.CreateChannelProperties();                 

		/// <summary>
		/// Turns one dictionary value into a grading by converting its value to double; DoCalculate
		/// performs the same conversion inline.
		/// </summary>
		private @Grading CreateGrading(DictionaryAttributeValue v)
			=> new @Grading((double)this.m_converter.ChangeType(TypeCode.Double, v.Value), v.Description, v.Comment);
		#endregion

		/// <summary>
		/// Rebuilds the result's internal state only when AnalysisHelper reports a change in the
		/// properties, the inputs or the lists that pass ListFilter. Otherwise the previous result
		/// stays, including its calculated settings, and DoCalculate has nothing to do. The method
		/// always completes with true.
		/// </summary>
		public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, [NotNull] object taskId, [NotNull] AnalysisProperties analysisProperties, CalculationResult inputData, [NotNull] CalculationResult result)
		{
			if (AnalysisHelper.HasSomethingChanged(analysisProperties, inputData, this.GetCalculationResults, this.ListFilter, result, false))
			{
				// Installing a fresh settings object is what lets DoCalculate recalculate, because
				// that method only works while the stored settings' IsCalculated is false.
				result.ClearAll();
				result.InitiateForNewData(analysisProperties);
				result.InternalSettings = new BarChartPresentationSettings();

				// Lists that pass ListFilter are stored as well; by default ordinal lists are
				// filtered out.
				AnalysisHelper.StoreListsAsInternalSettings(inputData, analysisProperties, result, this.ListFilter);

				// Each input channel is recorded by id, together with its calculation result and
				// list id. DoCalculate later reads these entries as its input channels.
				foreach(ChannelCalculationResult channel in this.GetCalculationResults(inputData))
				{
					result.StoreInternalChannelSettings(new InternalChannelSettings(channel.Id, channel) { ListId = channel.ListId });
				}

				// If any column shows calls, the result requires the document version that
				// supports bar-chart symbols. A column without a stored ColumnType counts as
				// Calculation.
				foreach (AnalysisChannelProperties channelProperties in analysisProperties.Channels)
				{
					if (channelProperties.GetProperty<ColumnType>("ColumnType", ColumnType.Calculation, this.m_converter) == ColumnType.Calls)
					{
						result.RequiredVersion = DocumentUpgrade.BarChartSymbolVersion;
					}
				}
			}

			return TaskUtilities.CompletedTrue;
		}

		/// <summary>
		/// Returns at once when the stored settings are already calculated. Otherwise it reconciles
		/// the chart properties with the current inputs, fills in the derived Actual values and
		/// text, and stores the properties in the settings. It always completes with true.
		/// </summary>
		public async Task<bool> DoCalculate(ICalculationCoordinator coordinator, [NotNull] object taskId, [NotNull] AnalysisProperties analysisProperties, [NotNull] CalculationResult inputData, [NotNull] CalculationResult result)
		{
			// Fixed channel ids given to the two default columns of a new chart.
			const string AllSourceSeries = "54db11bc00037f74c8b48dea4ad6a7b2d4e1f52121b2";
			const string AllValueSeries = "54db11ea000456b2eece1a1c4fe4bd41702f595456d0";

			// If we already calculated this we don't need to do it again.

			BarChartPresentationSettings settings = (BarChartPresentationSettings)result.InternalSettings;

			if (settings.IsCalculated == false)
			{
				// Ordinals are rejected by the analysis so we will not see any here later on.

				Dictionary<string, InternalChannelSettings> inputChannels = result.InternalChannelSettings.Where(s => s.IsList == false).ToDictionary(i => i.Id);

				// This is the properties that are available in the presentation.

				BarChartProperties properties = settings.Properties ??
				                                new BarChartProperties
				                                {
					                                SubtitleTop = new SubtitleProperties(Orientation.Horizontal),
					                                SubtitleLeft = new SubtitleProperties(Orientation.Vertical),
					                                SubtitleRight = new SubtitleProperties(Orientation.Vertical),
					                                SubtitleBottom = new SubtitleProperties(Orientation.Horizontal),
					                                GraphArea = new GraphAreaProperties
					                                {
						                                AlternatingRow1 = new AlternatingRowProperties(0),
						                                AlternatingRow2 = new AlternatingRowProperties(1)
					                                },

					                                Template = new BarChartTemplateProperties
					                                {
						                                SubtitleLeft = new SubtitleProperties(Orientation.Vertical),
						                                SubtitleRight = new SubtitleProperties(Orientation.Vertical),
						                                SubtitleTop = new SubtitleProperties(Orientation.Horizontal),
						                                SubtitleBottom = new SubtitleProperties(Orientation.Horizontal),
						                                Copyright = new CopyrightProperties
						                                {
							                                DefaultTextMode = TextMode.Logo
						                                },
						                                GraphArea = new GraphAreaProperties
						                                {
							                                AlternatingRow1 = new AlternatingRowProperties(0),
							                                AlternatingRow2 = new AlternatingRowProperties(1)
						                                }
					                                }
				                                };

				// The stored analysis properties are loaded into the record kept from an earlier
				// calculation or into the defaults built above, using the delegates registered in
				// the constructor.
				analysisProperties.LoadRecord(properties, this.m_converter, this.m_recordFactory);
				
				// Called after loading and before the templates and channels are read.
				properties.UpdateLookup();               

				// The eight templates are gathered in order, so ApplyGraphTemplate can index
				// straight into this list for both palette positions and TemplateN choices.
				List<GraphTemplateProperties> graphTemplates = new List<GraphTemplateProperties>(8)
				{
					properties.GraphTemplate1,
					properties.GraphTemplate2,
					properties.GraphTemplate3,
					properties.GraphTemplate4,
					properties.GraphTemplate5,
					properties.GraphTemplate6,
					properties.GraphTemplate7,
					properties.GraphTemplate8
				};

				// If this is the first time we load these properties, we do a little bit of handling here.

				if (properties.IsNew)
				{
					// A new chart gets two default columns: a calculation column with an empty
					// custom header and custom cell text, and a channel column. Both pick up new
					// series automatically.
					ColumnProperties column1 = (ColumnProperties) this.m_recordFactory.Create(typeof(ColumnProperties),null,null);

					EmptyProperties.LoadRecord(column1, this.m_converter, this.m_recordFactory);

					column1.AnalysisChannelId = AllSourceSeries;
					column1.ColumnType = ColumnType.Calculation;

					column1.Header.TextMode = TextMode.Custom;
					column1.Header.Text = string.Empty;

					column1.UseCustomCellText = true;
					column1.AddNewSeriesAutomatically = true;
					
					properties.Channels.Add(column1);

					ColumnProperties column2 = (ColumnProperties) this.m_recordFactory.Create(typeof(ColumnProperties), null, null);
				
					EmptyProperties.LoadRecord(column2, this.m_converter, this.m_recordFactory);

					column2.AnalysisChannelId = AllValueSeries;
					column2.ColumnType = ColumnType.Channel;
					column2.AddNewSeriesAutomatically = true;

					properties.Channels.Add(column2);

					// Clearing IsNew keeps this block from running again. SaveAllProperties is set
					// here and throughout the reconciliation below whenever stored data is
					// changed.
					properties.IsNew = false;
					properties.SaveAllProperties = true;
				}

				// Collects every series that contributes to the display range. The first one
				// supplies the calendar, and all of them together supply the shared value labels.
				HashSet<Series> calendarSeries = new HashSet<Series>();

				// The bounds start inverted so that the first contributing series sets both. If
				// nothing contributes they stay at int.MaxValue and int.MinValue, and the calendar
				// block below is skipped.
				int minimumIndex = int.MaxValue;
				int maximumIndex = int.MinValue;

				foreach (ColumnProperties columnProperties in properties.Channels)
				{
					// Drops graphs, groups and unused entries whose input channel has vanished,
					// and returns the sorted ids of inputs that this column neither shows nor
					// keeps as unused. The LINQ sequence is only read after the index pass below.
					IEnumerable<string> addedChannels = RemoveItemsForDeletedInputChannels(properties, columnProperties, inputChannels);	
					
					// Fills in missing group indexes. A group whose Index is still int.MaxValue
					// takes the next number after the previous group's index, so stored indexes 4,
					// unset, unset become 4, 5, 6.
					int performanceOrder = 0;

					foreach (GraphGroupProperties groupProperties in columnProperties.Channels)
					{
						// Maintain the index value in the properties.

						if (groupProperties.Index == int.MaxValue)
						{
							groupProperties.Index = performanceOrder++;
							properties.SaveAllProperties = true;
						}
						else
						{
							performanceOrder = groupProperties.Index + 1;
						}

						// Unset graph indexes are filled from a running counter. The counter
						// restarts at zero for each group and follows any index already stored.
						int seriesIndex = 0;

						foreach (GraphProperties graphProperties in groupProperties.Channels)
						{
							if (graphProperties.Index == int.MaxValue)
							{
								graphProperties.Index = seriesIndex++;
								properties.SaveAllProperties = true;
							}
							else
							{
								seriesIndex = graphProperties.Index;
							}
						}
					}

					// New inputs are appended as graphs only in columns that opted in, and only
					// after the existing indexes have been settled.
					if (columnProperties.AddNewSeriesAutomatically)
					{
						foreach (string added in addedChannels)
						{
							this.AddAutomaticGraph(added, columnProperties);
						}
					}

					// After the inputs changed the graphs needs to be updated.

					foreach (GraphGroupProperties groupProperties in columnProperties.Channels)
					{
						// Legend-per-graph groups validate each graph separately, and the
						// series-count rule then marks every graph in the group. Other groups are
						// validated as a whole.
						GraphGroupInformation groupInformation = groupProperties.GroupInformation;

						if (groupInformation.IsLegendPerGraph)
						{
							// Add the properties for each graph in the group

							foreach (GraphProperties graphProperties in groupProperties.Channels)
							{
								// The indexer throws when an input id is absent, but
								// RemoveItemsForDeletedInputChannels has already removed such
								// graphs from this column.
								InternalChannelSettings sourceSeriesSettings = inputChannels[graphProperties.InputChannelId];

								// An input in error clears the graph's series and carries the
								// input's description as the error text.
								if (sourceSeriesSettings.IsError)
								{
									graphProperties.HasInputError = true;
									graphProperties.ErrorText = sourceSeriesSettings.Description;
									graphProperties.Series = null;
								}
								else
								{
									Series series = sourceSeriesSettings.ParentCalculationResult.Series;

									graphProperties.HasInputError = false;
									graphProperties.Series = sourceSeriesSettings.ParentCalculationResult.Series;
									// HasForecast is set per graph when any of its observations is
									// a forecast.
									graphProperties.HasForecast = series.Observations.Any(o => o.IsForecast);
									
									// We still check the group information here in each group even if this is a list group, since
									// user does have a way of messing it up, in which case we need warning messages.

									if (groupProperties.Channels.Count < groupInformation.MinimumRequiredSeries)
									{
										graphProperties.HasInputError = true;
										graphProperties.ErrorText = "Too few time series in graph. ";
									}
									else if (groupProperties.Channels.Count > groupInformation.MaximumAllowedSeries)
									{
										graphProperties.HasInputError = true;
										graphProperties.ErrorText = "Too many time series in graph. ";
									}
									else
									{
										// Only graphs that pass the count check widen the display
										// range and join the calendar series. For example,
										// observations starting at index 10 with 5 values cover
										// indexes 10 through 14.
										minimumIndex = Math.Min(minimumIndex, series.Observations.StartIndex);
										maximumIndex = Math.Max(maximumIndex, series.Observations.StartIndex + series.Observations.Count - 1);

										calendarSeries.Add(series);
									}
								}
							}
						}
						else
						{
							// Each graph in the group uses the same input channel.

							foreach (GraphProperties graphProperties in groupProperties.Channels)
							{
								// Each graph still gets its own series or error here, while the
								// group's verdict is decided below.
								InternalChannelSettings sourceSeriesSettings = inputChannels[graphProperties.InputChannelId];

								if (sourceSeriesSettings.IsError)
								{
									graphProperties.HasInputError = true;
									graphProperties.ErrorText = sourceSeriesSettings.Description;
									graphProperties.Series = null;
								}
								else
								{
									Series series = sourceSeriesSettings.ParentCalculationResult.Series;

									graphProperties.HasInputError = false;
									graphProperties.Series = series;
								}
							}

							// Check if we have to many or to few here

							GraphProperties invalidGraph = groupProperties.Channels.FirstOrDefault(graph => graph.HasInputError);

							// The group takes the first failing graph's error text. The count
							// limits are checked only after that, so an input error wins over a
							// count error.
							if (invalidGraph != null)
							{
								groupProperties.HasInputError = true;
								groupProperties.ErrorText = invalidGraph.ErrorText;
							}
							else if (groupProperties.Channels.Count < groupInformation.MinimumRequiredSeries)
							{
								groupProperties.HasInputError = true;
								groupProperties.ErrorText = "Too few time series in group. ";  
							}
							else if (groupProperties.Channels.Count > groupInformation.MaximumAllowedSeries)
							{
								groupProperties.HasInputError = true;
								groupProperties.ErrorText = "Too many time series in group. ";
							}
							else
							{
								groupProperties.HasInputError = false;
								// Every graph series is non-null here, because no graph has an
								// input error and graphs without errors were given their series
								// above.
								groupProperties.HasForecast = groupProperties.Channels.SelectMany(graph => graph.Series.Observations).Any(o => o.IsForecast);

								// When every series must have an observation, the group
								// contributes only the overlap of its series. For example, series
								// covering 10–20 and 15–25 give 15–20.
								if (groupInformation.RequiresObservationForAllSeries)
								{
									int inputStart = int.MinValue;
									int inputEnd = int.MaxValue;

									foreach (Series series in groupProperties.Channels.Select(graph => graph.Series))
									{
										int start = series.Observations.StartIndex;
										int end = series.Observations.StartIndex + series.Observations.Count - 1;

										inputStart = Math.Max(inputStart, start);
										inputEnd = Math.Min(inputEnd, end);

										calendarSeries.Add(series);
									}

									minimumIndex = Math.Min(minimumIndex, inputStart);
									maximumIndex = Math.Max(maximumIndex, inputEnd);
								}
								else
								{
									// Otherwise the union of the series spans widens the range, so
									// the same two series give 10–25.
									foreach (Series series in groupProperties.Channels.Select(graph => graph.Series))
									{
										int start = series.Observations.StartIndex;
										int end = series.Observations.StartIndex + series.Observations.Count - 1;

										minimumIndex = Math.Min(minimumIndex, start);
										maximumIndex = Math.Max(maximumIndex, end);

										calendarSeries.Add(series);
									}
								}
							}
						}
					}

					// Unused series are still available if user wants to swap series later
					
					foreach (UnusedSeriesProperties unusedProperties in columnProperties.UnusedSeries.Channels)
					{
						// Unused series are refreshed from their inputs too. Entries for vanished
						// inputs were removed earlier, so this lookup finds each id.
						InternalChannelSettings sourceSeriesSettings = inputChannels[unusedProperties.InputChannelId];

						if (sourceSeriesSettings.IsError)
						{
							unusedProperties.HasInputError = true;
							unusedProperties.ErrorText = sourceSeriesSettings.Description;
							unusedProperties.Series = null;
						}
						else
						{
							unusedProperties.HasInputError = false;
							unusedProperties.Series = sourceSeriesSettings.ParentCalculationResult.Series;
						}
					}

					// Apply automatic grading to the axis

					AxisProperties axisProperties = columnProperties.Axis;

					// A grading set on the axis takes precedence. With none set, the series'
					// GradingHint values (null for a series lacking one) are reduced by
					// AllSameOrDefault.
					string grading = axisProperties.Grading;
	
					// When the grading of the axis is not set by the user we use the grading hint from the series
					// if we have a unique one.

					if (string.IsNullOrEmpty(grading))
					{
						grading = columnProperties.Channels.SelectMany(g => g.Channels).Where(g => g.Series != null).Select(s => s.Series.MetaAttributes.TryGetFirstValue<string>("GradingHint", out string msg) ? msg : null).AllSameOrDefault();
					}

					// If we have a grading from either source we apply it here.

					IDictionaryAttributeCollection collection = await m_attributeCollectionSource.AttributeCollectionAsync.ConfigureAwait(false);

					// The grading is applied only if it is not "None" and names a known attribute
					// with a value list typed Int32 or Double. Its list values become gradings
					// sorted by value.
					if (string.IsNullOrEmpty(grading) == false
						&& grading != "None"
						&& collection.TryGetValue(grading, out DictionaryAttributeDefinition attributeDefinition)
						&& attributeDefinition.UsesValueList
						&& (attributeDefinition.TypeCode == TypeCode.Int32 || attributeDefinition.TypeCode == TypeCode.Double))
					{
						IReadOnlyCollection<DictionaryAttributeValue> valueList = attributeDefinition.GetValueList();

						axisProperties.ActualGradings = valueList.Select(v => new @Grading((double)this.m_converter.ChangeType(TypeCode.Double, v.Value), v.Description, v.Comment)).OrderBy(g => g.Value).ToArray();
						
						// Counts use of the grading, keyed by the attribute id.
						m_usageCounter.Increment("Framework.Analysis.BarChart.Grading." + attributeDefinition.Id);
					}

					// Here we decide based on the series if the value axis should be reversed or not

					if (axisProperties.IsReversed2 == IsReversed.Automatic)
					{
						// In automatic mode the IsReverseByDefault flags of the series, null where
						// absent, are reduced by AllSameOrDefault. A null outcome means the axis
						// is not reversed.
						axisProperties.ActualIsReversed = columnProperties.Channels
							.SelectMany(g => g.Channels)
							.Where(g => g.Series != null)
							.Select(s => s.Series.MetaAttributes.TryGetFirstValue<bool>("IsReverseByDefault", out bool x) ? (bool?)x : null).AllSameOrDefault() ?? false;
						
						if (axisProperties.ActualIsReversed == true)
						{
							// An automatically reversed axis requires the document version that
							// knows the automatic axis direction.
							result.RequiredVersion = DocumentUpgrade.AutoAxisDirectionVersion;
							m_usageCounter.Increment("Framework.Analysis.BarChart.IsReverseByDefault");
						}
					}
					else
					{
						// Explicit settings map straight through: only Yes reverses the axis.
						axisProperties.ActualIsReversed = axisProperties.IsReversed2 == IsReversed.Yes;
					}
				}

				// HashSet enumeration order is not defined, so any contributing series may be the
				// one that supplies the calendar used for every column.
				Series calendarSeriesProvider = calendarSeries.FirstOrDefault();

				// Without any contributing series, the range, cells and glyphs are left as they
				// are and the dynamic text is skipped.
				if (calendarSeriesProvider != null)
				{
					SeriesCalendar calendar = calendarSeriesProvider.Calendar;
				
					// The display range is the span gathered across all columns above.
					properties.ActualDisplayRangeStart = minimumIndex;
					properties.ActualDisplayRangeEnd = maximumIndex;
				
					foreach (ColumnProperties columnProperties in properties.Channels)
					{
						// Calendar Stuff
					
						Double minValue = double.MaxValue;
						// The value bounds start inverted, so the first counted value sets both.
						Double maxValue = double.MinValue;

						// If we have empty ranges on the value axis we need to figure out what the range is based on the input channels
						
						if (double.IsNaN(columnProperties.Axis.ValueRangeMinimum) || double.IsNaN(columnProperties.Axis.ValueRangeMaximum))
						{
							// Groups in error are skipped, except legend-per-graph groups, where
							// only their error-free graphs are counted.
							foreach (GraphGroupProperties group in columnProperties.Channels)
							{
								GraphGroupInformation groupInformation = group.GroupInformation;
						
								if (groupInformation.IsLegendPerGraph == false && group.HasInputError)
								{
									continue;
								}
						
								// Graphs with errors are filtered out only for legend-per-graph
								// groups. Other groups reach this point without errors, so every
								// series is non-null.
								Series[] validSeries = group.Channels.Where(g => (groupInformation.IsLegendPerGraph == false) || (g.HasInputError == false)).Select(g => g.Series).ToArray();

								if (groupInformation.RequiresObservationForAllSeries)
								{
									// Stacked bars with all observations required: positive and
									// negative values are summed separately at each index, and an
									// index with any missing value is left out. Values 3, -2 and 5
									// give stacks of 8 and -2, and both widen the range. Because
									// both sums start at zero, each counted index also pulls zero
									// into the range.
									if (groupInformation.ObservationsAreStacked)
									{
										for (int i = minimumIndex; i <= maximumIndex; i++)
										{
											ObservationValue accumulationPositive = new ObservationValue(0.0);
											ObservationValue accumulationNegative = new ObservationValue(0.0);

											for (int j = 0; j < validSeries.Length; j++)
											{
												ObservationValue value = validSeries[j].Observations[i];

												if (value.IsMissing)
												{
													accumulationPositive = value;
													accumulationNegative = value;
													break;
												}

												if (value >= new ObservationValue(0.0))
												{
													accumulationPositive += value;
												}
												else
												{
													accumulationNegative += value;
												}
											}

											if (accumulationPositive.IsMissing == false && accumulationNegative.IsMissing == false)
											{
												minValue = Math.Min(minValue, accumulationPositive.Value);
												maxValue = Math.Max(maxValue, accumulationPositive.Value);

												minValue = Math.Min(minValue, accumulationNegative.Value);
												maxValue = Math.Max(maxValue, accumulationNegative.Value);
											}
										}
									}
									else
									{
										// Unstacked bars with all observations required: an index
										// counts only if every series has a value there. With
										// UseFirstSeriesForValueScale only the first series'
										// values widen the range, though the other series must
										// still be present.
										bool secondarySeriesNotUsed = groupInformation.UseFirstSeriesForValueScale;

										for (int i = minimumIndex; i <= maximumIndex; i++)
										{
											Double groupMinValue = Double.MaxValue;
											Double groupMaxValue = Double.MinValue;

											for (int j = 0; j < validSeries.Length; j++)
											{
												ObservationValue value = validSeries[j].Observations[i];

												if (value.IsMissing)
												{
													groupMinValue = Double.NaN;
													groupMaxValue = Double.NaN;
													break;
												}

												if (!secondarySeriesNotUsed || j == 0)
												{
													groupMinValue = Math.Min(groupMinValue, value.Value);
													groupMaxValue = Math.Max(groupMaxValue, value.Value);
												}
											}

											if (Double.IsNaN(groupMinValue) == false && Double.IsNaN(groupMaxValue) == false)
											{
												minValue = Math.Min(minValue, groupMinValue);
												maxValue = Math.Max(maxValue, groupMaxValue);

												minValue = Math.Min(minValue, groupMaxValue);
												maxValue = Math.Max(maxValue, groupMaxValue);
											}
										}
									}
								}
								else
								{
									// Stacked bars without that requirement: missing values are
									// skipped, and both sums, starting from zero, are applied at
									// every index of the display range.
									if (groupInformation.ObservationsAreStacked)
									{
										for (int i = minimumIndex; i <= maximumIndex; i++)
										{
											ObservationValue accumulationPositive = new ObservationValue(0.0);
											ObservationValue accumulationNegative = new ObservationValue(0.0);

											for (int j = 0; j < validSeries.Length; j++)
											{
												ObservationValue value = validSeries[j].Observations[i];

												if (value.IsMissing == false)
												{
													if (value >= new ObservationValue(0.0))
													{
														accumulationPositive += value;
													}
													else
													{
														accumulationNegative += value;
													}
												}
											}

											minValue = Math.Min(minValue, accumulationPositive.Value);
											maxValue = Math.Max(maxValue, accumulationPositive.Value);

											minValue = Math.Min(minValue, accumulationNegative.Value);
											maxValue = Math.Max(maxValue, accumulationNegative.Value);
										}
									}
									else
									{
										// Unstacked bars without that requirement: every present
										// value counts, or only the first series' values when the
										// group scales by its first series.
										if (groupInformation.UseFirstSeriesForValueScale)
										{
											validSeries = validSeries.Take(1).ToArray();
										}

										for (int i = minimumIndex; i <= maximumIndex; i++)
										{
											for (int j = 0; j < validSeries.Length; j++)
											{
												ObservationValue value = validSeries[j].Observations[i];

												if (value.IsMissing == false)
												{
													minValue = Math.Min(minValue, value.Value);
													maxValue = Math.Max(maxValue, value.Value);
												}
											}
										}
									}
								}

								// Anchoring forces zero into the range accumulated so far for this
								// column, including the groups counted before this one.
								if (groupInformation.AnchoredToOrigin)
								{
									if (maxValue < 0.0)
									{
										maxValue = 0.0;
									}

									if (minValue > 0.0)
									{
										minValue = 0.0;
									}
								}
							}
						}

						// Apply user range on the range values.
				
						if (double.IsNaN(columnProperties.Axis.ValueRangeMinimum) == false)
						{
							// A user bound replaces the computed one and marks the range as user
							// defined.
							minValue = columnProperties.Axis.ValueRangeMinimum;
							columnProperties.Axis.HasUserDefinedValueRange = true;
						}

						if (double.IsNaN(columnProperties.Axis.ValueRangeMaximum) == false)
						{
							maxValue = columnProperties.Axis.ValueRangeMaximum;
							columnProperties.Axis.HasUserDefinedValueRange = true;
						}
						
						// A range narrower than a billionth of its largest magnitude is widened by
						// 1% of that magnitude on each side, so min = max = 50 gives 49.5 to 50.5.
						// A range of 0 to 0 stays as it is, because the threshold is then zero.
						Double maxRange = Math.Max(Math.Abs(minValue), Math.Abs(maxValue));
				
						Double zero = maxRange / 1.0e9;
				
						if (Math.Abs(maxValue - minValue) < zero)
						{
							minValue -= 0.01 * maxRange;
							maxValue += 0.01 * maxRange;
						}
				
						columnProperties.Axis.ActualValueRangeMinimum = minValue;
						columnProperties.Axis.ActualValueRangeMaximum = maxValue;

						// Cells
				
						ObservableCollection<CellProperties> cells = columnProperties.Cells.Channels;

						// Builds the index-to-value-id map for the display range from the column's
						// non-null series and its existing cells. The map supplies value ids for
						// the new cells below.
						var valuesIds = ValueIdHelper.UpdateCalendarIndex(properties.ActualDisplayRangeStart, properties.ActualDisplayRangeEnd, properties, calendar, columnProperties.Channels.SelectMany(g => g.Channels).Select(g => g.Series).WhereNotNull().ToArray(), cells);

						// Columns with cell text keep one cell per index of the display range. The
						// cells, in Index order, are walked in step with the range, and a cell is
						// inserted wherever an index is missing. For a range of 3–6 with cells at
						// 4 and 6, cells are inserted at 3 and 5.
						if (columnProperties.ColumnInformation.HasCellText)
						{
							int j = 0;

							for (int i = properties.ActualDisplayRangeStart; i <= properties.ActualDisplayRangeEnd; i++)
							{
								if ((j == cells.Count) || (i < cells[j].Index))
								{
									CellProperties cell = (CellProperties) this.m_recordFactory.Create(typeof(CellProperties), null, null);
									
									EmptyProperties.LoadRecord(cell, this.m_converter, this.m_recordFactory);
					
									cell.AnalysisChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
						
									cell.Index = i;
									cell.PointInTime = new PointInTime(calendar, i);

									if (valuesIds.TryGetValue(i, out string valueId))
									{
										cell.ValueId = valueId;
									}

									cells.Insert(j, cell);
								}

								j++;
							}

							// Cells beyond the length of the range are trimmed from the end. A
							// range of 4 indexes with 6 cells drops the last 2.
							int count = properties.ActualDisplayRangeEnd - properties.ActualDisplayRangeStart + 1;

							while (count < cells.Count)
							{
								cells.RemoveAt(count);
								properties.SaveAllProperties = true;
							}
						}

						// Glyph lists get their own index-to-value-id maps: one per graph in
						// legend-per-graph groups and one per group otherwise.
						foreach (GraphGroupProperties group in columnProperties.Channels)
						{
							if (group.GroupInformation.IsLegendPerGraph)
							{
								foreach (GraphProperties graph in group.Channels)
								{
									graph.Glyphs.IndexToValueId = ValueIdHelper.UpdateCalendarIndex(properties.ActualDisplayRangeStart, properties.ActualDisplayRangeEnd, properties, calendar, new []{ graph.Series }, graph.Glyphs.Channels);
								}
							}
							else
							{
								group.Glyphs.IndexToValueId = ValueIdHelper.UpdateCalendarIndex(properties.ActualDisplayRangeStart, properties.ActualDisplayRangeEnd, properties, calendar, group.Channels.Select(g => g.Series).ToArray(), group.Glyphs.Channels);
							}
						}																				
					}					
				}

				// Templates and formatting rules run after reconciliation, so they see the final
				// columns, groups and graphs and the display range set above.
				ApplyTemplates(graphTemplates, properties);
				ApplyFormattingRules(properties, inputChannels);

				// Dynamic text
				if (calendarSeriesProvider != null)
				{
					SeriesCalendar calendar = calendarSeriesProvider.Calendar;
				
					// Dictionaries for aliases for use in expressions.

					int count = 1;

					// Each input channel gets an alias s1, s2 and so on, in order of id, for use
					// in expressions. Both maps are keyed in upper case, so ids a and b become
					// A→s1 and B→s2.
					Dictionary<string, string> aliasToId = new Dictionary<string, string>();
					Dictionary<string, string> idToAlias = new Dictionary<string, string>();

					BarChartDynamicTextGroup grp; 
					
					foreach (InternalChannelSettings settings1 in inputChannels.OrderBy(i => i.Value.Id).Select(i => i.Value))
					{
						String alias = "s" + count.ToString();

						idToAlias.Add(settings1.Id.ToUpperInvariant(), alias);
						aliasToId.Add(alias.ToUpperInvariant(), settings1.Id);
						
						count++;
					}
					
				
					// Both maps are exposed on the properties as read-only wrappers.
					properties.IdToAliasMap = new ReadOnlyDictionary<string, string>(idToAlias);
					properties.AliasToIdMap = new ReadOnlyDictionary<string, string>(aliasToId);

					// Legend Override Stuff

					GraphProperties justOneItem = FindSingleLegendItem(properties);

					// Expression

					MagnitudeNameProperties actualMagnitudeNames = properties.MagnitudeName.UseCustomMagnitudeNames ? properties.MagnitudeName : properties.Template.MagnitudeName;
					// Frequency names, like the magnitude names above, fall back to the template's
					// when custom names are not enabled.
					LocalizedFrequencyNameProperties actualFrequencyNames = properties.FrequencyName.UseCustomFrequencyNames ? properties.FrequencyName : properties.Template.FrequencyName;
					// Taken from LocaleName, falling back to the current culture.
					CultureInfo culture = GetCulture(properties);

					// List ids map to their descriptions for the legend text. ToDictionary throws
					// if two lists share an id.
					Dictionary<string, string> listDescriptions = inputData.Lists.ListChannelCalculationResults.ToDictionary(l => l.Id, l => l.Description);
					Boolean showListDescriptionInLegend = properties.Legend.UseCustomShowListDescriptionInLegend ? properties.Legend.ShowListDescriptionInLegend : properties.Template.Legend.ShowListDescriptionInLegend;

					// The context gathers the formatting choices (custom or template thousand
					// separator), the input channels, the aliases and the calendar for expression
					// evaluation.
					ExpressionContext context = new ExpressionContext(actualMagnitudeNames, actualFrequencyNames, culture, new ReadOnlyDictionary<string, InternalChannelSettings>(inputChannels), new ReadOnlyDictionary<string, string>(aliasToId), calendar, properties.UseCustomUseThousandSeparator ? properties.UseThousandSeparator : properties.Template.UseThousandSeparator, listDescriptions, showListDescriptionInLegend);

					// These are document-level values that dynamic text can reference. The
					// automatic title starts out as null.
					context.SetDocumentData(WellKnownDocumentProperties.NowMetadata, DateTime.Now);
					context.SetDocumentData(WellKnownDocumentProperties.DocumentSourcesMetadata, result.GlobalState.DocumentSourceEntityNames);
					context.SetDocumentData(WellKnownDocumentProperties.DocumentSourceAbbreviationsMetadata, result.GlobalState.DocumentSourceEntityNames);
					context.SetDocumentData(WellKnownDocumentProperties.DocumentDatabasesMetadata, result.GlobalState.DocumentDatabaseEntityNames);
					context.SetDocumentData(WellKnownChartDocumentProperties.AutomaticTitleMetadata, null);
					context.SetDocumentData(WellKnownDocumentProperties.DocumentNameMetadata, result.GlobalState.SeriesListDocumentName ?? result.GlobalState.DocumentName);
					context.SetDocumentData(WellKnownDocumentProperties.DocumentLastDataRevisionMetadata, result.GlobalState.DocumentLastDataRevision);

					ICollection<Series> series = calendarSeries;

					// Value labels are shared only as far as AllSameOrDefault reduces the labels
					// of all contributing series.
					ValueLabels valueLabels = series.Select(s => s.Labels).AllSameOrDefault();

					// The dynamic-text group is built over the final properties and initialized
					// before processing.
					grp = new BarChartDynamicTextGroup(properties, calendar, valueLabels);
					
					grp.Initialize();

					IDictionary<string, IList<Pair<string, object>>> titleAttributeSets =
						await this.m_dynamicTextProcessor.Process(context, grp, coordinator.CachePreference ?? CachePreference.DownloadIfExpired,coordinator.CancellationToken).ConfigureAwait(false);

					// The labels and calendar are stored on the properties for rendering.
					properties.ValueLabels = valueLabels;
					properties.Calendar = calendar;

					// Tooltip and legend texts are built from the attribute sets returned by the
					// processor.
					await this.ApplyToolTipDescriptions(titleAttributeSets,properties,coordinator.CancellationToken).ConfigureAwait(false);

					// When the legend is enabled, it is hidden only if exactly one item would
					// appear and the dynamic text referenced the automatic title.
					if (properties.Legend.UseCustomShowLegend ? properties.Legend.ShowLegend : properties.Template.Legend.ShowLegend)
					{
						properties.Legend.ActualShowLegendOverride = justOneItem == null || context.ReferencedDocumentData.ContainsKey("AutomaticTitle") == false;
					}
					else
					{
						properties.Legend.ActualShowLegendOverride = false;	
					}
				}

				// The properties are stored and IsCalculated is set only at the end, so an
				// exception above leaves the settings uncalculated and the next call starts over.
				settings.Properties = properties;
				// The lists are keyed by id.
				settings.Lists = inputData.Lists.ListChannelCalculationResults.ToDictionary(l => l.Id);
				settings.IsCalculated = true;
			}

			return await TaskUtilities.CompletedTrue;
		}

		/// <summary>
		/// The input series that DoAnnounce records.
		/// </summary>
		protected virtual IEnumerable<ChannelCalculationResult> GetCalculationResults(CalculationResult inputCalculationResult) => inputCalculationResult.TimeSeries.ChannelCalculationResults;

		/// <summary>
		/// Ordinal lists are rejected by default.
		/// </summary>
		protected virtual bool ListFilter(ListChannelCalculationResult list) => list.IsOrdinal == false;


		/// <summary>
		/// For each formatting rule, resolves its included targets and chooses the value source. It
		/// builds an evaluator for the rule type and evaluates every target at each index of the
		/// display range. A rule with an unknown range source or rule type, or with undefined enum
		/// settings, has no effect.
		/// </summary>
		private static void ApplyFormattingRules(BarChartProperties properties, Dictionary<string, InternalChannelSettings> inputChannels)
		{
			// Returns null, which skips the rule, when either range-bound type is not a defined
			// enum value.
			GradientRuleEvaluator CreateGradientRuleEvaluator(FormatRuleProperties rule, Func<Series, IEnumerable<ObservationValue>> values)
			{
				if ((Enum.IsDefined(typeof(RangeValueType), rule.MinimumType) == false)
				    || (Enum.IsDefined(typeof(RangeValueType), rule.MaximumType) == false))
				{
					return null;
				}

				return new GradientRuleEvaluator(rule, values);
			}

			// An undefined average type likewise yields no evaluator.
			AverageRuleEvaluator CreateAverageRuleEvaluator(FormatRuleProperties rule, Func<Series, IEnumerable<ObservationValue>> values)
			{
				if (Enum.IsDefined(typeof(AverageType), rule.AverageType) == false)
				{
					return null;
				}
				return new AverageRuleEvaluator(rule, values);
			}

			foreach (FormatRuleProperties formattingRule in properties.FormattingRules.Rules)
			{
				// Targets are resolved from the most specific id. A graph id needs its column,
				// group and graph to exist, a group id needs its column and group, and a column id
				// needs only the column. A target that cannot be resolved, or that ends up without
				// a series, is dropped.
				List<RuleTargetItem> targets =
					formattingRule.Targets.Where(r => r.Include).Select(r =>
					{
						if (r.GraphId != null)
						{
							var column = properties.Channels.FirstOrDefault(c => c.AnalysisChannelId == r.ColumnId);
							var @group = column?.Channels.FirstOrDefault(g => g.AnalysisChannelId == r.GroupId);
							var graph = @group?.Channels.FirstOrDefault(g => g.AnalysisChannelId == r.GraphId);

							if (graph == null)
							{
								return null;
							}

							Series series;

							// An explicit source series overrides the graph's own series. An
							// unknown source id gives null and drops the target.
							if (r.SourceSeriesId != null)
							{
								series = inputChannels.TryGetValue(r.SourceSeriesId, out InternalChannelSettings settings) ? settings.ParentCalculationResult.Series : null;
							}
							else
							{
								series = graph.Series;
							}

							if (series == null)
							{
								return null;
							}

							return new GraphTargetItem(column, graph, series);
						}

						if (r.GroupId != null)
						{
							var column = properties.Channels.FirstOrDefault(c => c.AnalysisChannelId == r.ColumnId);
							var graphGroup = column?.Channels.FirstOrDefault(g => g.AnalysisChannelId == r.GroupId);

							if (graphGroup == null)
							{
								return null;
							}

							Series series;

							if (r.SourceSeriesId != null)
							{
								series = inputChannels.TryGetValue(r.SourceSeriesId, out InternalChannelSettings settings) ? settings.ParentCalculationResult.Series : null;
							}
							else
							{
								// Without a source id, a group target uses its first graph's
								// series.
								series = graphGroup.Channels.FirstOrDefault()?.Series;
							}

							if (series == null)
							{
								return null;
							}

							// A group target reuses GraphTargetItem, with the group in place of
							// the graph.
							return new GraphTargetItem(column, graphGroup, series);
						}

						if (r.ColumnId != null)
						{
							var column = properties.Channels.FirstOrDefault(c => c.AnalysisChannelId == r.ColumnId);

							if (column == null)
							{
								return null;
							}

							Series series;

							if (r.SourceSeriesId != null)
							{
								series = inputChannels.TryGetValue(r.SourceSeriesId, out InternalChannelSettings settings) ? settings.ParentCalculationResult.Series : null;
							}
							else
							{
								// Without a source id, a column target falls back to the first
								// graph of its first group.
								series = column.Channels.FirstOrDefault()?.Channels.FirstOrDefault()?.Series;
							}

							if (series == null)
							{
								return null;
							}

							return new ColumnTargetItem(column, series);
						}

						return null;
					}).Where(t => t != null).ToList();

				// Series uses each target's own observations. AllSeriesSources pools the
				// observations of every resolved target, whatever series is passed in.
				Func<Series, IEnumerable<ObservationValue>> valueFunc;

				switch (formattingRule.RangeSource)
				{
					case RangeSource.Series:
						valueFunc = s => s.Observations;
						break;
					case RangeSource.AllSeriesSources:
						valueFunc = s => targets.SelectMany(t => t.Series.Observations);
						break;
					default:
						valueFunc = null;
						break;
				}

				if (valueFunc != null)
				{
					RuleEvaluator evaluator;
					switch (formattingRule.RuleType)
					{
						case RuleType.Range:
							evaluator = CreateGradientRuleEvaluator(formattingRule, valueFunc);
							break;
						case RuleType.Condition:
							// A duplicate check needs the value source; other conditions are
							// evaluated without it.
							if (formattingRule.Condition == ValueCondition.HasDuplicate)
							{
								evaluator = new DuplicateRuleEvaluator(formattingRule, valueFunc);
							}
							else
							{
								evaluator = new ConditionRuleEvaluator(formattingRule);
							}
							break;
						case RuleType.Rank:
							evaluator = new RankRuleEvaluator(formattingRule, valueFunc);
							break;
						case RuleType.Average:
							evaluator = CreateAverageRuleEvaluator(formattingRule, valueFunc);
							break;
						default:
							evaluator = null;
							break;
					}

					// Each target is prepared once, then evaluated at every index from the
					// display-range start to its end, inclusive.
					if (evaluator != null)
					{
						foreach (RuleTargetItem target in targets)
						{
							evaluator.Prepare(target);

							ObservationValueCollection series = target.Series.Observations;
							for (int index = properties.ActualDisplayRangeStart; index <= properties.ActualDisplayRangeEnd; index++)
							{
								evaluator.Evaluate(target, index, series[index]);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Starts one tooltip task per group in channel columns and completes when all of them
		/// finish. Columns of other types are skipped.
		/// </summary>
		private Task ApplyToolTipDescriptions(IDictionary<string, IList<Pair<string, object>>> titleAttributeSets, BarChartProperties properties, CancellationToken cancellationToken)
		{
			return Task.WhenAll(properties.Channels.Where(c => c.ColumnType == ColumnType.Channel)
				.SelectMany(c => c.Channels)
				.Select(groupProperties => this.ApplyToolTipDescription(titleAttributeSets,groupProperties,cancellationToken)));
		}

		/// <summary>
		/// Sets a group's tooltip and its graphs' legend texts. Shared-input groups split the
		/// attribute sets into common and per-graph parts, or fall back to titles from series
		/// metadata; legend-per-graph groups fill only graphs whose legend mode is None.
		/// </summary>
		private async Task ApplyToolTipDescription(IDictionary<string, IList<Pair<string, object>>> titleAttributeSets, GraphGroupProperties groupProperties,CancellationToken cancellationToken)
		{
			if (groupProperties.GroupInformation.IsLegendPerGraph == false)
			{
				// All graphs in the group use the same input and we can use the same tool tip description for the entire group here.
				// In the case where the group is empty or if one of the graphs has an input error we fall to the default case which
				// will handle it using the series metadata.

				if (groupProperties.HasInputError == false && groupProperties.Channels.Any(sg => sg.HasInputError || titleAttributeSets.ContainsKey(sg.InputChannelId) == false) == false)
				{
					// Every graph has an attribute set here. The tooltip uses the attributes
					// common to all sets, and each legend uses the rest of its own set, so sets
					// {A,B} and {A,C} give tooltip {A} and legends {B} and {C}.
					var commonAndUniqueAttributeSets = groupProperties.Channels.Select(g => g.InputChannelId).Select(id => titleAttributeSets[id]).ToList();

					var commonAttributes = commonAndUniqueAttributeSets.First().ToList();

					foreach (var attributeSet in commonAndUniqueAttributeSets.Skip(1))
					{
						commonAttributes = commonAttributes.Intersect(attributeSet).ToList();
					}

					// Compute unique attribute sets.
					var uniqueTitleAttributeSetsByPosition = commonAndUniqueAttributeSets.Select(attr => attr.Except(commonAttributes).ToList()).ToList();

					groupProperties.ToolTipText = await this.m_titleGenerator.AssembleTitle(commonAttributes, cancellationToken).ConfigureAwait(false);

					int uniqueAttributeSetPosition = 0;

					foreach (GraphProperties graphProperties in groupProperties.Channels)
					{
						// A FullDescription on the series overrides the assembled legend. The
						// position still advances so that later graphs stay aligned with their own
						// sets.
						if (graphProperties.Series.MetaAttributes.TryGetFirstValue<string>("FullDescription", out string longName))
						{
							graphProperties.LegendText = longName;
						}
						else
						{
							graphProperties.LegendText = await this.m_titleGenerator.AssembleTitle(uniqueTitleAttributeSetsByPosition[uniqueAttributeSetPosition], cancellationToken).ConfigureAwait(false);
						}

						uniqueAttributeSetPosition++;
					}
				}
				else
				{
					// Fallback: titles come from the metadata of graphs that have a series, using
					// a general description when a title would be empty.
					var tups = groupProperties.Channels.Select(sg => sg.Series).Where(s => s != null).Select(s => s.MetaAttributes);

					TitleGeneratorResult result1 = await this.m_titleGenerator.GetCommonAndUniqueTitlesForEntities("TimeSeries",tups,null,EmptyTitleTreatment.UseGeneralDescription,cancellationToken).ConfigureAwait(false);

					// A group in error shows its error text as the tooltip.
					if (groupProperties.HasInputError)
					{
						groupProperties.ToolTipText = groupProperties.ErrorText;
					}
					else
					{
						groupProperties.ToolTipText = result1.CommonTitle;
					}

					int uniqueAttributeSetPosition = 0;

					// Unique titles are matched by position, so only the same graphs that supplied
					// metadata, those with a series, are walked.
					foreach (GraphProperties graphProperties in groupProperties.Channels.Where(sg => sg.Series != null))
					{
						graphProperties.LegendText = result1.UniqueTitles[uniqueAttributeSetPosition];

						uniqueAttributeSetPosition++;
					}
				}
			}
			else
			{
				// Attribute sets are preferred, then a title from the series metadata. Graphs with
				// input errors keep their current legend text.
				foreach (GraphProperties graphProperties in groupProperties.Channels.Where(sg => sg.LegendMode == TextMode.None))
				{
					if (graphProperties.HasInputError == false && titleAttributeSets.TryGetValue(graphProperties.InputChannelId, out IList<Pair<string, object>> attributeSet))
					{
						// A FullDescription on the series wins over the assembled title.
						if (graphProperties.Series.MetaAttributes.TryGetFirstValue<string>("FullDescription", out string longName))
						{
							graphProperties.LegendText = longName;
						}
						else
						{
							graphProperties.LegendText = await this.m_titleGenerator.AssembleTitle(attributeSet, cancellationToken).ConfigureAwait(false);
						}

					}
					else if (graphProperties.HasInputError == false)
					{
						graphProperties.LegendText = await this.m_titleGenerator.GetTitleForEntity("TimeSeries", graphProperties.Series.MetaAttributes, null,cancellationToken).ConfigureAwait(false);
					}
				}
			}
		}

		/// <summary>
		/// Walks the template-using columns with one running index shared across all of them. Each
		/// graph in a legend-per-graph group, and each other group as a whole, takes the next
		/// index: a two-graph per-graph group followed by a plain group gives 0, 1 and 2.
		/// </summary>
		private static void ApplyTemplates(List<GraphTemplateProperties> graphTemplates, BarChartProperties properties)
		{
			int index = 0;

			foreach (ColumnProperties columnProperties in properties.Channels)
			{
				if (columnProperties.ColumnInformation.UsesGraphTemplates)
				{
					foreach (GraphGroupProperties groupProperties in columnProperties.Channels)
					{
						if (groupProperties.GroupInformation.IsLegendPerGraph)
						{
							foreach (GraphProperties graphProperties in groupProperties.Channels)
							{
								ApplyGraphTemplate(index, graphTemplates, graphProperties);
								index++;
							}
						}
						else
						{
							ApplyGraphTemplate(index, graphTemplates, groupProperties);
							index++;
						}
					}
				}
			}
		}

		/// <summary>
		/// Picks the style source. Palette wraps the running index over the templates (index 9 with
		/// 8 templates gives 1), Individual uses the graph's own values, TemplateN picks template
		/// N-1, and any other value uses the first template.
		/// </summary>
		private static void ApplyGraphTemplate(int index, List<GraphTemplateProperties> graphTemplates, GraphProperties graph)
		{
			IGraphTemplate styleGraph = null;

			switch (graph.GraphStyleSource)
			{
				case GraphStyleSource.Palette:
					index %= graphTemplates.Count;
					break;
				case GraphStyleSource.Individual:
					styleGraph = graph;
					break;
				case GraphStyleSource.Template1:
					index = 0;
					break;
				case GraphStyleSource.Template2:
					index = 1;
					break;
				case GraphStyleSource.Template3:
					index = 2;
					break;
				case GraphStyleSource.Template4:
					index = 3;
					break;
				case GraphStyleSource.Template5:
					index = 4;
					break;
				case GraphStyleSource.Template6:
					index = 5;
					break;
				case GraphStyleSource.Template7:
					index = 6;
					break;
				case GraphStyleSource.Template8:
					index = 7;
					break;
				default:
					index = 0;
					break;
			}

			if (styleGraph == null)
			{
				styleGraph = graphTemplates[index];
			}

			// Every normal and forecast style value is copied to the Actual properties. Template
			// records which source supplied them.
			graph.ActualColor = styleGraph.Color;
			graph.ActualGradientColor = styleGraph.GradientColor;
			graph.ActualGradientColorTwo = styleGraph.GradientColorTwo;
			graph.ActualBorderColor = styleGraph.BorderColor;
			graph.ActualLineWidth = styleGraph.LineWidth;
			graph.ActualBorderWidth = styleGraph.BorderWidth;
			graph.ActualLineDashStyle = styleGraph.LineDashStyle;
			graph.ActualMarkerColor = styleGraph.MarkerColor;
			graph.ActualMarkerSize = styleGraph.MarkerSize;
			graph.ActualMarkerStyle = styleGraph.MarkerStyle;

			graph.ActualForecastColor = styleGraph.ForecastColor;
			graph.ActualForecastGradientColor = styleGraph.ForecastGradientColor;
			graph.ActualForecastGradientColorTwo = styleGraph.ForecastGradientColorTwo;
			graph.ActualForecastBorderColor = styleGraph.ForecastBorderColor;
			graph.ActualForecastLineWidth = styleGraph.ForecastLineWidth;
			graph.ActualForecastBorderWidth = styleGraph.ForecastBorderWidth;
			graph.ActualForecastLineDashStyle = styleGraph.ForecastLineDashStyle;
			graph.ActualForecastMarkerColor = styleGraph.ForecastMarkerColor;
			graph.ActualForecastMarkerSize = styleGraph.ForecastMarkerSize;
			graph.ActualForecastMarkerStyle = styleGraph.ForecastMarkerStyle;

			graph.Template = styleGraph;
		}

		/// <summary>
		/// Creates a graph whose channel id and input id are both the new input id, and appends it
		/// to the column's last group. A new group of the column's default type is started when
		/// there is no group or the last one already holds its maximum number of series.
		/// </summary>
		private void AddAutomaticGraph(string inputChannelId, ColumnProperties column)
		{
			// Lets find the graph we want to add to, moving to the next new one if we have to

			GraphProperties graphProperties = (GraphProperties) this.m_recordFactory.Create(typeof(GraphProperties), null, null);

			EmptyProperties.LoadRecord(graphProperties, this.m_converter, this.m_recordFactory);

			graphProperties.AnalysisChannelId = inputChannelId;
			graphProperties.InputChannelId = inputChannelId;		   

			GraphGroupProperties groupProperties = column.Channels.LastOrDefault();

			if ((groupProperties == null) || (groupProperties.Channels.Count >= groupProperties.GroupInformation.MaximumAllowedSeries))
			{
				groupProperties = (GraphGroupProperties) this.m_recordFactory.Create(typeof(GraphGroupProperties), null, null);

				EmptyProperties.LoadRecord(groupProperties, this.m_converter, this.m_recordFactory);

				// The first group of an empty column takes the input id as its own id; later
				// groups get a freshly created id.
				groupProperties.AnalysisChannelId = column.Channels.Count == 0 ? inputChannelId : ManuscriptPropertiesBase.CreateChannelPropertiesId();										
				groupProperties.GraphType = column.ColumnInformation.DefaultGroupType;

				column.Channels.Add(groupProperties);
			}

			groupProperties.Channels.Add(graphProperties);
		}

		/// <summary>
		/// Prunes a column against the current inputs. Unused entries and graphs whose input has
		/// vanished are removed, along with any group left empty, and any removal sets
		/// SaveAllProperties.
		/// </summary>
		private static IEnumerable<String> RemoveItemsForDeletedInputChannels(BarChartProperties properties, ColumnProperties columnProperties, Dictionary<string, InternalChannelSettings> inputChannels)
		{
			// ToDictionary throws if two unused entries share an input id.
			Dictionary<string, UnusedSeriesProperties> unusedSeriesProperties = columnProperties.UnusedSeries.Channels.ToDictionary(s => s.InputChannelId);

			// Check if there are any unused series for input channels that no longer exist

			HashSet<string> deletedInputChannelIds = new HashSet<string>();

			// Vanished ids are collected first and removed afterwards, because the dictionary
			// cannot change while its keys are being enumerated.
			foreach (string unusedId in unusedSeriesProperties.Keys)
			{
				if (inputChannels.ContainsKey(unusedId) == false)
				{
					deletedInputChannelIds.Add(unusedId);
				}
			}

			foreach (String unusedId in deletedInputChannelIds)
			{
				UnusedSeriesProperties unusedSeries = unusedSeriesProperties[unusedId]; 
				columnProperties.UnusedSeries.Channels.Remove(unusedSeries);
				unusedSeriesProperties.Remove(unusedId);
			}

			properties.SaveAllProperties = properties.SaveAllProperties || deletedInputChannelIds.Count > 0;

			// Go through the columns and update them with the new input channel

			HashSet<String> usedChannelIds = new HashSet<string>();

			bool deletedChannel = false;

			// Both loops run backwards, so RemoveAt does not shift the items still to be visited.
			for (int groupIndex = columnProperties.Channels.Count - 1; groupIndex >= 0; groupIndex--)
			{
				GraphGroupProperties groupProperties = columnProperties.Channels[groupIndex];

				for (int sourceIndex = groupProperties.Channels.Count - 1; sourceIndex >= 0; sourceIndex--)
				{
					GraphProperties sourceProperties = groupProperties.Channels[sourceIndex];

					if (inputChannels.ContainsKey(sourceProperties.InputChannelId) == false)
					{
						groupProperties.Channels.RemoveAt(sourceIndex);
						deletedChannel = true;
					}
					else
					{
						usedChannelIds.Add(sourceProperties.InputChannelId);
					}
				}

				if (groupProperties.Channels.Count == 0)
				{
					columnProperties.Channels.RemoveAt(groupIndex);
					deletedChannel = true;
				}
			}

			properties.SaveAllProperties = properties.SaveAllProperties || deletedChannel;

			// Remove the inputs in the unused list

			unusedSeriesProperties.Keys.ForEach(unused => usedChannelIds.Add(unused));

			// Inputs a, b and c, with a graphed and c unused, return just b. Sorting by id gives
			// automatic graphs a fixed order.
			return inputChannels.Keys.Except(usedChannelIds).OrderBy(id => id);
		}

		/// <summary>
		/// Returns the only legend item when exactly one graph or group in the legend-included
		/// groups has a legend mode other than None. It returns null when there are none, or as
		/// soon as a second item is found.
		/// </summary>
		private static GraphProperties FindSingleLegendItem(BarChartProperties properties)
		{
			GraphProperties justOneItem = null; 

			foreach (GraphGroupProperties group in properties.Channels.SelectMany(c => c.Channels).Where(g => g.GroupInformation.IncludeInLegend))
			{
				if (group.GroupInformation.IsLegendPerGraph)
				{
					foreach (GraphProperties graphProperties in group.Channels)
					{
						if (graphProperties.LegendMode != TextMode.None)
						{
							if (justOneItem != null)
							{
								return null;
							}

							justOneItem = graphProperties;
						}
					}
				}
				else if (group.LegendMode != TextMode.None)
				{
					if (justOneItem != null)
					{
						return null;
					}

					justOneItem = group;
				}
			}

			return justOneItem;
		}

		/// <summary>
		/// Returns the specific culture for LocaleName. It falls back to the current culture when
		/// the name is empty or when CreateSpecificCulture throws an ArgumentException.
		/// </summary>
		private static CultureInfo GetCulture(BarChartProperties properties)
		{
			string cultureName = properties.LocaleName;

			if (string.IsNullOrEmpty(cultureName))
			{
				return CultureInfo.CurrentCulture;
			}

			try
			{
				return CultureInfo.CreateSpecificCulture(cultureName);
			}
			catch (ArgumentException)
			{
				return CultureInfo.CurrentCulture;
			}
		}
	}
}
