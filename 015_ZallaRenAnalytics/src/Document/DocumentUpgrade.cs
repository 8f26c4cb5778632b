/*
 * Migrates stored analysis property sets from older document formats to the current layout, and
 * prepares current ones for saving in a form that older readers accept. Upgrade reads the
 * "Analysis" name and routes to one migrator per analysis. Each migrator reads nested property
 * trees, edits them through AnalysisProperties and AnalysisChannelProperties wrappers, and writes
 * every level back to its parent. AdjustForLegacy handles Regression and Statistics2: it sets the
 * "_IsNewFormat" flag, which makes later Upgrade calls skip their restructuring, and it can raise
 * the version that the saved document requires. ReadProperties and WriteProperties map report
 * cells to and from flat "C row column " keys, and the report generator migration uses
 * ReadProperties to fill its grids.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Regression;
using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.AnalyticsProperties.Analyses.RollingRegression;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties.Analyses.SeriesReportGenerator;
using ZallaRen.AnalyticsProperties.Analyses.Smoothing;
using ZallaRen.AnalyticsProperties.Analyses.Statistics2;
using ZallaRen.AnalyticsProperties.Analyses.Slice;
using ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;

using Antlr4.Runtime.Misc;
using ZallaRen.Common.Extensions;

using ZallaRen.AnalyticsProperties.Analyses.Aggregate;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Analysis names not handled here reach the two protected virtual overloads, so a subclass can
    /// add migrations and legacy adjustments for other analyses.
    /// </summary>
    public class DocumentUpgrade : IDocumentUpgrade
    {
        /// <summary>
        /// Shared by the four 1.34.0 thresholds declared below.
        /// </summary>
        static readonly Version Initial_1_34 = new Version(1, 34, 0);

        /// <summary>
        /// Written by AdjustStatistics2Legacy and read by UpgradeStatistics2, which skips its
        /// migration when the flag is true.
        /// </summary>
        const string Statistics2IsNewFormat = "_IsNewFormat";

        /// <summary>
        /// Holds the same key string as Statistics2IsNewFormat. AdjustRegressionLegacy writes it,
        /// and UpgradeRegression reads it to choose between a full restructure and the diff-method
        /// step alone.
        /// </summary>
        const string RegressionIsNewFormat = "_IsNewFormat";

        /// <summary>
        /// Public version thresholds. Within this class, AdjustForLegacy compares requiredVersion
        /// only against RegressionNewDiffMethodAggregate and Statistics2InsertVersion.
        /// </summary>
        public static readonly Version AutoX13AdjustmentVersion = new Version(1, 27, 0); // analysis "SeriesList"
        public static readonly Version SliceSkipMissingObservationsVersion = new Version(1, 27, 0); // analysis "Slice"
        public static readonly Version RegressionNewDiffMethodAggregate = new Version(1, 27, 0); // analysis "Regression"
        public static readonly Version Statistics2InsertVersion = new Version(1, 27, 0); // analysis "Statistics2"
        public static readonly Version SeasonalAndIrregularAdjustmentVersion = new Version(1, 28, 0); // analysis "SeriesList"
        public static readonly Version HistogramOutputListsVersion = new Version(1, 28, 0); // analysis "Histogram"
        public static readonly Version VariableVersion = new Version(1, 28, 0); // object "Variable"
        public static readonly Version ReportGeneratorNewFormatVersion = new Version(1, 28, 0); // analysis "SeriesReportGenerator"
        public static readonly Version RelativeVintageVersion = new Version(1, 29, 0);
        public static readonly Version X13AdditionalOutputVersion = new Version(1, 29, 112);
        public static readonly Version ChartLegendFloatingPerPaneAndDefaultShowLabelsVersion = new Version(1, 30, 0);
        public static readonly Version AdditiveRebaseSliceVersion = new Version(1, 30, 0);
        public static readonly Version AnalyticsVariablesVersion = new Version(1, 32, 36);
        public static readonly Version AnalyticsListVariablesVersion = new Version(1, 33, 2);
        public static readonly Version BackgroundOrnamentsVersion = Initial_1_34;
        public static readonly Version StandardizeAtVersion = Initial_1_34;
        public static readonly Version SlicePeriodFromSeriesVersion = Initial_1_34;
        public static readonly Version Statistics2StandardizeAndPercentRankVersion = Initial_1_34;

        /// <summary>
        /// Converter is passed to almost every typed property read below. The few reads that pass
        /// null as the converter are left that way on purpose.
        /// </summary>
        public DocumentUpgrade(IResolver resolver, IConverter converter)
        {
            Resolver = resolver;
            Converter = converter;
        }

        #region Upgrade
        /// <summary>
        /// fromVersion is an integer format number. Each migrator compares it with its own cutoff,
        /// for example below 7 for Slice or 13 or lower for the Regression diff method. The
        /// RollingRegression and Statistics2 migrators ignore it.
        /// </summary>
        public void Upgrade(int fromVersion, ManuscriptPropertiesBase properties)
        {
            // When "Analysis" is not stored, name is null and the null case below leaves the
            // properties untouched.
            string name = properties.GetProperty<string>("Analysis", Converter);

            switch (name)
            {
                case "SeriesList":
                    UpgradeCurrencyConversionMethod(fromVersion, properties);
                    break;
                case "Smoothing":
                    UpgradeSmoothing(fromVersion, properties);
                    break;
                case "Regression":
                    UpgradeRegression(fromVersion, properties);
                    break;
                case "RollingRegression":
                    UpgradeRollingRegression(properties);
                    break;
                case "Statistics2":
                    UpgradeStatistics2(properties);
                    break;
                case "Slice":
                    UpgradeSlice(fromVersion, properties);
                    break;
                case "PrincipalComponent":
                    UpgradePrincipalComponent(fromVersion, properties);
                    break;
                case "SeriesReportGenerator":
                    UpgradeSeriesReportGenerator(fromVersion, properties);
                    break;
                case "Aggregate":
                    UpgradeAggregate(fromVersion, properties);
                    break;
                case null:
                    // manuscript not setup yet
                    break;
                default:
                    // Any name not matched above goes to the virtual overload, which does nothing
                    // in this class.
                    Upgrade(name, fromVersion, properties);
                    break;
            }
        }

        /// <summary>
        /// Extension point for subclasses. It is a no-op by default, so names that are not handled
        /// pass through unchanged.
        /// </summary>
        protected virtual void Upgrade(string analysisName, int fromVersion, ManuscriptPropertiesBase properties)
        {
        }

        /// <summary>
        /// The two checks do not depend on each other. For example, fromVersion 9 with SlicePeriod
        /// Quarter stores only ShowLegacyQuarter, while fromVersion 5 with Month stores only
        /// IsLegacy.
        /// </summary>
        void UpgradeSlice(int fromVersion, ManuscriptPropertiesBase properties)
        {
            if (fromVersion < 7)
            {
                properties.StoreProperty("IsLegacy", true);
            }

            // When SlicePeriod is not found, the try fails and no flag is stored.
            if (properties.TryGetProperty("SlicePeriod", Converter, out SlicePeriod sliceMethod) && sliceMethod == SlicePeriod.Quarter)
            {
                properties.StoreProperty("ShowLegacyQuarter", true);
            }
        }

        /// <summary>
        /// Uses the same below-7 IsLegacy rule as UpgradeSlice, without the quarter check.
        /// </summary>
        static void UpgradePrincipalComponent(int fromVersion, ManuscriptPropertiesBase properties)
        {
            if (fromVersion < 7)
            {
                properties.StoreProperty("IsLegacy", true);
            }
        }
        #endregion

        #region AdjustLegacy
        /// <summary>
        /// Returns true when the analysis is handled here. requiredVersion can only go up:
        /// Regression raises it to 1.27.0 only when it is lower, and Statistics2 raises it only
        /// when it is lower.
        /// </summary>
        public bool AdjustForLegacy(ManuscriptPropertiesBase properties, ref Version requiredVersion)
        {
            string name = properties.GetProperty<string>("Analysis", Converter);

            // must fit the cases handled by Upgrade
            switch (name)
            {
                case "Regression":
                    AdjustRegressionLegacy(properties, ref requiredVersion);
                    return true;
                case "Statistics2":
                    AdjustStatistics2Legacy(properties, ref requiredVersion);
                    return true;
                case null:
                    // manuscript not setup yet
                    return false;
                default:
                    // Other names are decided by the virtual overload, which returns false unless
                    // a subclass overrides it.
                    return AdjustForLegacy(name, properties, ref requiredVersion);
            }
        }

        protected virtual bool AdjustForLegacy(string analysisName, ManuscriptPropertiesBase properties, ref Version requiredVersion)
        {
            return false;
        }

        /// <summary>
        /// Converts each series DiffMethod back to the legacy CalculateDiff flag when the target
        /// version predates DiffMethod support. It walks Models, then each model's
        /// SeriesDefinitions, then each series. For example, with requiredVersion 1.26, a Legacy
        /// series gets CalculateDiff true and a Differences series gets false. An Aggregated series
        /// instead raises requiredVersion to 1.27.0 and stops the walk.
        /// </summary>
        void AdjustRegressionLegacyTransferLegacyDiffMethod(ManuscriptPropertiesBase properties, ref Version requiredVersion)
        {
            // At 1.27.0 or above, the DiffMethod values can be read by the target, so nothing is
            // converted.
            if (requiredVersion >= RegressionNewDiffMethodAggregate)
            {
                return;
            }
            // A document without Models has no series to convert.
            ImmutableSearchTree<string, object>? models = properties.GetProperty<ImmutableSearchTree<string, object>>("Models", Converter);
            if (models == null)
            {
                return;
            }

            // Guid.Empty only gives the wrapper an id. The wrapper is used as a container over the
            // stored Models tree.
            var modelGroup = new AnalysisProperties(Guid.Empty, models);
            foreach (AnalysisChannelProperties modelChannel in modelGroup.Channels)
            {
                ImmutableSearchTree<string, object>? modelSeries = modelChannel.GetProperty<ImmutableSearchTree<string, object>>("SeriesDefinitions", Converter);
                if (modelSeries != null)
                {
                    var group = modelSeries.AsAnalysisProperties();
                    foreach (AnalysisChannelProperties item in group.Channels)
                    {
                        var diffMethod = item.GetProperty<RegressionDiffCalculationMethod>("DiffMethod", Converter);
                        // Aggregated cannot be stated with the legacy CalculateDiff flag.
                        // The method returns before anything is written back, so "Models" stays as
                        // loaded and only the raised required version remains.
                        if (diffMethod == RegressionDiffCalculationMethod.Aggregated)
                        {
                            requiredVersion = RegressionNewDiffMethodAggregate;
                            return;
                        }
                        // The legacy flag is true only for Legacy, which undoes
                        // UpgradeRegressionDiffCalculationMethod. Every other method maps to
                        // false.
                        item.StoreProperty("CalculateDiff", diffMethod == RegressionDiffCalculationMethod.Legacy);
                        // Each edit must be stored back one level at a time: series into group,
                        // group store into the model's SeriesDefinitions, model into modelGroup,
                        // and modelGroup into Models. If any step is skipped, the edits at that
                        // level are lost.
                        group.StoreChannelProperties(item);
                    }
                    modelChannel.StoreProperty("SeriesDefinitions", group.ManuscriptPropertyStore);
                    modelGroup.StoreChannelProperties(modelChannel);
                }
            }
            properties.StoreProperty("Models", modelGroup.ManuscriptPropertyStore);
        }

        /// <summary>
        /// The diff-method transfer runs first. The new-format flag is then stored regardless of
        /// its outcome, so the next Upgrade of this store skips the legacy restructure.
        /// </summary>
        void AdjustRegressionLegacy(ManuscriptPropertiesBase properties, ref Version requiredVersion)
        {
            AdjustRegressionLegacyTransferLegacyDiffMethod(properties, ref requiredVersion);

            properties.StoreProperty(RegressionIsNewFormat, true);
        }

        void AdjustStatistics2Legacy(ManuscriptPropertiesBase properties, ref Version requiredVersion)
        {
            // Tests only whether UseDefaultChannelIdForAutoMethod is present. Its value is
            // discarded, so both true and false count.
            bool UsesNewInsertVersion()
            {
                return properties.TryGetProperty("UseDefaultChannelIdForAutoMethod", Converter, out bool _);
            }

            // Stored unconditionally, which makes UpgradeStatistics2 return early on the next
            // load.
            properties.StoreProperty(Statistics2IsNewFormat, true);

            // For example, a store holding the property with requiredVersion 1.20 is raised to
            // 1.27.0. With 1.30 it stays at 1.30.
            if (UsesNewInsertVersion() && requiredVersion < Statistics2InsertVersion)
            {
                requiredVersion = Statistics2InsertVersion;
            }
        }
        #endregion

        #region Upgrade Regression
        /// <summary>
        /// Maps the legacy CalculateDiff flag onto DiffMethod, the reverse of
        /// AdjustRegressionLegacyTransferLegacyDiffMethod, for format 13 or lower. It uses the same
        /// nested walk and the same store-back order. For example, fromVersion 13 with
        /// CalculateDiff true gives DiffMethod Legacy, while fromVersion 14 changes nothing.
        /// </summary>
        void UpgradeRegressionDiffCalculationMethod(int fromVersion, ManuscriptPropertiesBase properties)
        {
            if (fromVersion > 13)
            {
                // was added in version 14
                return;
            }

            // Without Models there are no series definitions to map.
            ImmutableSearchTree<string, object>? models = properties.GetProperty<ImmutableSearchTree<string, object>>("Models", Converter);
            if (models == null)
            {
                return;
            }

            var modelGroup = new AnalysisProperties(Guid.Empty, models);
            foreach (AnalysisChannelProperties modelChannel in modelGroup.Channels)
            {
                ImmutableSearchTree<string, object>? modelSeries = modelChannel.GetProperty<ImmutableSearchTree<string, object>>("SeriesDefinitions", Converter);
                if (modelSeries != null)
                {
                    var group = modelSeries.AsAnalysisProperties();
                    foreach (AnalysisChannelProperties item in group.Channels)
                    {
                        // Only channels whose CalculateDiff is true get Legacy. Other
                        // channels keep whatever "DiffMethod" they have, or none.
                        if (item.GetProperty<bool>("CalculateDiff", Converter))
                        {
                            item.StoreProperty("DiffMethod", RegressionDiffCalculationMethod.Legacy);
                        }
                        // Every series is stored back, including those left unchanged, before the
                        // group replaces the model's SeriesDefinitions.
                        group.StoreChannelProperties(item);
                    }
                    modelChannel.StoreProperty("SeriesDefinitions", group.ManuscriptPropertyStore);
                    modelGroup.StoreChannelProperties(modelChannel);
                }
            }
            properties.StoreProperty("Models", modelGroup.ManuscriptPropertyStore);
        }
        /// <summary>
        /// Turns a legacy single-model regression into a Models container that holds one model
        /// under channel id "0000". The former top-level settings become the model's properties,
        /// and the former top-level channels become its series definitions. Stores already flagged
        /// as new format skip the restructure and get only the diff-method mapping.
        /// </summary>
        void UpgradeRegression(int fromVersion, ManuscriptPropertiesBase properties)
        {
            // The non-short-circuit & still needs both parts: the flag counts only when it is
            // found and its value is true.
            if (properties.TryGetProperty(RegressionIsNewFormat, null, out bool isNewFormat) & isNewFormat)
            {
                UpgradeRegressionDiffCalculationMethod(fromVersion, properties);
                return;
            }

            // Any existing Models tree is kept as the base of the new container, so the legacy
            // model is added next to whatever it already holds.
            ImmutableSearchTree<string, object> originalStore = properties.GetProperty<ImmutableSearchTree<string, object>>("Models", Converter) ?? ImmutableSearchTree<string, object>.Empty;

            // Remove is safe for "Analysis" because Upgrade reached this method by reading that
            // key. The other three keys are optional, so they use RemoveIfExists.
            var store = properties.ManuscriptPropertyStore
                .Remove("Analysis")
                .RemoveIfExists("Models")
                .RemoveIfExists("OutputDependentSeries")
                .RemoveIfExists("OutputIndependentSeries");

            // add model name property to existing model if missing
            if (!store.ContainsKey("ModelName"))
            {
                // A legacy regression has no model name, so the first model gets the default
                // "Model 1".
                store = store.Add("ModelName", "Model 1");
            }

            // store as new model
            var model = new AnalysisProperties(Guid.Empty, store);

            // store estimation series as model series
            var group = new AnalysisChannelProperties(Manuscript.CreateChannelId());

            // store legacy series as new model series
            foreach (AnalysisChannelProperties legacyChannel in properties.Channels)
            {
                group.StoreChannelProperties(legacyChannel);
            }

            // ensure unique id
            void StoreNewIdIfNullOrEmpty(string propertyName)
            {
                if (model.TryGetProperty(propertyName, null, out string propertyValue) && string.IsNullOrEmpty(propertyValue))
                {
                    model.StoreProperty(propertyName, Manuscript.CreateChannelId());
                }
            }
            foreach (string propertyName in new[] { "EstimationChannelId", "ResidualsChannelId" })
            {
                StoreNewIdIfNullOrEmpty(propertyName);
            }

            // Standard deviation ids are filled only when ShowStandardDeviation is true. It
            // defaults to false when missing.
            if (model.GetProperty("ShowStandardDeviation", false, Converter))
            {
                StoreNewIdIfNullOrEmpty("UpperStdDevChannelId");
                StoreNewIdIfNullOrEmpty("LowerStdDevChannelId");
            }
            // Confidence band ids follow the same rule, keyed on ShowForecastConfidenceBands.
            if (model.GetProperty("ShowForecastConfidenceBands", false, Converter))
            {
                StoreNewIdIfNullOrEmpty("UpperConfidenceBandChannelId");
                StoreNewIdIfNullOrEmpty("LowerConfidenceBandChannelId");
            }

            // store model series collection as model series
            model.StoreProperty("SeriesDefinitions", group.ManuscriptPropertyStore);

            // store a flag that this model is an upgrade from a legacy regression
            model.StoreProperty("IsLegacyModel", true);

            // store back as models container
            var modelContainer = new AnalysisProperties(Guid.Empty, originalStore);
            // The model is stored under the fixed channel id "0000" in the container built over
            // originalStore.
            modelContainer.StoreChannelProperties(new AnalysisChannelProperties("0000", model.ManuscriptPropertyStore));

            properties.StoreProperty("Models", modelContainer.ManuscriptPropertyStore);

            // Runs after the restructure so that CalculateDiff on the moved series definitions is
            // mapped to DiffMethod inside the new Models tree.
            UpgradeRegressionDiffCalculationMethod(fromVersion, properties);
        }
        #endregion

        /// <summary>
        /// There is no version gate: every load runs this. It only adds a model name or ids where
        /// the property is not found, so a second run keeps all existing values.
        /// </summary>
        static void UpgradeRollingRegression(ManuscriptPropertiesBase properties)
        {
            var modelGroup = properties.GetOrCreateNestedProperty("Models");
            foreach (AnalysisChannelProperties modelChannel in modelGroup.Channels)
            {
                // add model name property to existing model if missing
                if (!modelChannel.TryGetProperty("ModelName", null, out string _))
                {
                    modelChannel.StoreProperty("ModelName", "Model 1");
                }

                // add missing new ids
                foreach (string name in new[] { "EstimationChannelId", "ResidualsChannelId", "R2ChannelId", "DurbinWatsonChannelId", "SchwarzChannelId" })
                {
                    if (!modelChannel.TryGetProperty(name, null, out string _))
                    {
                        modelChannel.StoreProperty(name, Manuscript.CreateChannelId());
                    }
                }

                // The edited model must be stored back into modelGroup before modelGroup is
                // written to Models, or the additions are lost.
                modelGroup.StoreChannelProperties(modelChannel);
            }
            properties.StoreProperty("Models", modelGroup.ManuscriptPropertyStore);
        }

        /// <summary>
        /// Two migrations, chosen by whether "Methods" exists. Without it, each legacy top-level
        /// channel becomes a method entry under its own id, with AnalysisChannelId pointing to
        /// itself, and its pass-through channel becomes an entry linking back to it. With it,
        /// legacy channels only contribute pass-through entries that are missing, and for formats
        /// below 7, method entries without IsNewFormat get a Length. In both branches, every legacy
        /// top-level channel is removed.
        /// </summary>
        void UpgradeSmoothing(int fromVersion, ManuscriptPropertiesBase properties)
        {
            ImmutableSearchTree<string, object> nested = properties.GetProperty<ImmutableSearchTree<string, object>>("Methods", Converter);
            if (nested == null)
            {
                // empty manuscript -> upgrade a channel with legacy properties

                var newRoot = new AnalysisProperties(Guid.Empty, ImmutableSearchTree<string, object>.Empty);
                // ToList takes a snapshot, because the loop removes channels from properties while
                // walking them.
                foreach (AnalysisChannelProperties legacyChannel in properties.Channels.ToList())
                {
                    var method = legacyChannel.GetProperty(
                        "Method",
                        SmoothingMethod.None, Converter);

                    // Channels with method None carry nothing to migrate and are only dropped.
                    if (method == SmoothingMethod.None)
                    {
                        properties.RemoveChannelSettings(legacyChannel);
                        continue;
                    }

                    // The method channel points to itself. Pass-through entries use the same key
                    // to point to it.
                    legacyChannel.StoreProperty("AnalysisChannelId", legacyChannel.Id);
                    // The legacy Parameter becomes a length in months. For example, Parameter 6
                    // gives Length 6 with Unit Month. Without a Parameter, the length is 12
                    // months.
                    if (legacyChannel.TryGetProperty("Parameter", Converter, out int parameter))
                    {
                        legacyChannel.StoreProperty("Length", parameter);
                        legacyChannel.StoreProperty("Unit", StandardLengthUnit.Month);
                    }
                    else
                    {
                        legacyChannel.StoreProperty("Length", 12);
                        legacyChannel.StoreProperty("Unit", StandardLengthUnit.Month);
                    }

                    newRoot.StoreChannelProperties(legacyChannel);

                    // A pass-through id adds a second entry, keyed by that id, that carries only
                    // the link back to the method channel.
                    var passThrough = legacyChannel.GetProperty<string>("PassThroughChannelId", Converter);
                    if (passThrough != null)
                    {
                        var passThroughChannel = new AnalysisChannelProperties(passThrough);
                        passThroughChannel.StoreProperty("AnalysisChannelId", legacyChannel.Id);
                        newRoot.StoreChannelProperties(passThroughChannel);
                    }

                    // The channel has been copied into newRoot, so its top-level copy is removed.
                    properties.RemoveChannelSettings(legacyChannel);
                }

                // "Methods" is written only when something was migrated. A document with only
                // channels of method None therefore stays without it.
                if (!newRoot.ManuscriptPropertyStore.IsEmpty)
                {
                    properties.StoreProperty("Methods", newRoot.ManuscriptPropertyStore);
                }
            }
            else
            {
                // existing content -> try to move pass-through channels to new group key and upgrade legacy properties

                var newRoot = new AnalysisProperties(Guid.Empty, nested);

                // ToList is again needed because channels are removed inside the loop.
                foreach (AnalysisChannelProperties legacyChannel in properties.Channels.ToList())
                {
                    var passThrough = legacyChannel.GetProperty<string>("PassThroughChannelId", Converter);
                    if (passThrough != null)
                    {
                        // An existing entry for the pass-through id is kept as it is. Only a
                        // missing entry is created, with the link, Tag and both std dev ids copied
                        // from the legacy channel.
                        var subItem = newRoot.GetChannelProperties(passThrough);
                        if (subItem == null)
                        {
                            subItem = ManuscriptPropertiesBase.CreateChannelProperties(passThrough);
                            subItem.StoreProperty("AnalysisChannelId", legacyChannel.Id);
                            subItem.StoreProperty("Tag", legacyChannel.GetProperty<string>("Tag", null));
                            subItem.StoreProperty("LowerStdDevChannelId", legacyChannel.GetProperty<string>("LowerStdDevChannelId", null));
                            subItem.StoreProperty("UpperStdDevChannelId", legacyChannel.GetProperty<string>("UpperStdDevChannelId", null));
                            newRoot.StoreChannelProperties(subItem);
                        }
                    }

                    // Each legacy top-level channel is removed, with or without a pass-through id.
                    // In this branch, none of its other settings are carried over.
                    properties.RemoveChannelSettings(legacyChannel);
                }

                // For example, Parameter 3 with no Length gives Length 3 and Unit Month. No Length
                // and no Parameter with Unit Month gives Length 12. An existing Length, or a Unit
                // other than Month, leaves the channel unchanged.
                if (fromVersion < 7)
                {
                    // ToList snapshots the channels, because each one is stored back into newRoot
                    // during the loop.
                    foreach (AnalysisChannelProperties analysisChannel in newRoot.Channels.ToList())
                    {
                        if (!analysisChannel.GetProperty("IsNewFormat", false, Converter))
                        {
                            bool hasLength = analysisChannel.TryGetProperty("Length", null, out object _);
                            if (!hasLength && analysisChannel.TryGetProperty("Parameter", Converter, out int parameter))
                            {
                                analysisChannel.StoreProperty("Length", parameter);
                                analysisChannel.StoreProperty("Unit", StandardLengthUnit.Month);
                            }
                            else if (!hasLength && analysisChannel.TryGetProperty("Unit", Converter, out StandardLengthUnit unit) && unit == StandardLengthUnit.Month)
                            {
                                analysisChannel.StoreProperty("Length", 12);
                            }
                            newRoot.StoreChannelProperties(analysisChannel);
                        }
                    }
                }

                // In this branch, Methods is always rewritten, even when nothing changed.
                properties.StoreProperty("Methods", newRoot.ManuscriptPropertyStore);
            }
        }

        /// <summary>
        /// Adds one entry per distinct AnalysisChannelId found among the method channels. Each
        /// entry is keyed by that id, links to it, and has empty Start and End. The migration is
        /// skipped when Methods is missing or the store carries the new-format flag set by
        /// AdjustStatistics2Legacy.
        /// </summary>
        void UpgradeStatistics2(ManuscriptPropertiesBase properties)
        {
            ImmutableSearchTree<string, object>? nested = properties.GetProperty<ImmutableSearchTree<string, object>>("Methods", Converter);
            if (nested == null)
            {
                return;
            }

            if (properties.TryGetProperty(Statistics2IsNewFormat, null, out bool isNewFormat) & isNewFormat)
            {
                return;
            }

            var newRoot = new AnalysisProperties(Guid.Empty, nested);

            // The set is built before the loop, so entries stored inside it do not change what is
            // walked. Duplicates collapse, and channels without an AnalysisChannelId give null,
            // which is skipped. For example, ids A, A, B and a missing id give entries A and B.
            foreach (string? analysisChannelId in newRoot.Channels.ToHashSet(m => m.GetProperty<string>("AnalysisChannelId", null)))
            {
                if (analysisChannelId != null)
                {
                    var subItem = ManuscriptPropertiesBase.CreateChannelProperties(analysisChannelId);
                    subItem.StoreProperty("AnalysisChannelId", analysisChannelId);

                    subItem.StoreProperty("Start", PointInTime.Empty);
                    subItem.StoreProperty("End", PointInTime.Empty);

                    newRoot.StoreChannelProperties(subItem);
                }
            }

            properties.StoreProperty("Methods", newRoot.ManuscriptPropertyStore);
        }

        /// <summary>
        /// This upgrade initializes the missing properties of older instances like replacing <c>ConversionMode = NaN</c> with <c>CurrencyConversionMethod = Legacy</c>.
        /// </summary>
        void UpgradeCurrencyConversionMethod(int fromVersion, ManuscriptPropertiesBase properties)
        {
            // Only formats 4 and lower are migrated.
            if (fromVersion > 4)
            {
                return;
            }

            // Only stores with a Currency value take part.
            if (properties.GetProperty<string>("Currency", Converter) == null)
            {
                // not a SeriesList.Rebase instance
                return;
            }

            // A missing InputProperties tree is treated as empty, so the method still gets
            // written.
            var newRoot = new AnalysisProperties(Guid.Empty, properties.GetProperty<ImmutableSearchTree<string, object>>("InputProperties", Converter) ?? ImmutableSearchTree<string, object>.Empty);

            // With no stored input settings, the default Legacy method is set at the top
            // level.
            if (newRoot.ManuscriptPropertyStore.IsEmpty)
            {
                newRoot.StoreProperty("CurrencyConversionMethod", CurrencyConversionMethod.Legacy);
            }
            else
            {
                var conversionModeName = newRoot.GetProperty<string>("ConversionMode", Converter);
                // A missing mode or the AllSeries mode maps directly to Legacy. Any other mode
                // keeps the legacy behavior flag and sets the method on each channel instead.
                if (conversionModeName == null || EnumPoly.Parse<SeriesListConversionMode>(conversionModeName) == SeriesListConversionMode.AllSeries)
                {
                    newRoot.StoreProperty("CurrencyConversionMethod", CurrencyConversionMethod.Legacy);
                }
                else
                {
                    newRoot.StoreProperty("UseLegacyCurrencyConversionMethod", true);

                    // Each channel is stored back, or its new method would not reach newRoot.
                    foreach (var channel in newRoot.Channels)
                    {
                        channel.StoreProperty("CurrencyConversionMethod", CurrencyConversionMethod.Legacy);
                        newRoot.StoreChannelProperties(channel);
                    }
                }
            }

            // InputProperties is written in every path that gets here, including when it was
            // missing before.
            properties.StoreProperty("InputProperties", newRoot.ManuscriptPropertyStore);
        }

        /// <summary>
        /// Cell settings live under flat keys built from the prefix "C row column " with a trailing
        /// space, followed by Type, Input, Style or Param. For example, row 2 and column 5 read "C
        /// 2 5 Type", and the cell Id is "002005". A cell of class None returns only its Id, class
        /// and position, without reading the other three keys.
        /// </summary>
        public static ReportCellInformation ReadProperties(int row, int column, ManuscriptPropertiesBase properties, IConverter converter)
        {
            string element = string.Format(CultureInfo.InvariantCulture, "C {0} {1} ", row, column);

            var cellType = properties.GetProperty<ReportCellClass>(element + "Type", converter);
            if (cellType == ReportCellClass.None)
            {
                return new ReportCellInformation
                {
                    Id = FormattableString.Invariant($"{row:D3}{column:D3}"),
                    Class = cellType,
                    Row = row,
                    Column = column
                };
            }

            var inputSeries = properties.GetProperty<string>(element + "Input", converter);
            var style = properties.GetProperty<ReportCellStyle>(element + "Style", converter);
            var parameter = properties.GetProperty<string>(element + "Param", converter);

            return new ReportCellInformation
            {
                Id = FormattableString.Invariant($"{row:D3}{column:D3}"),
                CellStyle = style,
                Parameter = parameter,
                Class = cellType,
                SeriesChannel = inputSeries,
                Row = row,
                Column = column
            };
        }

        /// <summary>
        /// Mirrors ReadProperties with the same key prefix. A None cell stores null under all four
        /// keys, while any other class writes its type, input, style and parameter.
        /// </summary>
        public static void WriteProperties(int row, int column, ReportCellInformation cell, ManuscriptPropertiesBase properties)
        {
            string element = string.Format(CultureInfo.InvariantCulture, "C {0} {1} ", row, column);

            if (cell.Class == ReportCellClass.None)
            {
                properties.StoreProperty(element + "Type", null);
                properties.StoreProperty(element + "Input", null);
                properties.StoreProperty(element + "Style", null);
                properties.StoreProperty(element + "Param", null);
            }
            else
            {
                properties.StoreProperty(element + "Type", cell.Class);
                properties.StoreProperty(element + "Input", cell.SeriesChannel);

                // The Normal style is stored as null instead of the enum value.
                if (cell.CellStyle == ReportCellStyle.Normal)
                {
                    properties.StoreProperty(element + "Style", null);
                }
                else
                {
                    properties.StoreProperty(element + "Style", cell.CellStyle);
                }

                properties.StoreProperty(element + "Param", cell.Parameter);
            }
        }

        /// <summary>
        /// Protected so that subclass migrations can make the same typed reads.
        /// </summary>
        protected IConverter Converter { get; }
        public IResolver Resolver { get; }

        #region 1.34 Releases
        #region Aggregate
        /// <summary>
        /// Applies to formats 17 and lower. For example, a channel with Period All and Percentage
        /// false gets LegacyDoNotUpdateClass. Channels with Percentage true, or any other period,
        /// are left unchanged.
        /// </summary>
        void UpgradeAggregate(int fromVersion, ManuscriptPropertiesBase properties)
        {
            if (fromVersion > 17)
            {
                return;
            }

            foreach (AnalysisChannelProperties item in properties.Channels)
            {
                // Only All-period aggregation without percentage gets the flag that keeps
                // its legacy class.
                if (item.GetProperty<AggregatePeriod>("Period", Converter) == AggregatePeriod.All
                    && !item.GetProperty<bool>("Percentage", Converter))
                {
                    item.StoreProperty("LegacyDoNotUpdateClass", true);
                    // Only flagged channels are stored back. The others are not rewritten.
                    properties.StoreChannelProperties(item);
                }
            }
        }
        #endregion

        #region ReportGenerator
        /// <summary>
        /// Applies to formats 14 and lower. Each legacy channel's flat cell keys are read into the
        /// Cells list of its grid record, in row-major order. For example, 2 rows by 3 columns add
        /// cells (0,0), (0,1), (0,2), (1,0), (1,1), (1,2).
        /// </summary>
        void UpgradeSeriesReportGenerator(int fromVersion, ManuscriptPropertiesBase properties)
        {
            if (fromVersion > 14)
            {
                return;
            }

            // OrderBy buffers all channels before yielding the first, so storing channels during
            // the loop does not change the sequence being walked. Channels are handled in Id
            // order.
            foreach (AnalysisChannelProperties legacyChannel in properties.Channels.OrderBy(c => c.Id))
            {
                // Rows and Columns come from the loaded record and set the loop bounds. A grid
                // with zero rows or columns adds no cells.
                var grid = legacyChannel.LoadRecord<SeriesReportGeneratorGridPartProperties>(Converter);

                for (int row = 0; row < grid.Rows; row++)
                {
                    for (int column = 0; column < grid.Columns; column++)
                    {
                        grid.Cells.Items.Add(ReadProperties(row, column, legacyChannel, Converter));
                    }
                }

                // A new channel with the legacy channel's Id is built to hold only the nested grid
                // record. The flat cell keys are not copied into it.
                var unit = new AnalysisChannelProperties(legacyChannel.Id);
                unit.StoreNestedRecord(grid, Converter);
                properties.StoreChannelProperties(unit);
            }
        }
        #endregion
        #endregion
    }
}
