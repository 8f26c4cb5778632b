/*
 * Turns calculated time-series channels into a resolved chart property record and keeps that
 * record in step with its inputs. DoAnnounce runs first. When properties or inputs have changed,
 * it resets the result and stores a new ChartPresentationSettings, per-channel settings and the
 * lists. DoCalculate then loads TimeChartProperties through the record factory, using the record
 * types registered in the constructor. It drops groups and sub-graphs whose panes, channels or
 * lists are gone, syncs list-bound groups and places new series by their graph hints. It then sets
 * series, errors, display ranges, value labels, axis gradings, titles and legend visibility.
 * Finally it marks the settings calculated, so later calls return at once until DoAnnounce
 * replaces them.
 */
namespace ZallaRen.Analytics.Analyses.TimeChart
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Globalization;
	using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;
	using ZallaRen.AnalyticsProperties;
	using ZallaRen.AnalyticsProperties.Analyses;
	using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
	using ZallaRen.AnalyticsProperties.Variables;
	using ZallaRen.Collections;
	using ZallaRen.Common;
	using ZallaRen.Common.Entities;
	using ZallaRen.Common.Enums;
	using ZallaRen.Common.Extensions;
	using ZallaRen.Common.Translations;
	using ZallaRen.Common.Utilities;
	using ZallaRen.Communication.Entity;
	using ZallaRen.Analytics.Document;
	using ZallaRen.Analytics.DynamicText;
	using ZallaRen.UsageStatistics;
	using ZallaRen.Utilities.Async;

	/// <summary>
	/// Subclasses can change which channels are read, which lists are kept and the default
	/// frequency; everything else runs from the stored properties and the shared
	/// ChartPresentationInformationBase.
	/// </summary>
	public abstract class ChartPresentationBase : IAnalysis
	{
		/// <summary>
		/// Empty channel property set that new records are loaded from, so that they start with
		/// their default values. It is static and shared by every instance, and the code here only
		/// reads it.
		/// </summary>
		private static readonly AnalysisChannelProperties EmptyProperties =
			ManuscriptPropertiesBase.CreateChannelProperties();

		/// <summary>
		/// Splits a graph-hint group attribute into several group ids; for example "a||b" yields
		/// "a" and "b", because empty entries are removed.
		/// </summary>
		private static readonly char[] GraphHintGroupSeparator = { '|' };

		private readonly ChartPresentationInformationBase m_analysisInformation;

		private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;

		private readonly IConverter m_converter;

		private readonly RecordFactory m_recordFactory;

		private readonly IDynamicTextProcessor m_dynamicTextProcessor;

		private readonly ITitleGenerator m_titleGenerator;

		private readonly IUsageCounter m_usageCounter;

		private readonly IClock m_clock;

		/// <summary>
		/// Stores the collaborators and registers record constructors on the shared factory.
		/// LoadRecord and CreateOrThrow calls later in this class build nested records through
		/// these registrations. The lambdas capture this instance, so new groups and sub-graphs
		/// take this analysis's line width, marker size and group type.
		/// </summary>
		protected ChartPresentationBase(
			ChartPresentationInformationBase analysisInformation,
			IDictionaryAttributeCollectionSource attributeCollectionSource,
			IConverter converter,
			RecordFactory recordFactory,
			IDynamicTextProcessor dynamicTextProcessor,
			ITitleGenerator titleGenerator,
			IUsageCounter usageCounter,
			IClock clock)
		{
			this.m_analysisInformation = analysisInformation;
			this.m_attributeCollectionSource = attributeCollectionSource;
			this.m_converter = converter;
			this.m_recordFactory = recordFactory;
			this.m_dynamicTextProcessor = dynamicTextProcessor;
			this.m_titleGenerator = titleGenerator;
			this.m_usageCounter = usageCounter;
			this.m_clock = clock;

			recordFactory.RegisterType<IGridLinesProperties>(
				_ => new GridLinesProperties());
			// A graph group record is built only when its stored GraphGroupType converts to a
			// defined enum value; for any other value the factory receives null instead of a
			// group.
			recordFactory.RegisterType<TimeChartGraphGroupProperties>((_, properties) =>
				{
					ArgumentNullExceptionEx.ThrowIfNull(properties, nameof(properties));
					var graphGroupType = properties.GetProperty<GraphGroupType>(
						nameof(GraphGroupType),
						converter);
					if (!typeof(GraphGroupType).IsEnumDefined(graphGroupType))
					{
						return null;
					}

					return this.CreateNewGraphGroup();
				});
			recordFactory.RegisterType<TimeChartSubGraphProperties>(
				_ => this.CreateNewSubGraph());
			// The template index comes from the last character of the record name minus one, so a
			// name ending in "3" gives index 2; a non-digit last character makes int.Parse throw.
			recordFactory.RegisterType<TemplateGraphProperties>(
				 name =>
				 {
					 ArgumentNullExceptionEx.ThrowIfNull(name, nameof(name));
					 return new TemplateGraphProperties(
						 int.Parse(
							 name.Substring(name.Length - 1),
							 CultureInfo.InvariantCulture) - 1,
						 analysisInformation.LineWidth == 0,
						 analysisInformation.MarkerSize);
				 });

			// Ornaments of type RangeObservationLabel get the subclass, so their channel
			// references load; other defined types get the base class; undefined types give null.
			recordFactory.RegisterType<OrnamentProperties>((_, properties) =>
				{
					ArgumentNullExceptionEx.ThrowIfNull(properties, nameof(properties));
					var ornamentType = properties.GetProperty<OrnamentType>(
						nameof(OrnamentType),
						converter);
					if (!typeof(OrnamentType).IsEnumDefined(ornamentType))
					{
						return null;
					}

					OrnamentProperties ornamentProperties;
					if (ornamentType == OrnamentType.RangeObservationLabel)
					{
						ornamentProperties = new RangeObservationLabelProperties();
					}
					else
					{
						ornamentProperties = new OrnamentProperties();
					}

					return ornamentProperties;
				});
		}

		public IAnalysisInformation AnalysisInformation => this.m_analysisInformation;

		public bool NeedDataForAnnouncement => false;

		/// <summary>
		/// Used as the horizontal scale's document frequency when the properties have no calendar.
		/// </summary>
		protected virtual SeriesCalendarFrequency DefaultFrequency => SeriesCalendarFrequency.Annual;

		/// <summary>
		/// Always completes with true. When nothing has changed, the result keeps its previous
		/// settings, including IsCalculated, so the next DoCalculate returns at once. A change
		/// installs new settings that are not calculated, which forces a full recalculation.
		/// </summary>
		public Task<bool> DoAnnounce(
			ICalculationCoordinator coordinator,
			object taskId,
			AnalysisProperties analysisProperties,
			CalculationResult inputData,
			CalculationResult result)
		{
			if (AnalysisHelper.HasSomethingChanged(
				    analysisProperties,
				    inputData,
				    this.GetCalculationResults,
				    this.ListFilter,
				    result))
			{
				result.ClearAll();
				result.InitiateForNewData(analysisProperties, inputData.VariableLookup);
				result.InternalSettings = new ChartPresentationSettings
				{
					AnalysisName = this.m_analysisInformation.AnalysisName
				};

				// Only lists accepted by ListFilter are stored as internal settings, while
				// CopyLists below copies every list.
				AnalysisHelper.StoreListsAsInternalSettings(inputData, analysisProperties, result, this.ListFilter);

				// One settings entry per input channel, carrying its list id; DoCalculate builds
				// its SeriesData dictionary from these entries.
				foreach (var channel in this.GetCalculationResults(inputData))
				{
					result.StoreInternalChannelSettings(
						new InternalChannelSettings(channel)
						{
							ListId = channel.ListId
						});
				}

				inputData.CopyLists(result, _ => true);

				// Channel list ids count here, so a chart that uses lists asks for the newer
				// version; RequiredVersion is only assigned when some setting needs it.
				var requiredVersion = GetRequiredVersion(analysisProperties, this.m_converter, true);
				if (requiredVersion != null)
				{
					result.RequiredVersion = requiredVersion;
				}
			}

			return TaskUtilities.CompletedTrue;
		}

		/// <summary>
		/// The document version that the chart properties need, or null when every version reads
		/// them. Each of the three settings checked raises it to the same value; any one of them is
		/// enough. The list channels are checked only when <paramref name="includeChannels"/> is set.
		/// </summary>
		public static Version? GetRequiredVersion(AnalysisProperties analysisProperties, IConverter converter, bool includeChannels)
		{
			// Location defaults to Floating when none is stored. FloatingPerPane returns straight
			// away, so the later checks run only when it is not set.
			var legend = analysisProperties.GetOrCreateNestedProperty("Legend");
			var legendLocation = legend.GetProperty(
				"Location",
				LegendLocation.Floating,
				converter);
			if (legendLocation == LegendLocation.FloatingPerPane)
			{
				return DocumentUpgrade.ChartLegendFloatingPerPaneAndDefaultShowLabelsVersion;
			}

			// ShowLabels defaults to true, so only an explicit false needs the newer version.
			var showLabels = analysisProperties.GetProperty(
				"ShowLabels",
				true,
				converter);
			if (!showLabels)
			{
				return DocumentUpgrade.ChartLegendFloatingPerPaneAndDefaultShowLabelsVersion;
			}

			// Any channel with a non-null ListId is enough; when includeChannels is false this
			// check is skipped.
			if (includeChannels && analysisProperties.Channels.Any(
				c => c.GetProperty<string>("ListId", converter) != null))
			{
				return DocumentUpgrade.ChartLegendFloatingPerPaneAndDefaultShowLabelsVersion;
			}

			return null;
		}

		/// <summary>
		/// Precondition: result.InternalSettings must be the ChartPresentationSettings that
		/// DoAnnounce stored, because the cast throws for any other type. The pruning steps run in
		/// order before any step that indexes the input channel dictionary, since its indexer
		/// throws for unknown ids.
		/// </summary>
		public async Task<bool> DoCalculate(
			ICalculationCoordinator coordinator,
			object taskId,
			AnalysisProperties analysisProperties,
			CalculationResult inputData,
			CalculationResult result)
		{
			var settings = (ChartPresentationSettings)result.InternalSettings;
			if (settings.IsCalculated)
			{
				return true;
			}

			// Non-list channels keyed by id. ToDictionary throws on a duplicate id. Every later
			// lookup by InputChannelId goes through this dictionary.
			var inputChannels = result.InternalChannelSettings.Where(s => !s.IsList).ToDictionary(
				i => i.Id,
				i => new SeriesData(
					i.Id,
					i.ParentCalculationResult.Series,
					i.MetaAttributes,
					i.Description,
					i.ListId,
					i.IsError));

			// Starts from the properties stored by an earlier calculation when there are any,
			// otherwise from a new record.
			var properties = settings.Properties ?? new TimeChartProperties();
			// Both callbacks apply only inside these using blocks, around the single LoadRecord
			// call. The delete callback answers false for ChartLabelProperties and true for every
			// other item. The add callback accepts groups and non-sub-graph items, and accepts a
			// sub-graph only when its input id, or else its analysis id, is a known input channel.
			// A sub-graph with neither id is refused.
			using (this.m_recordFactory.UseShouldDeleteCallback(
				item => !(item is ChartLabelProperties)))
			using (this.m_recordFactory.UseShouldAddCallback(
				(channelId, item) =>
					{
						if (item is TimeChartGraphGroupProperties)
						{
							return true;
						}

						var subGraph = item as TimeChartSubGraphProperties;
						if (subGraph == null)
						{
							return true;
						}

						var effectiveId = subGraph.InputChannelId
							?? subGraph.AnalysisChannelId;
						if (effectiveId == null)
						{
							return false;
						}

						return inputChannels.ContainsKey(effectiveId);
					}))
			{
				analysisProperties.LoadRecord(properties, this.m_converter, this.m_recordFactory);
			}

			ActivatedVariableHelper.Configure(properties, result.VariableLookup);

			// Falls back to the current culture when LocaleName is empty or not a valid culture
			// name.
			var culture = GetCulture(properties);

			// first cleanup graph references with missing panes and groups
			var paneIds = properties.Panes.Channels.Select(p => p.ChannelId).ToHashSet();
			// Walks backwards so that RemoveAt does not shift unvisited items. A group with a null
			// PaneId is never removed here.
			for (var i = properties.Channels.Count - 1; i >= 0; i--)
			{
				var @group = properties.Channels[i];
				if (@group.GraphGroupType == GraphGroupType.NotUsed)
				{
					// next line is for backwards compatibility with legacy documents that do not
					// support left and right pane charts.
					continue;
				}

				if (@group.PaneId != null && !paneIds.Contains(@group.PaneId))
				{
					properties.Channels.RemoveAt(i);
				}
			}

			// next for each referenced channel, make sure that it is valid and exists
			var subGraphs = properties.Channels.SelectMany(g => g.SubGraphs);
			foreach (var subGraph in subGraphs)
			{
				// If the channel is missing, bind the channel
				if (subGraph.InputChannelId == null)
				{
					// An unbound sub-graph falls back to its analysis channel id, which is the id
					// that the add callback checked during loading.
					subGraph.InputChannelId = subGraph.AnalysisChannelId;
				}

				// The dictionary indexer throws when the id is not an input channel, so this
				// relies on the earlier filtering.
				subGraph.ListId = inputChannels[subGraph.InputChannelId].ListId;
			}

			// ToArray takes a snapshot of the group and sub-graph pairs before any Remove, so the
			// SubGraphs collections are not changed while they are being enumerated.
			foreach (var sg in properties.Channels.SelectMany(
				g => g.SubGraphs.Select(sg => Pair.Create(g, sg))).ToArray()
				.Where(pair => !inputChannels.ContainsKey(pair.Second.InputChannelId)))
			{
				sg.First.SubGraphs.Remove(sg.Second);
			}

			// In the first NotUsed group, duplicate channels are removed. Because the loop runs
			// backwards, the last occurrence is kept. For example, ids [A, B, A] become [B, A].
			var main = properties.Channels.FirstOrDefault(
				g => g.GraphGroupType == GraphGroupType.NotUsed);
			if (main != null)
			{
				var used = new HashSet<string>();
				for (var i = main.SubGraphs.Count - 1; i >= 0; i--)
				{
					var sg = main.SubGraphs[i];
					if (!used.Add(sg.InputChannelId))
					{
						main.SubGraphs.RemoveAt(i);
						properties.SaveAllProperties = true;
					}
				}
			}

			// next for each list:
			foreach (var group in properties.Channels.ToList())
			{
				// Only list-bound groups are synced; the loop runs over a copy so that groups can
				// be removed.
				var listId = group.ListId;
				if (listId == null)
				{
					continue;
				}

				var list = inputData.Lists.ListFromListId(listId);

				// remove the group if the list no longer exists
				if (list == null)
				{
					properties.Channels.Remove(group);
					properties.SaveAllProperties = true;
					continue;
				}

				// first remove any sub-graphs that no longer are channels in the list
				foreach (var sg in group.SubGraphs.ToList())
				{
					// Sub-graphs whose channel has left the list are removed; SaveAllProperties is
					// set so that the change is persisted.
					if (!list.ChannelIds.Contains(sg.InputChannelId))
					{
						group.SubGraphs.Remove(sg);
						properties.SaveAllProperties = true;
					}
				}

				// then add new channels and reorder existing channels
				var order = 0;
				// GraphIndex is set to each channel's position in the list. For a list [X, Y, Z]
				// and a group holding Z and X, X gets 0, a new Y gets 1 and Z gets 2. New
				// sub-graphs are appended, and AdjustOrderOfPanesGroupsAndGraphs fixes the
				// physical order later.
				foreach (var channelId in list.ChannelIds)
				{
					var graph = group.SubGraphs.FirstOrDefault(
						s => s.InputChannelId == channelId);
					if (graph != null)
					{
						graph.GraphIndex = order;
					}
					else
					{
						// New sub-graphs are loaded from the empty property set so that they have
						// defaults, then bound to the channel and its series.
						var g = this.m_recordFactory.CreateOrThrow<TimeChartSubGraphProperties>();
						EmptyProperties.LoadRecord(
							g,
							this.m_converter,
							this.m_recordFactory);
						g.ListId = group.ListId;
						g.AnalysisChannelId = channelId;
						g.InputChannelId = channelId;
						g.GraphIndex = order;
						g.Series = inputChannels[channelId].Series;
						group.SubGraphs.Add(g);
					}

					order++;
				}

				group.ListDescription = list?.Description;
			}

			// Sorts, renumbers, adds automatic series, then renumbers again. ConfigureSubGraphs
			// uses GraphIndex as an insertion key for ungrouped series, so it needs contiguous
			// indices first; the second pass numbers what it added.
			AdjustOrderOfPanesGroupsAndGraphs(properties);

			// Regenerate channel indices
			RenumberChannels(properties);

			// Do series only auto updates now:
			ConfigureSubGraphs(properties, inputData, inputChannels);

			// Regenerate channel indices
			RenumberChannels(properties);

			// next delete any empty graph channels only if there is something to show
			foreach (var channel in properties.Channels
				.Where(x => !x.SubGraphs.Any())
				.ToArray())
			{
				// Channels.Count is read live as groups are removed. With input channels and two
				// empty groups, the first is removed (count 2) and the second is kept (count 1),
				// so one empty group survives. With no input channels, every empty group goes.
				if (inputChannels.Count == 0 || properties.Channels.Count > 1)
				{
					properties.Channels.Remove(channel);
				}
			}

			// remove range observation labels that no longer reference any graph
			var lookup = properties.Channels.SelectMany(
					g => g.SubGraphs.Select(sg => sg.AnalysisChannelId).Prepend(g.AnalysisChannelId))
				.ToLookup(id => id, id => id);
			// A range label is removed when it has no channels or none of its GraphIds match a
			// group or sub-graph analysis id still present.
			Action<IList<OrnamentProperties>> cleanupOrnaments = ornaments =>
				{
					for (var i = ornaments.Count - 1; i >= 0; i--)
					{
						if (ornaments[i] is RangeObservationLabelProperties label)
						{
							if (label.Channels.Count == 0
								|| label.Channels.All(r => !lookup.Contains(r.GraphId)))
							{
								ornaments.RemoveAt(i);
								properties.SaveAllProperties = true;
							}
						}
					}
				};

			// Runs once for the chart-level ornaments and once for each pane's ornaments.
			cleanupOrnaments(properties.OrnamentCollection.Ornaments);

			properties.Panes.Channels.ForEach(
				p => cleanupOrnaments(p.OrnamentCollection.Ornaments));

			// The horizontal axis counts as logarithmic only when the chart has no calendar axis
			// and the value scale uses a log scale. The returned list holds only graphs with a
			// non-empty data range.
			var preliminarySeriesAndErrors = ApplySeriesAndErrors(
				!this.m_analysisInformation.HasHorizontalCalendarAxis
					&& properties.HorizontalValueScale.UseLogarithmicScale,
				properties,
				inputChannels);

			// DetermineDisplayRanges reads graphs[0], so it is skipped when the list is empty. The
			// calendar comes from the first input channel that has a series.
			if (preliminarySeriesAndErrors.Count > 0)
			{
				this.DetermineDisplayRanges(
					properties,
					preliminarySeriesAndErrors,
					inputChannels.Values.Select(i => i.Series).WhereNotNull().First().Calendar);
			}

			// Runs on an empty list too, in which case it changes nothing.
			ConfigureValueLabels(preliminarySeriesAndErrors, properties.Calendar, culture, properties.FrequencyNameProperties, properties.ShowLabels, properties.DataLanguage);

			// Next load expression properties
			var attributes = await this.m_attributeCollectionSource
					.AttributeCollectionAsync.ConfigureAwait(false);

			// next apply gradings to the vertical axes of each pane
			var graphGroups = properties.Channels.Where(g => g.GraphGroupType != GraphGroupType.NotUsed).ToLookup(g => g.PaneId);
			// The chart itself is treated as the first pane. Looking up a pane with no groups
			// yields an empty sequence, so its axes still have their reversal set.
			var allPanes = properties.Panes.Channels.Prepend<IPaneProperties>(properties);
			foreach (var pane in allPanes)
			{
				var groups = graphGroups[pane.ChannelId];
				ApplyGradingsToAxis(GetVerticalSubGraphs(groups, false), pane.MainScale);
				ApplyGradingsToAxis(GetVerticalSubGraphs(groups, true), pane.AlternateScale);
				// When the grids are synced, an axis with no graphs of its own and no grading borrows
				// the other axis's gradings.
				if (pane.GraphArea.SyncScaleMode == SyncScaleMode.Grid)
				{
					// When the main axis borrows in the first call, the alternate axis already has
					// gradings, so the second call leaves it as it is.
					ApplyGradingsToPositiveZeroRelativeAxis(pane.AlternateScale, pane.MainScale, () => !GetVerticalSubGraphs(groups, false).Any());
					ApplyGradingsToPositiveZeroRelativeAxis(pane.MainScale, pane.AlternateScale, () => !GetVerticalSubGraphs(groups, true).Any());
				}
			}

			// next for the horizontal axis
			if (!this.m_analysisInformation.HasHorizontalCalendarAxis)
			{
				// With a value-based horizontal axis, its gradings come from the horizontal
				// sub-graphs of every group except NotUsed groups.
				var vertical = properties.Channels.Where(g => g.GraphGroupType != GraphGroupType.NotUsed).SelectMany(
					g => g.GroupInformation.SelectHorizontal(g.SubGraphs));
				ApplyGradingsToAxis(vertical, properties.HorizontalValueScale);
			}

			properties.HorizontalScale.DocumentFrequency =
				properties.Calendar?.Frequency ?? this.DefaultFrequency;

			// Aliases are s1, s2 and so on, in ordinal id order. For ids "b" and "A", "A" becomes
			// s1 and "b" becomes s2. idToAlias maps "A" to s1 and "B" to s2, and aliasToId maps
			// "S1" to "A". Add throws if two ids differ only by case.
			var index = 1;
			var aliasToId = new Dictionary<string, string>();
			var idToAlias = new Dictionary<string, string>();
			foreach (var data in inputChannels.OrderBy(i => i.Value.Id, StringComparer.Ordinal).Select(i => i.Value))
			{
				var alias = "s" + index;
				idToAlias.Add(data.Id.ToUpperInvariant(), alias);
				aliasToId.Add(alias.ToUpperInvariant(), data.Id);
				index++;
			}

			var frequencyLanguageProvider = properties.FrequencyNameProperties;
			// Found before the dynamic texts are processed; combined with the AutomaticTitle
			// reference it decides legend visibility below.
			var singleLegendItem = FindSingleLegendItem(properties);
			var context = new ExpressionContext(
				properties.MagnitudeNameProperties,
				frequencyLanguageProvider,
				culture,
				new ReadOnlyDictionary<string, SeriesData>(inputChannels),
				new ReadOnlyDictionary<string, string>(aliasToId),
				properties.Calendar,
				properties.ThousandSeparator,
				properties.Legend.ShowListDescriptionInLegend,
				properties.DataLanguage);
			context.SetDocumentData(WellKnownDocumentProperties.NowMetadata, this.m_clock.Now);
			context.SetDocumentData(
				WellKnownDocumentProperties.DocumentSourcesMetadata,
				result.GlobalState.DocumentSourceEntityNames);
			context.SetDocumentData(
				WellKnownDocumentProperties.DocumentSourceAbbreviationsMetadata,
				result.GlobalState.DocumentSourceEntityNames);
			context.SetDocumentData(
				WellKnownDocumentProperties.DocumentDatabasesMetadata,
				result.GlobalState.DocumentDatabaseEntityNames);
			context.SetDocumentData(WellKnownChartDocumentProperties.AutomaticTitleMetadata, null);

			// The series list document name takes precedence over the document name.
			context.SetDocumentData(
				WellKnownDocumentProperties.DocumentNameMetadata,
				result.GlobalState.SeriesListDocumentName
				?? result.GlobalState.DocumentName);

			context.SetDocumentData(
				WellKnownDocumentProperties.DocumentLastDataRevisionMetadata,
				result.GlobalState.DocumentLastDataRevision);

			var dynamicTextGroup = new TimeChartDynamicTextGroup(
				this.m_analysisInformation,
				properties,
				attributes["DisplayUnit"],
				attributes["Currency"],
				attributes["Unit"],
				this.m_analysisInformation.HasHorizontalCalendarAxis);

			// The result is keyed by input channel id, which is how ApplyToolTipDescription looks
			// up each sub-graph's attributes.
			var titleAttributeSets = await this.m_dynamicTextProcessor.Process(
					context,
					dynamicTextGroup,
					coordinator.CalculationContext,
					coordinator.CancellationToken
				).ConfigureAwait(false);

			await this.ApplyToolTipDescriptions(
				titleAttributeSets,
				properties,
				coordinator.CancellationToken).ConfigureAwait(false);

			// An enabled legend is hidden only when the chart has exactly one legend item and the
			// dynamic texts referenced AutomaticTitle.
			if (properties.Legend.ShowLegend)
			{
				properties.Legend.ActualShowLegend = singleLegendItem == null
					|| !context.ReferencedDocumentData.ContainsKey("AutomaticTitle");
			}
			else
			{
				properties.Legend.ActualShowLegend = false;
			}

			// Per-pane legends only get an actual visibility in the per-pane (FloatingPerPane) layout. In
			// other layouts the pane values are not touched.
			if (properties.Legend.Location == LegendLocation.FloatingPerPane)
			{
				foreach (var pane in properties.Panes.Channels)
				{
					if (pane.Legend.ShowLegend)
					{
						pane.Legend.ActualShowLegend = singleLegendItem == null
							|| !context.ReferencedDocumentData.ContainsKey("AutomaticTitle");
					}
					else
					{
						pane.Legend.ActualShowLegend = false;
					}
				}
			}

			// Uniform pane size overwrites the chart and every pane with a height of 1, and
			// SaveAllProperties persists the change.
			if (properties.GraphArea.UniformPaneSize)
			{
				properties.PaneHeight = 1;
				foreach (var pane in properties.Panes.Channels)
				{
					pane.PaneHeight = 1;
				}
				properties.SaveAllProperties = true;
			}

			settings.Properties = properties;
			settings.AliasToIdMap = aliasToId;
			settings.IdToAliasMap = idToAlias;
			// Set last, so that a later DoCalculate on the same settings returns early with these
			// values.
			settings.IsCalculated = true;
			return true;

			// Sets an axis's actual gradings and reversal from its sub-graphs' series. An explicit
			// Grading wins; otherwise the GradingHint values are combined through
			// AllSameOrDefault. Value-list gradings are used only for Int32 or Double attributes
			// and a grading other than "None". When none apply, ActualGradings is not assigned.
			// Reads the attributes loaded above.
			void ApplyGradingsToAxis(
				IEnumerable<TimeChartSubGraphProperties> graphs,
				ValueAxisProperties axis)
			{
				var grading = axis.Grading;
				IEnumerable<Series> serieses = graphs.Where(sg => sg.HasSeries).Select(sg => sg.Series);
				if (string.IsNullOrEmpty(grading) && axis.IsReversed2 == IsReversed.Auto)
				{
					// The series are read twice in this case, for the hint and for the reversal,
					// so they are collected once into a list.
					serieses = serieses.ToList();
				}

				if (string.IsNullOrEmpty(grading))
				{
					grading = serieses.Select(
						s => s.MetaAttributes.TryGetFirstValue("GradingHint", out string hint)
							? hint
							: null).AllSameOrDefault();
				}

				DictionaryAttributeDefinition definition = null;
				var useValueList = !string.IsNullOrEmpty(grading)
					&& grading != "None"
					&& attributes.TryGetValue(grading, out definition)
					&& definition.UsesValueList;
				if (useValueList)
				{
					var typeCode = definition.TypeCode;
					useValueList = typeCode == TypeCode.Int32 || typeCode == TypeCode.Double;
				}

				if (useValueList)
				{
					var values = definition.GetValueList();
					// Each value-list entry becomes a grading at its numeric value, and the
					// gradings are sorted in ascending order.
					axis.ActualGradings = values
						.Select(v => new Grading(
							(double)this.m_converter.ChangeType(TypeCode.Double, v.Value),
							v.Description,
							v.Comment))
						.OrderBy(g => g.Value)
						.ToArray();
					this.m_usageCounter.Increment("Framework.Analysis.Chart.Grading." + definition.Id);
				}

				// Auto reversal follows IsReverseByDefault, combined through AllSameOrDefault; a
				// null result counts as not reversed.
				if (axis.IsReversed2 == IsReversed.Auto)
				{
					var isReversed = serieses.Select(
						s => s.MetaAttributes.TryGetFirstValue("IsReverseByDefault", out bool reversed)
							? reversed
							: (bool?)null).AllSameOrDefault();
					axis.ActualIsReversed = isReversed.GetValueOrDefault();
					if (isReversed.GetValueOrDefault())
					{
						this.m_usageCounter.Increment("Framework.Analysis.Chart.IsReverseByDefault");
					}
				}
				else
				{
					axis.ActualIsReversed = axis.IsReversed2 == IsReversed.Yes;
				}
			}
		}

		protected virtual IEnumerable<ChannelCalculationResult> GetCalculationResults(
			CalculationResult inputCalculationResult)
		{
			return inputCalculationResult.TimeSeries.ChannelCalculationResults;
		}

		/// <summary>
		/// Ordinal lists are left out by default.
		/// </summary>
		protected virtual bool ListFilter(ListChannelCalculationResult list)
		{
			return !list.IsOrdinal;
		}

		/// <summary>
		/// Precondition: graphs is not empty. First sets the chart calendar to span all graph data
		/// ranges. On a calendar axis, one shared range is taken from the user's display range or
		/// from the graph ranges, then each graph is clipped to it. On a value axis, each graph is
		/// clipped to its own display range. On a start greater than end, it returns before any
		/// graph is updated.
		/// </summary>
		private void DetermineDisplayRanges(
			TimeChartProperties chart,
			List<(TimeChartGraphProperties, GraphGroupInformation, Series[])> graphs,
			SeriesCalendar calendar)
		{
			// A deferred query over every graph except the first, which is the seed; it is
			// enumerated again when the range is aggregated below.
			var seriesStartEndIndices = graphs
				.Skip(1)
				.Select(graph => (graph.Item1.DataRangeStart, graph.Item1.DataRangeEnd));
			var initialGraph = graphs[0].Item1;
			var aggregatedStartEndIndex = seriesStartEndIndices.Aggregate(
				(initialGraph.DataRangeStart, initialGraph.DataRangeEnd),
				(p, c) => (Math.Min(p.Item1, c.Item1), Math.Max(p.Item2, c.Item2)));
			// Offsets are measured from the source calendar's first and last index. For StartIndex
			// 10 and Count 20 (last index 29), a union of 12..25 passes 2 and -4.
			chart.Calendar = new SeriesCalendar(
				calendar,
				aggregatedStartEndIndex.Item1 - calendar.StartIndex,
				aggregatedStartEndIndex.Item2 - (calendar.StartIndex + calendar.Count - 1));

			if (this.m_analysisInformation.HasHorizontalCalendarAxis)
			{
				// Axes are calendar based (have the concept of a calendar date)
				// Now find max and min X range by intersecting:
				// - any range specified manually by the user
				// - the range shared by all graphs.
				var displayRangeStart = chart.HorizontalScale.DisplayRangeStart;
				var displayRangeEnd = chart.HorizontalScale.DisplayRangeEnd;

				// Safety
				calendar = new SeriesCalendar(
					calendar,
					aggregatedStartEndIndex.Item1 - calendar.StartIndex,
					aggregatedStartEndIndex.Item2 - (calendar.StartIndex + calendar.Count - 1));

				// A user bound is converted only when it is set and the calendar is not ordinal,
				// or the bound works with ordinal calendars.
				int? start = null, end = null;
				if (displayRangeStart != null && !displayRangeStart.IsEmpty)
				{
					if (calendar.Frequency != SeriesCalendarFrequency.Ordinal
						|| displayRangeStart.WorksWithOrdinal)
					{
						start = displayRangeStart.GetCalendarIndex(calendar, false);
					}
				}

				if (displayRangeEnd != null && !displayRangeEnd.IsEmpty)
				{
					if (calendar.Frequency != SeriesCalendarFrequency.Ordinal
						|| displayRangeEnd.WorksWithOrdinal)
					{
						end = displayRangeEnd.GetCalendarIndex(calendar, true);
					}
				}

				// Inverted user bounds stop the method here, so no graph gets a new actual range
				// or display calendar.
				if (start != null && end != null && start > end)
				{
					return;
				}

				(int start, int end) range;
				if (start == null || end == null)
				{
					Func<int, int, int> startOperation;
					Func<int, int, int> endOperation;
					// For graphs 0..10 and 5..20: both flags give 5..10 (the shared part);
					// StartAtShortest alone gives 5..20; EndAtShortest alone gives 0..10; neither
					// gives the union 0..20.
					if (chart.HorizontalScale.StartAtShortest && chart.HorizontalScale.EndAtShortest)
					{
						startOperation = Math.Max;
						endOperation = Math.Min;
					}
					else if (chart.HorizontalScale.StartAtShortest)
					{
						startOperation = Math.Max;
						endOperation = Math.Max;
					}
					else if (chart.HorizontalScale.EndAtShortest)
					{
						startOperation = Math.Min;
						endOperation = Math.Min;
					}
					else
					{
						startOperation = Math.Min;
						endOperation = Math.Max;
					}

					range = seriesStartEndIndices.Aggregate(
						(initialGraph.DataRangeStart, initialGraph.DataRangeEnd),
						(p, c) => (startOperation(p.Item1, c.Item1), endOperation(p.Item2, c.Item2)));
					// A single user bound replaces the matching end of the computed range.
					if (start != null)
					{
						range = (start.Value, range.end);
					}
					else if (end != null)
					{
						range = (range.start, end.Value);
					}

					// Disjoint ranges can invert the intersection; 0..3 and 5..9 give 5..3, which
					// is swapped to 3..5.
					if (range.start > range.end)
					{
						range = (range.end, range.start);
					}
				}
				else
				{
					range = (start.Value, end.Value);
				}

				// Safety, if one user enters something out of whack.
				range = EnsureSaneRange(range.start, range.end);

				// Now update all graphs.
				foreach (var g in graphs)
				{
					var p = g.Item1;
					// Each graph is kept within its own data, so a graph outside the shared range
					// ends up with start greater than end.
					p.ActualDisplayRangeStart = Math.Max(p.DataRangeStart, range.start);
					p.ActualDisplayRangeEnd = Math.Min(p.DataRangeEnd, range.end);
				}
			}
			else
			{
				// All value axes are value or logarthmic based.
				// Each ValueAxis can then be either:
				// - Automatic: The ValueAxis has no minimum/maximum range and each series is displayed based on it's own min/max
				// - Manual: The ValueAxis has a minimum/maximum range but a series can still be further clipped by specifying a data range.
				foreach (var g in graphs)
				{
					// Per-graph calendar over the graph's own data range; user bounds can only
					// narrow the range, never widen it.
					var p = g.Item1;
					var start = p.DataRangeStart;
					var end = p.DataRangeEnd;

					var srs = new SeriesCalendar(
						calendar,
						start - calendar.StartIndex,
						end - (calendar.StartIndex + calendar.Count - 1));

					var rangeStart = p.DisplayRangeStart;
					if (rangeStart != null)
					{
						if (srs.Frequency != SeriesCalendarFrequency.Ordinal
							|| rangeStart.WorksWithOrdinal)
						{
							var index = rangeStart.GetCalendarIndex(srs, false);
							if (start < index)
							{
								start = index;
							}
						}
					}

					var rangeEnd = p.DisplayRangeEnd;
					if (rangeEnd != null)
					{
						if (srs.Frequency != SeriesCalendarFrequency.Ordinal
							|| rangeEnd.WorksWithOrdinal)
						{
							var index = rangeEnd.GetCalendarIndex(srs, true);
							if (end > index)
							{
								end = index;
							}
						}
					}

					p.ActualDisplayRangeStart = start;
					p.ActualDisplayRangeEnd = end;
				}
			}

			// We need a date to display, so go get that
			if (this.m_analysisInformation.SupportsAxisValueLabels)
			{
				foreach (var g in graphs)
				{
					var p = g.Item1;
					// Empty ranges, where start is greater than end, get no display calendar.
					if (p.ActualDisplayRangeStart <= p.ActualDisplayRangeEnd)
					{
						p.DisplayRangeCalendar = new SeriesCalendar(
							calendar,
							p.ActualDisplayRangeStart - calendar.StartIndex,
							p.ActualDisplayRangeEnd - (calendar.StartIndex + calendar.Count - 1));
					}
				}
			}
		}

		/// <summary>
		/// Caps the span at one million steps; for example 0..5,000,000 becomes 0..1,000,000.
		/// </summary>
		private static (int start, int end) EnsureSaneRange(int startIndex, int endIndex)
		{
			// In case someone puts a ridiculous large number of points
			if (endIndex - startIndex > 1000000)
			{
				endIndex = startIndex + 1000000;
			}

			return (startIndex, endIndex);
		}

		private static CultureInfo GetCulture(TimeChartProperties properties)
		{
			var localeName = properties.LocaleName;
			if (string.IsNullOrEmpty(localeName))
			{
				return CultureInfo.CurrentCulture;
			}

			try
			{
				// An unknown name throws CultureNotFoundException, which is an ArgumentException
				// and is caught below.
				return CultureInfo.CreateSpecificCulture(localeName);
			}
			catch (ArgumentException)
			{
				return CultureInfo.CurrentCulture;
			}
		}

		/// <summary>
		/// Returns the only legend entry, or null when there are none or several. NotUsed groups
		/// are skipped. A group with one legend per sub-graph contributes each sub-graph not hidden
		/// from the legend; any other group contributes itself. Two visible sub-graphs in one such
		/// group already give null.
		/// </summary>
		private static TimeChartGraphProperties FindSingleLegendItem(
			TimeChartProperties properties)
		{
			TimeChartGraphProperties found = null;
			foreach (var group in properties.Channels.Where(
				group => group.GraphGroupType != GraphGroupType.NotUsed))
			{
				if (group.GroupInformation.HasOneLegendPerSubGraph)
				{
					foreach (var subGraph in group.SubGraphs.Where(
						subGraph => !subGraph.HideFromLegend))
					{
						if (found != null)
						{
							return null;
						}

						found = subGraph;
					}
				}
				else
				{
					if (found != null)
					{
						return null;
					}

					found = group;
				}
			}

			return found;
		}

		private Task ApplyToolTipDescriptions(
			IDictionary<string, List<TitleValue>> titleAttributeSets,
			TimeChartProperties properties,
			CancellationToken cancellationToken)
		{
			// One task per group runs concurrently, and each writes only to its own group and
			// sub-graphs.
			return Task.WhenAll(properties.Channels.Select(
				groupProperties => this.ApplyToolTipDescription(
					titleAttributeSets,
					groupProperties,
					cancellationToken)));
		}

		/// <summary>
		/// Fills tooltip and legend texts. With one legend per group and complete, error-free title
		/// sets, the shared attributes title the group and each sub-graph's remaining attributes
		/// title that sub-graph. Otherwise titles are built from series metadata. With one legend
		/// per sub-graph, only automatic-mode sub-graphs are titled, each on its own.
		/// </summary>
		private async Task ApplyToolTipDescription(
			IDictionary<string, List<TitleValue>> titleAttributeSets,
			TimeChartGraphGroupProperties groupProperties,
			CancellationToken cancellationToken)
		{
			if (!groupProperties.GroupInformation.HasOneLegendPerSubGraph)
			{
				if (!groupProperties.HasInputError && !groupProperties.SubGraphs.Any(
					sg => sg.HasInputError || !titleAttributeSets.ContainsKey(sg.InputChannelId)))
				{
					var attributeSets = groupProperties.SubGraphs
						.Select(g => g.InputChannelId)
						.Select(id => titleAttributeSets[id])
						.ToList();
					// Except removes the common part from each set; with a common set
					// {Country=US}, the sets {Country=US, Item=GDP} and {Country=US, Item=CPI}
					// leave {Item=GDP} and {Item=CPI}.
					var commonAttributeSet = attributeSets.IntersectManyToList();
					var uniqueTitles = attributeSets.Select(
						attr => attr.Except(commonAttributeSet).ToList()
					).ToList();

					groupProperties.ShortDescription = await this.m_titleGenerator.AssembleTitle(
						commonAttributeSet,
						null,
						CultureInfo.CurrentCulture,
						null,
						cancellationToken).ConfigureAwait(false);

					// uniqueTitles follows the order of SubGraphs, so this counter pairs each
					// sub-graph with its own set.
					var index = 0;
					foreach (var subGraph in groupProperties.SubGraphs)
					{
						// A FullDescription attribute on the series overrides the generated title.
						if (subGraph.Series.MetaAttributes.TryGetFirstValue(
							"FullDescription",
							out string fullDescription))
						{
							subGraph.Description = fullDescription;
						}
						else
						{
							subGraph.Description = await this.m_titleGenerator.AssembleTitle(
								uniqueTitles[index],
								null,
								CultureInfo.CurrentCulture,
								null,
								cancellationToken).ConfigureAwait(false);
						}

						index++;
					}
				}
				else
				{
					var attributeCollections = groupProperties.SubGraphs
						.Select(sg => sg.Series)
						.WhereNotNull()
						.Select(s => s.MetaAttributes);
					var titles = await this.m_titleGenerator.GetCommonAndUniqueTitlesForEntities(
						"TimeSeries",
						attributeCollections,
						cancellationToken: cancellationToken).ConfigureAwait(false);

					// InputError 'overrules' EmptySeries
					if (groupProperties.HasInputError)
					{
						// The group's Description holds the error text written by InitializeError.
						groupProperties.ShortDescription = groupProperties.Description;
					}
					else
					{
						groupProperties.ShortDescription = titles.CommonTitle;
					}

					var i = 0;
					// filter subgraphs for valid entries
					foreach (var subGraph in
						 from subGraph in groupProperties.SubGraphs
						 where subGraph.HasSeries
						 select subGraph)
					{
						// The counter advances only over sub-graphs with HasSeries.
						subGraph.Description = titles.UniqueTitles[i];
						i++;
					}
				}
			}
			else
			{
				foreach (var subGraph in groupProperties.SubGraphs.Where(
					sg => sg.LegendTextMode == ChartTitleMode.Automatic))
				{
					if (!subGraph.HasInputError && titleAttributeSets.TryGetValue(
						subGraph.InputChannelId,
						out var attributeSet))
					{
						if (subGraph.Series.MetaAttributes.TryGetFirstValue(
							"FullDescription",
							out string fullDescription))
						{
							subGraph.Description = fullDescription;
						}
						else
						{
							subGraph.Description = await this.m_titleGenerator.AssembleTitle(
								attributeSet,
								null,
								CultureInfo.CurrentCulture,
								null,
								cancellationToken).ConfigureAwait(false);
						}
					}
					else
					{
						// Input-error sub-graphs keep the error description written by
						// InitializeError.
						if (!subGraph.HasInputError)
						{
							subGraph.Description =
								await this.m_titleGenerator.GetTitleForEntity(
									"TimeSeries",
									subGraph.Series.MetaAttributes,
									cancellationToken: cancellationToken).ConfigureAwait(false);
						}
					}
				}
			}
		}

		private TimeChartGraphGroupProperties CreateNewGraphGroup()
		{
			return new TimeChartGraphGroupProperties(
				this.m_analysisInformation.GraphGroupType,
				this.m_analysisInformation.LineWidth,
				this.m_analysisInformation.MarkerSize);
		}

		private TimeChartSubGraphProperties CreateNewSubGraph()
		{
			return new TimeChartSubGraphProperties(
				this.m_analysisInformation.LineWidth,
				this.m_analysisInformation.MarkerSize);
		}

		/// <summary>
		/// The target shares the source's array only when it has no configured grading and no
		/// actual gradings, and the source has some. The none predicate is evaluated last, only
		/// after the other checks pass.
		/// </summary>
		internal static void ApplyGradingsToPositiveZeroRelativeAxis(
			ValueAxisProperties source,
			ValueAxisProperties target,
			Func<bool> none)
		{
			if (string.IsNullOrEmpty(target.Grading)
				&& target.ActualGradings == null
				&& source.ActualGradings != null && none())
			{
				target.ActualGradings = source.ActualGradings;
			}
		}

		/// <summary>
		/// NotUsed groups are excluded. When the scale is set per group, the group's
		/// UseAlternateScale selects all of its vertical sub-graphs; otherwise each sub-graph's own
		/// flag decides.
		/// </summary>
		internal static IEnumerable<TimeChartSubGraphProperties> GetVerticalSubGraphs(
			IEnumerable<TimeChartGraphGroupProperties> groups,
			bool isAlternateScale)
		{
			return from g in groups
				where g.GraphGroupType != GraphGroupType.NotUsed
					&& (!g.GroupInformation.AlternateScaleIsSetPerGroup
						|| g.UseAlternateScale == isAlternateScale)
				from sg in g.GroupInformation.SelectVertical(g.SubGraphs)
					.Select(sg => (g, sg))
				where g.GroupInformation.AlternateScaleIsSetPerGroup
					|| sg.sg.UseAlternateScale == isAlternateScale
				select sg.sg;
		}

		internal static void InitializeError(
			TimeChartGraphProperties graph,
			string description,
			bool isInputError = false)
		{
			// Set the error text and graph clipped error message
			graph.HasChartError = !isInputError;
			// Both kinds set HasInputError; only chart errors, such as too few or too many series,
			// also set HasChartError.
			graph.HasInputError = true;
			graph.Description = description;

			// If it's empty than remove all labels if they exists
			graph.ValueLabels.Labels.Clear();
		}

		/// <summary>
		/// Assigns series and error states to every graph and returns those with a non-empty data
		/// range, with their group information and series. NotUsed groups get series but no range,
		/// so they never appear in the result.
		/// </summary>
		private static List<(TimeChartGraphProperties, GraphGroupInformation, Series[])> ApplySeriesAndErrors(
			bool horizontalLogScale,
			TimeChartProperties properties,
			Dictionary<string, SeriesData> inputChannels)
		{
			// Create a lookup table of graph scale values to use when determining ranging.
			var setPanes = properties.Panes.Channels.Prepend<IPaneProperties>(properties).ToLookup(
				p => p.ChannelId,
				p => (p.MainScale.UseLogarithmicScale, p.AlternateScale.UseLogarithmicScale));

			// Single below expects exactly one pane for each group's PaneId.
			var seriesAndErrors = new List<(TimeChartGraphProperties, GraphGroupInformation, Series[])>();
			foreach (var graphGroup in properties.Channels)
			{
				var group = graphGroup.GroupInformation;
				if (group.GroupType == GraphGroupType.NotUsed)
				{
					// Each sub-graph is individually checked, it does not hold
					// true that either all or none should be valid
					foreach (var graph in graphGroup.SubGraphs)
					{
						var data = inputChannels[graph.InputChannelId];
						// NotUsed sub-graphs test IsError, while the other paths use TryGetSeries.
						if (data.IsError)
						{
							InitializeError(graph, data.Description, true);
							graph.Series = null;
						}
						else
						{
							graph.HasInputError = false;
							graph.Series = data.Series;
						}
					}
				}
				else
				{
					if (group.HasOneLegendPerSubGraph)
					{
						// Each sub-graph is individually checked, it does not hold
						// true that either all or none should be valid
						foreach (var graph in graphGroup.SubGraphs)
						{
							var data = inputChannels[graph.InputChannelId];
							if (!data.TryGetSeries(out var series))
							{
								InitializeError(graph, data.Description, true);
								graph.Series = null;
							}
							else
							{
								graph.HasInputError = false;
								graph.Series = series;
								graph.HasForecast = series.Observations.Any(o => o.IsForecast);

								// now do errors
								if (graphGroup.SubGraphs.Count < group.MinimumRequiredSeries)
								{
									InitializeError(graph, ErrorTexts.TooFew);
								}
								else if (graphGroup.SubGraphs.Count > group.MaximumAllowedSeries)
								{
									InitializeError(graph, ErrorTexts.TooMany);
								}
								else
								{
									var (main, alt) = setPanes[graphGroup.PaneId].Single();
									// A per-group scale setting uses the group's flag; otherwise
									// the sub-graph's own flag picks the main or alternate axis
									// log setting.
									var logarithmicScale = group
										.AlternateScaleIsSetPerGroup
										? graphGroup.UseAlternateScale
										? alt
										: main
										: graph.UseAlternateScale
										? alt
										: main;
									(graph.DataRangeStart,
										graph.DataRangeEnd) = group.DetermineDataRange(
											horizontalLogScale,
											logarithmicScale,
											graph.IncludeNegativeValues,
											new[] { graph.Series });

									if (graph.DataRangeStart <= graph.DataRangeEnd)
									{
										seriesAndErrors.Add((graph, group, new[] { graph.Series }));
									}
								}
							}
						}
					}
					else
					{
						foreach (var graph in graphGroup.SubGraphs)
						{
							var data = inputChannels[graph.InputChannelId];
							if (!data.TryGetSeries(out var series))
							{
								InitializeError(graph, data.Description, true);
								graph.Series = null;
							}
							else
							{
								graph.HasInputError = false;
								graph.Series = data.Series;
							}
						}

						// A single failing sub-graph puts the whole group into an input error,
						// using the first failing sub-graph's description.
						var errorGraph = graphGroup.SubGraphs.FirstOrDefault(
							subGraph => subGraph.HasInputError);

						// Check for errors
						if (errorGraph != null)
						{
							InitializeError(graphGroup, errorGraph.Description, true);
							graphGroup.ShortDescription = errorGraph.Description;
						}
						// Check for # of series
						else if (graphGroup.SubGraphs.Count < group.MinimumRequiredSeries)
						{
							InitializeError(graphGroup, ErrorTexts.TooFew);
							graphGroup.ShortDescription = ErrorTexts.TooFew;
						}
						else if (graphGroup.SubGraphs.Count > group.MaximumAllowedSeries)
						{
							InitializeError(graphGroup, ErrorTexts.TooMany);
							graphGroup.ShortDescription = ErrorTexts.TooMany;
						}
						else
						{
							var serieses = (from sg in graphGroup.SubGraphs select sg.Series).ToArray();
							graphGroup.HasInputError = false;
							graphGroup.HasForecast = serieses.SelectMany(s => s.Observations)
								.Any(o => o.IsForecast);

							// With no sub-graphs, the group gets no range and loses its value
							// labels.
							if (serieses.Length != 0)
							{
								var (main, alt) = setPanes[graphGroup.PaneId].Single();
								var logarithmicScale = graphGroup.UseAlternateScale
									? alt
									: main;

								// and determine range
								(graphGroup.DataRangeStart,
									graphGroup.DataRangeEnd) = group.DetermineDataRange(
										horizontalLogScale,
										logarithmicScale,
										graphGroup.IncludeNegativeValues, serieses);

								if (graphGroup.DataRangeStart <= graphGroup.DataRangeEnd)
								{
									seriesAndErrors.Add((graphGroup, group, serieses));
								}
							}
							else
							{
								graphGroup.ValueLabels.Labels.Clear();
							}
						}
					}
				}
			}

			return seriesAndErrors;
		}

		/// <summary>
		/// Only groups whose information generates value labels are handled. Labels are kept only
		/// when every series has the same labels, compared by language. Existing labels are matched
		/// by PointInTime and updated; missing ones are added; the rest are removed. For labels at
		/// 3 and 7 and a range 2..5 with names, 3 is updated, 2, 4 and 5 are added and 7 is
		/// removed.
		/// </summary>
		private static void ConfigureValueLabels(List<(TimeChartGraphProperties, GraphGroupInformation, Series[])> graphs, SeriesCalendar calendar, CultureInfo culture, IFrequencyLanguageProvider frequencyLanguageProvider, bool defaultShowValueLabels, Language language)
		{
			// Determine labels
			foreach (var (properties, _, serieses) in graphs.Where(g => g.Item2.GenerateValueLabels))
			{
				var showValueLabels = properties.ValueLabels.UseCustomShowLabels
					? properties.ValueLabels.ShowLabels
					: defaultShowValueLabels;
				if (!showValueLabels)
				{
					properties.ValueLabels.Labels.Clear();
					continue;
				}

				var valueLabel = serieses.Select(x => x.Labels).AllSameOrDefault(
					ValueLabelLanguageComprarer.Default);
				if (valueLabel == null)
				{
					properties.ValueLabels.Labels.Clear();
				}
				else
				{
					// ToDictionary throws if two labels share a PointInTime.
					var map = properties.ValueLabels.Labels.ToDictionary(x => x.PointInTime);
					for (var index = properties.ActualDisplayRangeStart;
						index <= properties.ActualDisplayRangeEnd;
						index++)
					{
						var name = valueLabel.GetFullDescription(
							index, culture, frequencyLanguageProvider, language);
						var pointInTime = new PointInTime(calendar, index);
						if (!string.IsNullOrEmpty(name))
						{
							if (map.TryGetValue(
								pointInTime,
								out var value))
							{
								value.LabelText = name;
								map.Remove(pointInTime);
							}
							else
							{
								properties.ValueLabels.Labels.Add(
									new ValueLabelProperties
									{
										PointInTime = pointInTime,
										LabelText = name
									});
							}
						}
					}

					// No longer valid
					map.Values.ForEach(x => properties.ValueLabels.Labels.Remove(x));
				}
			}
		}

		// Order the panes, then the graph groups and their sub-graphs,
		// using our standard sorting order for those levels
		private static void AdjustOrderOfPanesGroupsAndGraphs(TimeChartProperties properties)
		{
			// Moves items in place, in ascending target order, so the positions before each target
			// are already final. Panes sort by PaneIndex; groups sort with NotUsed first, then
			// GraphIndex, then AnalysisChannelId; sub-graphs sort by GraphIndex, then ordinal
			// InputChannelId.
			properties.Panes.Channels.ToList()
				.OrderBy(pane => pane.PaneIndex)
				.ForEachWithIndex(
					(pane, index) =>
					{
						var index1 = properties.Panes.Channels.IndexOf(pane);
						if (index1 != index)
						{
							properties.Panes.Channels.Move(index1, index);
						}
					});

			properties.Channels.ToList()
				.OrderBy(
					group => group.GraphGroupType == GraphGroupType.NotUsed
						? int.MinValue
						: group.GraphIndex)
				.ThenBy(group => group.AnalysisChannelId).ForEachWithIndex(
					(group, index) =>
					{
						group.SubGraphs.ToList().OrderBy(graph => graph.GraphIndex)
							.ThenBy(graph => graph.InputChannelId, StringComparer.Ordinal)
							.ForEachWithIndex((graph, graphIndex) =>
							{
								var currentIndex = group.SubGraphs.IndexOf(graph);
								if (currentIndex != graphIndex)
								{
									group.SubGraphs.Move(currentIndex, graphIndex);
								}
							});

						var index1 = properties.Channels.IndexOf(group);
						if (index1 != index)
						{
							properties.Channels.Move(index1, index);
						}
					});
		}

		// Also assume series are already cleaned up. They are indexed at the group level and
		// sub level, skipping the main group
		private static void RenumberChannels(TimeChartProperties properties)
		{
			// NotUsed groups keep their GraphIndex and their sub-graphs are not renumbered. For
			// [NotUsed, G1, G2], G1 gets 0 and G2 gets 1, and each group's sub-graphs count from
			// 0.
			var nextIndex = 0;
			foreach (var group in properties.Channels.Where(
				g => g.GraphGroupType != GraphGroupType.NotUsed))
			{
				group.GraphIndex = nextIndex;
				nextIndex++;

				var subIndex = 0;
				foreach (var graph in group.SubGraphs)
				{
					graph.GraphIndex = subIndex;
					subIndex++;
				}
			}
		}

		/// <summary>
		/// Collects input channels that no sub-graph uses and turns each into hint tuples (cluster
		/// key, group id, type, channel). Clusters are grouped by key; a cluster's type is combined
		/// through AllSameOrDefault and its group id is taken from the first tuple. Each cluster's
		/// new sub-graphs are then placed by AddAutoSubGraphs. A channel hinted to "A|B" lands in
		/// two clusters and so gets two sub-graphs.
		/// </summary>
		private void ConfigureSubGraphs(
			TimeChartProperties properties,
			CalculationResult input,
			Dictionary<string, SeriesData> channelSettings)
		{
			// so - which series are new?
			var usedIds = properties.Channels.SelectMany(c => c.SubGraphs)
				.Select(s => s.InputChannelId).ToHashSet();
			var newChannels = new List<SeriesData>();
			foreach (var channel in channelSettings.Values)
			{
				if (!usedIds.Contains(channel.Id))
				{
					newChannels.Add(channel);
				}
			}

			// then try to add them to graphHints
			if (newChannels.Count > 0)
			{
				// we have several new channels
				// so lets figure out who want to go together - we add them in clusters
				// should perhaps be done smarter if several new series are missing, but given the
				// nature of MQ this is deemed OK
				var clusters = newChannels.SelectMany(GetGraphHints)
					.GroupBy(x => x.Item1)
					.Select(x => x.AsList())
					.Select(
						x =>
						{
							var suggestedType = x
								.Select(y => y.Item3)
								.AllSameOrDefault();
							var groupId = x
								.Select(y => y.Item2)
								.First();
							var channels = x
								.Select(y => y.Item4)
								.ToList();
							return (groupId, suggestedType, channels);
						});

				// then work on each cluster
				foreach (var (groupId, suggestedType, channels) in clusters)
				{
					var subGraphs = channels.Select(
						x =>
						{
							// AutoSortOrder comes from the sort-order attribute when present, and
							// later decides the position within a hinted group.
							var subGraph = this.m_recordFactory.CreateOrThrow<TimeChartSubGraphProperties>();
							subGraph.IsAutomatic = true;
							subGraph.ListId = x.ListId;
							var series = x.Series;
							if (series != null
								&& this.m_analysisInformation.GraphHintSortOrderAttributeName != null
								&& series.MetaAttributes.TryGetFirstValue(
									this.m_analysisInformation.GraphHintSortOrderAttributeName,
									out int sortOrder))
							{
								subGraph.AutoSortOrder = sortOrder;
							}

							EmptyProperties.LoadRecord(
								subGraph,
								this.m_converter,
								this.m_recordFactory);
							subGraph.AnalysisChannelId = x.Id;
							subGraph.InputChannelId = x.Id;
							return subGraph;
						}).ToList();
					this.AddAutoSubGraphs(
						input,
						channelSettings,
						properties,
						subGraphs,
						groupId,
						suggestedType);
				}
			}

			IEnumerable<(string, string, GraphGroupType?, SeriesData)> GetGraphHints(SeriesData channel)
			{
				// With automatic inclusion off, every new channel goes to the NotUsed cluster.
				if (!properties.IncludeSeriesAutomatically)
				{
					yield return (
						null,
						null,
						(GraphGroupType?)GraphGroupType.NotUsed,
						channel);
					yield break;
				}

				if (channel.MetaAttributes == null)
				{
					// Channels without metadata, or without hints, share the null key and are
					// clustered together.
					yield return (null, null, null, channel);
					yield break;
				}

				var foundType = default(string);
				var graphGroupType = default(GraphGroupType?);
				if (this.m_analysisInformation.GraphHintTypeAttributeName != null
					&& channel.MetaAttributes.TryGetFirstValue(
						this.m_analysisInformation.GraphHintTypeAttributeName,
						out foundType))
				{
					graphGroupType = GraphGroupTypeHelper.ParseGraphGroupType(
						foundType);
				}

				if (this.m_analysisInformation.GraphHintGroupAttributeName != null
					&& channel.MetaAttributes.TryGetFirstValue(
						this.m_analysisInformation.GraphHintGroupAttributeName,
						out string foundGroups))
				{
					foreach (var group in foundGroups.Split(
						GraphHintGroupSeparator,
						StringSplitOptions.RemoveEmptyEntries))
					{
						yield return (
							group,
							group,
							graphGroupType,
							channel);
					}
				}
				else
				{
					if (graphGroupType != null)
					{
						// A channel with a type hint and no group hint is clustered by its raw
						// type string and carries no group id.
						yield return (
							foundType,
							null,
							graphGroupType,
							channel);
					}
					else
					{
						yield return (null, null, null, channel);
					}
				}
			}
		}

		/// <summary>
		/// Places one cluster of new sub-graphs. An overfull bounded hinted group is dissolved into
		/// plain series. Manual sub-graphs that share the group hint get automatic copies. A target
		/// group is then chosen from groups on no pane that still have room. Each sub-graph is
		/// inserted in sorted order, and new groups are opened as targets fill.
		/// </summary>
		private void AddAutoSubGraphs(
			CalculationResult input,
			IDictionary<string, SeriesData> channelSettings,
			TimeChartProperties properties,
			List<TimeChartSubGraphProperties> subGraphs,
			string groupId,
			GraphGroupType? suggestedType)
		{
			// next groupId
			// if we have a groupId and a suggested type - then we need to make sure that we do not create too much
			if (groupId != null && suggestedType != null)
			{
				var info = GraphGroupInformation.GroupInformationFromType(
					(GraphGroupType)suggestedType);
				if (info.MaximumAllowedSeries < int.MaxValue)
				{
					// check if there are any existing auto series of that type.
					var existing = properties.Channels.FirstOrDefault(
						c =>
							c.PaneId == null
							&& c.IsAutomatic
							&& c.AutoGroupId == groupId);

					var existingCount = existing?.SubGraphs.Count ?? 0;
					var newCount = subGraphs.Count;

					// With a maximum of 2, one existing series and two new ones, 3 exceeds 2. The
					// existing group's sub-graphs join the new ones, and all of them are placed
					// without group or type.
					if (existingCount + newCount > info.MaximumAllowedSeries)
					{
						// there is too many - so just move the subgraphs to the new list
						if (existing != null)
						{
							subGraphs.AddRange(existing.SubGraphs);
							properties.Channels.Remove(existing);
						}

						// and erase sub grouping and type
						groupId = null;
						suggestedType = null;
					}
				}
			}

			// then figure out typing
			if (groupId != null && suggestedType != GraphGroupType.NotUsed)
			{
				// are there any existing series that have the same groupId, but are not auto
				// created, and therefore might get an id transferred to them.
				foreach (var subGraph in
					from g in properties.Channels
					from sg in g.SubGraphs
					let series = channelSettings[sg.InputChannelId].Series
					where !sg.IsAutomatic && series != null
						&& series.MetaAttributes.TryGetFirstValue(
							this.m_analysisInformation.GraphHintGroupAttributeName,
							out string groupNames)
						&& groupNames.Split(
								GraphHintGroupSeparator,
								StringSplitOptions.RemoveEmptyEntries)
							.Contains(groupId)
					select sg)
				{
					// Each matching manual sub-graph gets an automatic copy that joins this
					// cluster.
					var set = this.m_recordFactory.CreateOrThrow<TimeChartSubGraphProperties>();
					set.IsAutomatic = true;
					set.ListId = subGraph.ListId;
					var series = channelSettings[subGraph.InputChannelId].Series;
					if (series != null
						&& this.m_analysisInformation.GraphHintSortOrderAttributeName != null
						&& series.MetaAttributes.TryGetFirstValue(
							this.m_analysisInformation.GraphHintSortOrderAttributeName,
							out int sortOrder))
					{
						set.AutoSortOrder = sortOrder;
					}

					EmptyProperties.LoadRecord(set, this.m_converter, this.m_recordFactory);
					set.AnalysisChannelId = subGraph.InputChannelId;
					set.InputChannelId = subGraph.InputChannelId;
					subGraphs.Add(set);
				}
			}

			// Find graph group with graphHint groupId, if not then create a new non main group
			var groups = properties.Channels.Where(c => c.PaneId == null).Where(
				g => g.SubGraphs.Count < g.GroupInformation.MaximumAllowedSeries).ToList();
			TimeChartGraphGroupProperties possibleMatch = null;
			// Ungrouped, untyped series join the last typed group without a group id; a group id
			// alone matches an automatic group with that id; a type alone matches an unbounded
			// group of that type; both together match an automatic group with that type and id.
			// NotUsed always goes to the NotUsed group.
			if (groupId == null && suggestedType == null)
			{
				possibleMatch = groups.LastOrDefault(
					g => g.GraphGroupType != GraphGroupType.NotUsed && g.AutoGroupId == null);
			}
			else if (suggestedType == null)
			{
				possibleMatch = groups.LastOrDefault(
					g => g.IsAutomatic && g.AutoGroupId == groupId);
			}
			else if (groupId == null)
			{
				if (suggestedType != GraphGroupType.NotUsed)
				{
					possibleMatch = groups.LastOrDefault(
						g => g.GroupInformation.MaximumAllowedSeries == int.MaxValue
							&& g.GraphGroupType == suggestedType);
				}
				else
				{
					possibleMatch = FindOrCreateNotUsedGroup(properties);
				}
			}
			else
			{
				if (suggestedType != GraphGroupType.NotUsed)
				{
					possibleMatch = groups.LastOrDefault(
						g => g.GraphGroupType == suggestedType
							&& g.IsAutomatic
							&& g.AutoGroupId == groupId);
				}
				else
				{
					possibleMatch = FindOrCreateNotUsedGroup(properties);
				}
			}

			var createdNew = false;
			// input.Sort orders by channel id and list id, which fixes the order in which the
			// target groups fill.
			foreach (var sg in input.Sort(subGraphs, sg => sg.InputChannelId, sg => sg.ListId))
			{
				// Check to see if the group is not null and there is room before we add it
				if (possibleMatch == null || possibleMatch.SubGraphs.Count
					>= possibleMatch.GroupInformation.MaximumAllowedSeries)
				{
					// createdNew marks a group not yet in Channels. A full one is inserted here
					// before the next one is created.
					if (createdNew)
					{
						InsertAutoGroup(properties, possibleMatch, groupId);
					}

					possibleMatch = null;
					if (groupId == null && suggestedType == null)
					{
						// A group found here is already in Channels, so it must not be inserted
						// again.
						createdNew = false;
						possibleMatch = groups.Where(g => g.SubGraphs.Count < g.GroupInformation.MaximumAllowedSeries)
							.LastOrDefault(
								g => g.AutoGroupId == null && g.GraphGroupType != GraphGroupType.NotUsed);
					}

					if (possibleMatch == null)
					{
						createdNew = true;
						possibleMatch = this.CreateNewGraphGroup();
						EmptyProperties.LoadRecord(
							possibleMatch,
							this.m_converter,
							this.m_recordFactory);

						// generate a unique name (read: hope that no one is using this pattern in their channel ids)
						var order = 0;
						var graphName = new[] { sg.AnalysisChannelId };
						// The channel id is tried first, then the id with 0, 1 and so on appended:
						// with "X" and "X0" taken, the group is named "X1".
						while (
							properties.Channels.IndexOf(
								g => string.Equals(g.AnalysisChannelId, graphName[0], StringComparison.Ordinal))
							>= 0)
						{
							graphName[0] = sg.AnalysisChannelId + order++;
						}

						possibleMatch.AnalysisChannelId = graphName[0];
						possibleMatch.IsAutomatic = true;
						possibleMatch.AutoGroupId = groupId;
						if (suggestedType != null)
						{
							possibleMatch.GraphGroupType = (GraphGroupType)suggestedType;
						}
					}
				}

				// insert sorted
				var usedGraphHint = false;
				for (var i = 0; i < possibleMatch.SubGraphs.Count; i++)
				{
					var current = possibleMatch.SubGraphs[i];
					// Hinted groups sort by AutoSortOrder, others by GraphIndex; the new sub-graph
					// goes before the first sub-graph that sorts after it.
					var sortKey = groupId != null
						? new Func<TimeChartSubGraphProperties, int>(
							g => g.AutoSortOrder)
						: new Func<TimeChartSubGraphProperties, int>(
							g => g.GraphIndex);

					var isLast = sortKey(current).CompareTo(sortKey(sg));
					if (isLast > 0)
					{
						// index is now sorted position
						possibleMatch.SubGraphs.Insert(i, sg);
						usedGraphHint = true;
						break;
					}

					if (isLast != 0)
					{
						continue;
					}

					// ok, we have a tie!
					if (current.ListId != null && sg.ListId == current.ListId)
					{
						// A tie within the same list keeps the list order; any other tie compares
						// the list id, or the channel id when there is none, ordinally.
						var list = input.Lists.ListFromListId(current.ListId);
						var currentIndex = list.IndexOfChannel(current.InputChannelId);
						var sgIndex = list.IndexOfChannel(sg.InputChannelId);
						usedGraphHint = currentIndex > sgIndex;
					}
					else
					{
						usedGraphHint = string.CompareOrdinal(
							current.ListId ?? current.InputChannelId,
							sg.ListId ?? sg.InputChannelId) > 0;
					}

					if (usedGraphHint)
					{
						possibleMatch.SubGraphs.Insert(i, sg);
						break;
					}
				}

				// Nothing sorts after it, so it goes last.
				if (!usedGraphHint)
				{
					possibleMatch.SubGraphs.Add(sg);
				}
			}

			// Lastly handle inserting in the group if it's new and we haven't done it yet
			if (createdNew)
			{
				InsertAutoGroup(properties, possibleMatch, groupId);
			}
		}

		private static void InsertAutoGroup(TimeChartProperties properties, TimeChartGraphGroupProperties group, string groupId)
		{
			// Automatic groups without a group id simply go last.
			if (groupId == null)
			{
				properties.Channels.Add(group);
				return;
			}

			// An automatic group goes after the last group that is manual, has manual sub-graphs,
			// or has a group id ordinally not after this one. If there is none it goes at the
			// front.
			var index = properties.Channels.LastIndexOf(
				x =>
				{
					// With [Manual, auto "a", auto "c"] and groupId "b", the last match is "a" at
					// 1, so the group goes in at 2 and gives [Manual, a, b, c].
					if (!x.IsAutomatic || !x.SubGraphs.All(sg => sg.IsAutomatic))
					{
						return true;
					}

					var id = x.AutoGroupId;
					if (id == null)
					{
						return false;
					}

					return string.CompareOrdinal(id, groupId) <= 0;
				}) + 1;
			if (index < 0)
			{
				index = 0;
			}

			properties.Channels.Insert(index, group);
		}

		/// <summary>
		/// Returns the first NotUsed group, or creates one at the front, where the sorting places
		/// NotUsed groups. Its id comes from a newly created channel property set.
		/// </summary>
		private TimeChartGraphGroupProperties FindOrCreateNotUsedGroup(
			TimeChartProperties properties)
		{
			var found = properties.Channels.FirstOrDefault(
				x => x.GraphGroupType == GraphGroupType.NotUsed);
			if (found == null)
			{
				found = this.CreateNewGraphGroup();
				EmptyProperties.LoadRecord(found, this.m_converter, this.m_recordFactory);
				found.GraphGroupType = GraphGroupType.NotUsed;
				found.AnalysisChannelId = ManuscriptPropertiesBase.CreateChannelProperties()
					.Id;
				properties.Channels.Insert(0, found);
			}

			return found;
		}

		/// <summary>
		/// Error texts stored as the Description, and for whole groups also the ShortDescription,
		/// of graphs with too few or too many series.
		/// </summary>
		private static class ErrorTexts
		{
			public const string TooFew = "Too few time series in graph. ";

			public const string TooMany = "Too many time series in graph. ";
		}
	}
}
