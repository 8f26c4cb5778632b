/*
 * Converts a time-series data store definition into a document data store whose calculations live
 * in a serialized analysis model. Convert copies output, date and positioning settings and meta
 * inclusions onto a new DocumentDataStore. PortChannelCalculations then turns each series entity
 * into a channel of a SeriesList analysis. Rate-of-change and scaling settings become optional
 * follow-on analyses chained after the series list, and the last analysis in the chain becomes the
 * primary analysis. The model comes from the resolver and is saved as XML into the target.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Belnetor.Excel.Core.EmbeddedDataStore;
using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;
using Belnetor.Excel.EmbeddedDataStore.Document;
using ZallaRen;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Arithmetic;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Collections;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;

namespace Belnetor.Excel.EmbeddedDataStore {
	/// <summary>
	/// Contains logic to transform a <see cref="DataStoreDefinition"/> to a <see cref="DocumentDataStore"/>
	/// </summary>
	public sealed class SeriesDataToDocumentDataStoreTransformer {

		/// <summary>
		/// Initializes a new instance of <see cref="SeriesDataToDocumentDataStoreTransformer"/>.
		/// </summary>
		public SeriesDataToDocumentDataStoreTransformer([NotNull]ILogger logger, [NotNull]IResolver resolver, [NotNull] IConverter converter) {
			m_converter = converter;
			m_logger = logger;
			m_resolver = resolver;
		}

		private readonly IResolver m_resolver;
		private readonly ILogger m_logger;
		private readonly IConverter m_converter;

		/// <summary>
		/// Converts the specified <see cref="DataStoreDefinition"/> to a <see cref="DocumentDataStore"/>
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="dataStore"/> is <c>null</c>.</exception>
		public IDocumentDataStoreDefinition Convert([NotNull]IDataStoreDefinition dataStore) {
			ArgumentNullExceptionEx.ThrowIfNull(dataStore, "dataStore");

			if (m_logger.IsDebugEnabled) {
				m_logger.LogDebug("Converting data store to document data store.");
			}

			// The output series type and document name are fixed values; every other setting here
			// comes from the source unchanged.
			var target = new DocumentDataStore {
				ExcelMissingValueOutput = dataStore.ExcelMissingValueOutput,
				EndDate = dataStore.EndDate,
				StartDate = dataStore.StartDate,
				FixedColumnIndex = dataStore.FixedColumnIndex,
				FixedRowIndex = dataStore.FixedRowIndex,
				UseAutomaticPositioning = dataStore.UseAutomaticPositioning,
				IsCreate = dataStore.IsCreate,
				NewTarget = dataStore.NewTarget,
				OutputOrientation = dataStore.OutputOrientation,
				OutputOrder = dataStore.OutputOrder,
				OutputSeriesType = AnalysisDataCapabilities.Series,
				PeriodDateType = dataStore.PeriodDateType,
				TitleMode = dataStore.TitleMode,
				CanSelectTarget = dataStore.CanSelectTarget,
				DocumentName = "Converted document",
				DataStoreSheetName = dataStore.DataStoreSheetName,
				DataStoreName = dataStore.DataStoreName
			};

			// Meta inclusions are added one by one to the target's collection, keeping source
			// order.
			foreach (var meta in dataStore.MetaInclusions) {
				target.MetaInclusions.Add(meta);
			}

			PortChannelCalculations(dataStore, target);
			return target;
		}

		/// <summary>
		/// Builds up to three analyses: SeriesList always, and RateOfChange and Arithmetic only
		/// when the source has such settings. Each source entity yields one ChannelSetting on the
		/// target in source order, so channel positions line up with the original entities.
		/// </summary>
		private void PortChannelCalculations(
			[NotNull]IDataStoreDefinition source,
			[NotNull]DocumentDataStoreDefinition target) {
			var model = m_resolver.Resolve<ManuscriptDataModel>();
			var seriesListAnalysis = DataModel.CreateNewAnalysis("SeriesList");
			var analysisProperties = CreateSeriesListProperties(source);
			var inputProperties = analysisProperties.InputProperties;

			AnalysisProperties rateOfChange = null;
			if (CalculationManager.HasRateOfChangeAnalysis(source)) {
				rateOfChange = DataModel.CreateNewAnalysis("RateOfChange");
			}

			AnalysisProperties arithmetic = null;
			if (CalculationManager.HasScalingApplied(source)) {
				arithmetic = DataModel.CreateNewAnalysis("Arithmetic");
			}

			// The foreach casts each entity to SeriesCalculationSetting, so any other entity type
			// throws InvalidCastException.
			foreach (SeriesCalculationSetting calculationSetting in source.Entities) {
				// A blank entity keeps its slot as a blank, included channel setting but adds no
				// channel to any analysis.
				if (calculationSetting.IsBlank) {
					target.ChannelSettings.Add(new ChannelSetting {
						IsBlank = true,
						IsIncluded = true
					});
					continue;
				}

				var properties = new SeriesListChannelProperties {
					SeriesExpression = calculationSetting.ToSeriesExpressionWithRevision()
				};

				// The same channel id ties the target's ChannelSetting to the SeriesList channel.
				// It is also the parent id for this entity's rate-of-change and arithmetic
				// channels.
				var channelId = Manuscript.CreateChannelId();
				var analysisChannelProperties = ManuscriptPropertiesBase.CreateChannelProperties(channelId);
				analysisChannelProperties.StoreRecord(properties, m_converter, null);
				seriesListAnalysis.StoreChannelProperties(analysisChannelProperties);

				var channelToAdd = new ChannelSetting(channelId, true, 0, false);
				target.ChannelSettings.Add(channelToAdd);
				// The input channel gets its own fresh GUID, unrelated to channelId; only the
				// primary name carries over.
				inputProperties.Channels.Add(new SeriesListInputChannelProperties {
					ChannelId = Guid.NewGuid().ToString(),
					PrimaryName = calculationSetting.PrimaryName
				});

				// Even when the analysis exists, only entities with rate-of-change channel
				// properties get a channel in it.
				if (rateOfChange != null) {
					var rateOfChangeProperties = calculationSetting.RateOfChangeAnalysis.ChannelProperties;
					if (rateOfChangeProperties != null) {
						StoreChannelSettings(rateOfChangeProperties, analysisChannelProperties, rateOfChange);
					}
				}

				// Once any entity is scaled, every non-blank entity gets an arithmetic channel;
				// unscaled ones carry operand 0 with operation None.
				if (arithmetic != null) {
					var operationOperands = GetArithmeticSettings(calculationSetting);
					var arithmeticProperties = new ArithmeticChannelProperties {
						ValueOperand = operationOperands.First,
						ValueOperation = operationOperands.Second
					};

					StoreChannelSettings(arithmeticProperties, analysisChannelProperties, arithmetic);
				}
			}

			// The properties are stored only after the loop, because the input channel list is
			// filled during it.
			seriesListAnalysis.StoreNestedRecord(analysisProperties, m_converter, null);
			model.AddRootAnalysis(seriesListAnalysis);

			// lastId follows the tail of the chain: RateOfChange is added after SeriesList, and
			// Arithmetic after whichever came last. With both present, the order is SeriesList,
			// RateOfChange, Arithmetic, and the Arithmetic id is the one kept.
			var lastId = seriesListAnalysis.Id;
			if (rateOfChange != null) {
				model.AddAnalysisAfter(lastId, new[] { rateOfChange });
				model.UpdateManuscriptProperties(rateOfChange);
				lastId = rateOfChange.Id;
			}

			if (arithmetic != null) {
				model.AddAnalysisAfter(lastId, new[] { arithmetic });
				model.UpdateManuscriptProperties(arithmetic);
				lastId = arithmetic.Id;
			}

			// The target and the model both point at the chain's last analysis, so both refer to
			// the final step.
			target.AnalysisId = lastId.ToString();
			model.PrimaryAnalysisId = lastId;
			target.DocumentXml = model.SaveToXmlDocument(false);
		}

		/// <summary>
		/// A null parent yields a channel without a parent id; otherwise the new channel is created
		/// under the parent's id.
		/// </summary>
		private void StoreChannelSettings(object channelProperties, AnalysisChannelProperties parentChannel, AnalysisProperties propertyStore) {
			AnalysisChannelProperties analysisChannelProperties;
			if (parentChannel == null)
				analysisChannelProperties = ManuscriptPropertiesBase.CreateChannelProperties();
			else
				analysisChannelProperties = ManuscriptPropertiesBase.CreateChannelProperties(parentChannel.Id);

			analysisChannelProperties.StoreRecord(channelProperties, m_converter, null);
			propertyStore.StoreChannelProperties(analysisChannelProperties);
		}

		/// <summary>
		/// The scale factor is a power of ten. A factor of 3 gives (1000, Multiplication), -2 gives
		/// (100, Division), and 0 or no scale setting gives (0, None).
		/// </summary>
		private static Pair<double, ArithmeticOperation> GetArithmeticSettings(SeriesCalculationSetting series) {
			var settings = series.ScaleSetting;
			if (settings != null && settings.ScaleFactor != 0) {
				var pow = Math.Pow(10, Math.Abs(settings.ScaleFactor));
				if (settings.ScaleFactor > 0)
					return Pair.Create(pow, ArithmeticOperation.Multiplication);

				return Pair.Create(pow, ArithmeticOperation.Division);
			}
			return Pair.Create(0d, ArithmeticOperation.None);
		}

		/// <summary>
		/// Currency is left unset when the source currency is None in any casing; otherwise it is
		/// copied.
		/// </summary>
		private static SeriesListProperties CreateSeriesListProperties(IDataStoreDefinition dataStore) {
			var properties = new SeriesListProperties();
			var seriesListInputProperties = new SeriesListInputProperties {
				ToLowerFrequencyConversionMethod = dataStore.ToLowerFrequencyConversionMethod,
				ToHigherFrequencyConversionMethod = dataStore.ToHigherFrequencyConversionMethod,
				CurrencyConversionMethod = dataStore.CurrencyConversionMethod,
				MissingValueMethod = dataStore.MissingValueMethod,
				PartialPeriodsMethod = dataStore.PartialPeriodsToLowerConversionMethod
			};

			properties.InputProperties = seriesListInputProperties;
			properties.Frequency = dataStore.Frequency;
			properties.FrequencyMode = dataStore.FrequencyMode;

			if (!string.Equals(dataStore.Currency, "None", StringComparison.OrdinalIgnoreCase)) {
				properties.Currency = dataStore.Currency;
			}

			return properties;
		}
	}
}
