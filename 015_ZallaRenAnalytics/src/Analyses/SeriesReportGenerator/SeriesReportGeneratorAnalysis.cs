/*
 * Builds a report table from the time series channels of an analysis. DoAnnounce stores the
 * error-free input channels and the loaded properties in result.InternalSettings. DoCalculate
 * reads them back from there, so it needs DoAnnounce to have run first on the same result.
 * DoCalculate lays out a grid of cell descriptions from the channel properties and creates a cell
 * object for each grid entry. It then runs three batch passes over the cells: relative references,
 * then entities, then entity comments. Each pass collects requests from the cells into a set,
 * fetches them in one call, hands the answers back, and replaces any cell that fails with an error
 * text cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.Analyses.Report;
using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesReportGenerator;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;
using ZallaRen.DataSeries;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities.Async;


namespace ZallaRen.Analytics.Analyses.SeriesReportGenerator
{
    /// <summary>
    /// Keeps only injected services in fields. Per-calculation state travels in
    /// result.InternalSettings as an InternalReportGeneratorResult.
    /// </summary>
    public sealed class SeriesReportGeneratorAnalysis : IAnalysis
    {
        private readonly IErrorSink m_errorSink;
        private readonly IConverter m_converter;
        private readonly IEntityCommentLoader m_entityCommentLoader;
        private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;
        private readonly IRelativeReferenceResolver m_referenceResolver;
        private readonly IEntityCatalog m_entityCatalog;
        private readonly ITitleGenerator m_titleGenerator;
        /// <summary>
        /// One static information object, shared by every instance and returned through
        /// IAnalysis.AnalysisInformation.
        /// </summary>
        public static SeriesReportGeneratorAnalysisInformation SeriesReportGeneratorAnalysisInformation { get; } = new SeriesReportGeneratorAnalysisInformation();

        /// <summary>
        /// usageCounter is not stored. It is used only to count one usage for each instance
        /// constructed.
        /// </summary>
        public SeriesReportGeneratorAnalysis(IDictionaryAttributeCollectionSource attributeCollectionSource, IConverter converter, IEntityCommentLoader entityCommentLoader, IRelativeReferenceResolver referenceResolver, IEntityCatalog entityCatalog, IErrorSink errorSink, IUsageCounter usageCounter, ITitleGenerator titleGenerator)
        {
            m_errorSink = errorSink;
            m_converter = converter;
            m_attributeCollectionSource = attributeCollectionSource;
            m_entityCommentLoader = entityCommentLoader;
            m_entityCatalog = entityCatalog;
            m_referenceResolver = referenceResolver;
            m_titleGenerator = titleGenerator;
            usageCounter.Increment("Framework.Analysis.SeriesReportGenerator");
        }

        IAnalysisInformation IAnalysis.AnalysisInformation => SeriesReportGeneratorAnalysisInformation;

        /// <summary>
        /// DoAnnounce reads only channel descriptions, ids, meta attributes and error messages from
        /// inputData, not series values.
        /// </summary>
        bool IAnalysis.NeedDataForAnnouncement => false;

        /// <summary>
        /// Completes synchronously and always reports success.
        /// </summary>
        Task<bool> IAnalysis.DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            // Initialises the result first; the settings assigned below are set on the initialised
            // result.
            result.InitiateForNewData(analysisProperties, inputData.VariableLookup);

            // Channels with a non-empty error message are left out. For example, three channels
            // with one failed give two ReportInputSeries.
            var inputSeries = inputData.TimeSeries.ChannelCalculationResults
                .Where(c => c.ErrorMessage.IsNullOrEmpty())
                .Select(c => new ReportInputSeries(c.Description, c.Id, c.MetaAttributes))
                .ToList();

            // Properties are loaded once here and reused by DoCalculate through state.Properties
            // rather than being loaded again.
            var properties = analysisProperties.LoadRecord<SeriesReportGeneratorProperties>(m_converter);
            result.InternalSettings = new InternalReportGeneratorResult(inputSeries)
            {
                AnalysisProperties = analysisProperties,
                Properties = properties
            };
            result.RequiredVersion = DocumentUpgrade.ReportGeneratorNewFormatVersion;
            return TaskUtilities.CompletedTrue;
        }

        /// <summary>
        /// Casts InternalSettings to the type DoAnnounce stored. Returns false only when
        /// cancellation is pending after one of the awaited steps, and true otherwise.
        /// </summary>
        async Task<bool> IAnalysis.DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            var state = result.CastInternalSettings<InternalReportGeneratorResult>();
            var properties = state.Properties;
            // An empty layout returns true without setting ReportGridData or state.Data.
            var cellGrid = GetGrid(analysisProperties.Channels, inputData.TimeSeries.ChannelCalculationResults);
            if (cellGrid.IsEmpty) return true;

            var reportRows = await GetReportRows(cellGrid, inputData, coordinator.CancellationToken).ConfigureAwait(false);
            if (coordinator.CancellationPending) return false;

            // The passes run in this order, and each later pass type-tests the current row[i]. A
            // cell already replaced by an error cell therefore joins a later pass only if the
            // replacement implements that pass's interface.
            await ResolveRelativeReferences(cellGrid, reportRows, coordinator.CalculationContext, coordinator.CancellationToken).ConfigureAwait(false);
            if (coordinator.CancellationPending) return false;
            // Three increments of 25 are made here, 75 in total, one after each resolution pass.
            coordinator.IncrementProgress(taskId, 25);

            await ResolveEntities(cellGrid, reportRows, coordinator.CalculationContext, coordinator.CancellationToken).ConfigureAwait(false);
            if (coordinator.CancellationPending) return false;
            coordinator.IncrementProgress(taskId, 25);

            await ResolveEntityComments(cellGrid, reportRows, coordinator.CachePreference, coordinator.CancellationToken).ConfigureAwait(false);
            if (coordinator.CancellationPending) return false;
            coordinator.IncrementProgress(taskId, 25);

            // Filtering happens after all three passes, so only whole rows are dropped; the column
            // count taken from cellGrid is unchanged.
            if (properties.HideRowsWithoutEntityValues)
            {
                reportRows = reportRows.Where(x => x.IsThereAnyCellBasedOnEntityData).ToList();
            }

            result.ReportGridData = new ReportGridData(cellGrid.ColumnCount, reportRows);

            // Stores the layout grid of cell descriptions, not the created cell objects.
            state.Data = cellGrid;

            return true;
        }

        /// <summary>
        /// Produces one ReportRow per grid row, each with exactly ColumnCount entries. An entry is
        /// null where the grid has no description or CreateCellObject returned null, which keeps
        /// column indexes aligned. Cells are created one at a time, each awaited in turn.
        /// </summary>
        private async Task<List<ReportRow>> GetReportRows(Trellis<ReportCellInformation> cellGrid, CalculationResult inputResult, CancellationToken cancellationToken)
        {
            var reportRows = new List<ReportRow>(cellGrid.RowCount);

            for (var row = 0; row < cellGrid.RowCount; row++)
            {
                // If any cell in the row has Heading1 style, every cell created in that row is
                // marked as lying on a first-level header row.
                var anyHeader1Style = false;
                for (var c = 0; c < cellGrid.ColumnCount; c++)
                {
                    var cell = cellGrid.GetValue(row, c);
                    if (cell?.CellStyle == ReportCellStyle.Heading1)
                    {
                        anyHeader1Style = true;
                        break;
                    }
                }

                var cells = new List<IReportCell>(cellGrid.ColumnCount);
                for (var column = 0; column < cellGrid.ColumnCount; column++)
                {
                    var cellInfo = cellGrid.GetValue(row, column);
                    IReportCell c = null;
                    if (cellInfo != null)
                    {
                        c = await CreateCellObject(cellInfo, inputResult, anyHeader1Style, cancellationToken).ConfigureAwait(false);
                    }

                    cells.Add(c);
                }

                var reportRow = new ReportRow(cells);
                reportRows.Add(reportRow);
            }

            return reportRows;
        }

        /// <summary>
        /// Collects relative reference requests from every cell, resolves them in a single resolver
        /// call, and lets each cell take its answer from the resulting map. AggregateException,
        /// DownloadException and ArgumentException raised by a cell replace that cell with an error
        /// cell at the same position; any other exception propagates to DoCalculate.
        /// </summary>
        private async Task ResolveRelativeReferences(Trellis<ReportCellInformation> cellGrid, IReadOnlyCollection<ReportRow> reportRows, CalculationContext calculationContext, CancellationToken cancellationToken)
        {
            // The set merges equal requests coming from different cells, so each distinct request
            // is sent once.
            var relativeReferences = new HashSet<(ItemIdentifier, IDictionary<string, string>)>();
            foreach (var row in reportRows)
            {
                for (var c = 0; c < cellGrid.ColumnCount; c++)
                {
                    (row[c] as IGatherRelativeReferencesToResolve)?.AddRelativeReferencesRequests(relativeReferences);
                }
            }

            // With no requests, the resolver is not called and no cell is asked to resolve.
            if (relativeReferences.Count > 0)
            {
                var responses = await m_referenceResolver.ResolveRelativeReferences(relativeReferences, calculationContext, cancellationToken).ConfigureAwait(false);
                // Pairs requests with responses by position: the n-th response is taken as the
                // answer to the n-th request in the set's enumeration order.
                var references = relativeReferences.ZipSafe(responses).ToDictionary(x => x.Item1, x => x.Item2);

                foreach (var row in reportRows)
                {
                    for (var i = 0; i < cellGrid.ColumnCount; i++)
                    {
                        if (row[i] is IGatherRelativeReferencesToResolve gatherRelativeReferences)
                        {
                            try
                            {
                                await gatherRelativeReferences.ResolveRelativeReferencesRequests(references).ConfigureAwait(false);
                            }
                            catch (AggregateException ex)
                            {
                                // UnwrapIfSingle is applied to the AggregateException before its
                                // message is shown in the error cell.
                                row[i] = GetErrorCell(ex.UnwrapIfSingle());
                            }
                            catch (DownloadException ex)
                            {
                                row[i] = GetErrorCell(ex);
                            }
                            catch (ArgumentException ex)
                            {
                                row[i] = GetErrorCell(ex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same gather, fetch and hand-back pattern as the relative reference pass, but
        /// keys requests by entity name strings. Cells resolve synchronously here, and only
        /// DownloadException and ArgumentException are turned into error cells.
        /// </summary>
        private async Task ResolveEntities(Trellis<ReportCellInformation> cellGrid, IReadOnlyCollection<ReportRow> reportRows, CalculationContext calculationContext, CancellationToken cancellationToken)
        {
            var entities = new HashSet<string>();
            foreach (var row in reportRows)
            {
                for (var c = 0; c < cellGrid.ColumnCount; c++)
                {
                    (row[c] as IGatherEntitiesToResolve)?.AddEntityRequests(entities);
                }
            }

            if (entities.Count > 0)
            {
                // The downloads are waited individually to catch any download errors individually
                var responses = await Task.WhenAll(m_entityCatalog.LoadEntitiesAsync(entities, calculationContext, cancellationToken)).ConfigureAwait(false);
                // Entity names are matched to loaded results by position, in the set's enumeration
                // order.
                var results = entities.ZipSafe(responses).ToDictionary(x => x.Item1, x => x.Item2);

                foreach (var row in reportRows)
                {
                    for (var i = 0; i < cellGrid.ColumnCount; i++)
                    {
                        if (row[i] is IGatherEntitiesToResolve gatherEntitiesToResolve)
                        {
                            try
                            {
                                gatherEntitiesToResolve.ResolveEntityRequests(results);
                            }
                            catch (DownloadException ex)
                            {
                                row[i] = GetErrorCell(ex);
                            }
                            catch (ArgumentException ex)
                            {
                                row[i] = GetErrorCell(ex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same pattern again for entity comments. The download is made through the
        /// comment loader with the coordinator's cache preference instead of the calculation
        /// context.
        /// </summary>
        private async Task ResolveEntityComments(Trellis<ReportCellInformation> cellGrid, IReadOnlyCollection<ReportRow> reportRows, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            var entities = new HashSet<string>();
            foreach (var row in reportRows)
            {
                for (var c = 0; c < cellGrid.ColumnCount; c++)
                {
                    (row[c] as IGatherEntityCommentsToResolve)?.AddEntityCommentRequests(entities);
                }
            }

            if (entities.Count > 0)
            {
                // The downloads are waited individually to catch any download errors individually
                var responses = await Task.WhenAll(m_entityCommentLoader.DownloadEntityComments(entities, cachePreference, cancellationToken)).ConfigureAwait(false);
                // Comment results are paired with entity names by position, as in the other two
                // passes.
                var results = entities.ZipSafe(responses).ToDictionary(x => x.Item1, x => x.Item2);

                foreach (var row in reportRows)
                {
                    for (var i = 0; i < cellGrid.ColumnCount; i++)
                    {
                        if (row[i] is IGatherEntityCommentsToResolve gatherEntityCommentsToResolve)
                        {
                            try
                            {
                                gatherEntityCommentsToResolve.ResolveEntityCommentRequests(results);
                            }
                            catch (DownloadException ex)
                            {
                                row[i] = GetErrorCell(ex);
                            }
                            catch (ArgumentException ex)
                            {
                                row[i] = GetErrorCell(ex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the cell type from cellInfo.Class. Classes that read a series need a found
        /// channel with a non-null Series, and otherwise get an error cell from
        /// GetErrorCell(channelResult). Description classes need Parameter; when it is missing or
        /// cannot be looked up, a warning is reported and null is returned, leaving that position
        /// empty.
        /// </summary>
        private async Task<IReportCell> CreateCellObject(ReportCellInformation cellInfo, CalculationResult inputResult, bool anyHeader1Style, CancellationToken cancellationToken)
        {
            // Without a SeriesChannel, channelResult stays null, so every series-based class
            // yields a blank cell with normal style.
            var channelResult = cellInfo.SeriesChannel != null ?
                inputResult.TimeSeries.FindChannelCalculationResult(cellInfo.SeriesChannel) :
                null;

            Cell cell = null;
            switch (cellInfo.Class)
            {
                case ReportCellClass.AttributeValue:
                    if (channelResult?.Series == null)
                    {
                        cell = GetErrorCell(channelResult);
                    }
                    else
                    {
                        try
                        {
                            // An ArgumentException from the cell constructor becomes an error cell
                            // showing the exception message.
                            cell = new AttributeValueCell(cellInfo.Parameter, channelResult.Series, m_attributeCollectionSource, m_titleGenerator, cellInfo.CellStyle, ReportCellAlignment.Left);
                        }
                        catch (ArgumentException e)
                        {
                            cell = GetErrorCell(e);
                        }
                    }
                    break;

                case ReportCellClass.AttributeDescription:
                    if (cellInfo.Parameter == null)
                    {
                        m_errorSink.ReportWarning("Parameter not set.");
                        break;
                    }

                    DictionaryAttributeDefinition attribute;
                    if (!m_attributeCollectionSource.AttributeCollection.TryGetValue(cellInfo.Parameter, out attribute))
                    {
                        m_errorSink.ReportWarning("The attribute '{0}' used in report was not found.", cellInfo.Parameter);
                        break;
                    }

                    cell = new AttributeDescriptionCell(attribute, cellInfo.CellStyle, ReportCellAlignment.Left);
                    break;

                case ReportCellClass.CalendarSeriesValue:
                    if (channelResult?.Series == null)
                    {
                        cell = GetErrorCell(channelResult);
                    }
                    else
                    {
                        // Both calendar cell classes are given PointInTime.Empty as their point in
                        // time.
                        cell = new CalendarSeriesValueCell(PointInTime.Empty, channelResult.Series, cellInfo.Parameter, cellInfo.CellStyle, ReportCellAlignment.Left);
                    }
                    break;

                case ReportCellClass.LastSeriesValue:
                    if (channelResult?.Series == null)
                    {
                        cell = GetErrorCell(channelResult);
                    }
                    else
                    {
                        cell = new LastSeriesValueCell(channelResult.Series, cellInfo.Parameter, cellInfo.CellStyle, ReportCellAlignment.Left);
                    }
                    break;

                case ReportCellClass.StaticText:
                    // Parameter is passed as both the displayed text and the second text argument.
                    cell = new StaticTextCell(cellInfo.Parameter, cellInfo.Parameter, cellInfo.CellStyle, ReportCellAlignment.Left);
                    break;

                case ReportCellClass.CalendarDate:
                    if (channelResult?.Series == null)
                    {
                        cell = GetErrorCell(channelResult);
                    }
                    else
                    {
                        cell = new CalendarDateCell(PointInTime.Empty, channelResult.Series, cellInfo.CellStyle, ReportCellAlignment.Left);
                    }
                    break;

                case ReportCellClass.AttributeValueDescription:
                    if (cellInfo.Parameter == null)
                    {
                        m_errorSink.ReportWarning("Parameter not set.");
                        break;
                    }

                    // Exactly two parts are required. A parameter without the separator, or with
                    // more than one, is rejected with a warning.
                    var parts = cellInfo.Parameter.Split(StringConstants.PeriodSeparator);
                    if (parts.Length != 2)
                    {
                        m_errorSink.ReportWarning("The attribute '{0}' used in report is not on the form 'attribute.value'.", cellInfo.Parameter);
                        break;
                    }

                    // The lookup is asynchronous and takes the cancellation token. A null result
                    // counts as not found.
                    var attributeValue = await m_attributeCollectionSource.AttributeCollection.TryGetAttributeValue(parts[0], parts[1], cancellationToken).ConfigureAwait(false);
                    if (attributeValue == null)
                    {
                        m_errorSink.ReportWarning("The attribute value '{0}' used in report was not found.", cellInfo.Parameter);
                        break;
                    }

                    cell = new AttributeValueDescriptionCell(attributeValue, cellInfo.CellStyle, ReportCellAlignment.Left);
                    break;

                case ReportCellClass.EntityComment:
                    if (channelResult?.Series == null)
                    {
                        cell = GetErrorCell(channelResult);
                    }
                    else
                    {
                        cell = new EntityCommentCell(channelResult.Series, cellInfo.CellStyle, ReportCellAlignment.Left);
                    }
                    break;

                // CLASS NONE, SHOULD BE HANDLED IN THE CALLER METHOD
                case ReportCellClass.None:
                    // None yields a null cell without any warning.
                    break;

                default:
                    m_errorSink.ReportWarning("Unknown report cell type '{0}'", cellInfo.Class);
                    break;
            }

            // The header-row flag is set only on cells actually created, because null entries stay
            // null.
            if (cell != null)
            {
                cell.IsOnFirstLevelHeaderRow = anyHeader1Style;
            }

            return cell;
        }

        /// <summary>
        /// For a channel that was found but has no series, shows "-" in error style with the
        /// channel's error message. For a missing channel, returns an empty cell with normal style.
        /// </summary>
        private static StaticTextCell GetErrorCell(ChannelCalculationResult channelResult)
        {
            return channelResult != null ?
                new StaticTextCell("-", channelResult.ErrorMessage, ReportCellStyle.Error, ReportCellAlignment.Left) :
                new StaticTextCell(string.Empty, string.Empty, ReportCellStyle.Normal, ReportCellAlignment.Left);
        }

        /// <summary>
        /// Shows "-" in error style, with the exception message as the second text.
        /// </summary>
        private static StaticTextCell GetErrorCell(Exception e)
        {
            return new StaticTextCell("-", e.Message, ReportCellStyle.Error, ReportCellAlignment.Left);
        }

        /// <summary>
        /// Stacks each channel's grid below the previous ones, in order, skipping any with zero
        /// rows or columns. It then appends one column for each input channel that no cell
        /// references, ordered by Id. Example: a stacked 3x2 grid with channels A, B and C, where
        /// only A is referenced, gives a 3x4 grid whose last two columns are built from column 1
        /// for B and C.
        /// </summary>
        private Trellis<ReportCellInformation> GetGrid(IEnumerable<AnalysisChannelProperties> parts, IReadOnlyCollection<ChannelCalculationResult> timeSeries)
        {
            // Convert all manySequences to one manySequences
            var cells = new Trellis<ReportCellInformation>(0, 0);
            // Collects referenced channels across all grid parts, including cells later skipped by
            // the column check.
            var usedChannels = new HashSet<string>();
            foreach (var spProp in parts)
            {
                var customSpProp = spProp.LoadRecord<SeriesReportGeneratorGridPartProperties>(m_converter);

                var rows = customSpProp.Rows;
                var columns = customSpProp.Columns;

                // A part with zero rows or zero columns adds no rows and marks none of its
                // channels as used.
                if (rows == 0 || columns == 0) continue;

                usedChannels.AddRange(customSpProp.Cells.Items.Select(c => c.SeriesChannel).WhereNotNull().ToHashSet());

                // Fill with empty seqs.
                var fromCustomSpGrid = new Trellis<ReportCellInformation>(rows, columns);
                foreach (var p in customSpProp.Cells.Items)
                {
                    try
                    {
                        // Cells whose column is out of range are skipped without a report. Any
                        // exception from SetValue is reported to the error sink, and that cell is
                        // skipped.
                        if (p.Column < columns)
                        {
                            fromCustomSpGrid.SetValue(p.Row, p.Column, p);
                        }
                    }
                    catch (Exception e)
                    {
                        m_errorSink.ReportError(e);
                    }
                }

                // Starts from a 0x0 grid, so the first part's grid becomes the whole grid.
                cells = cells.Concatenate(fromCustomSpGrid, TrellisSide.Bottom);
            }

            // Display any remaining channels, in some default way.
            var remainingChannels = timeSeries
                .OrderBy(c => c.Id)
                .Where(c => !usedChannels.Contains(c.Id))
                .ToList();

            // The side grid has one row per stacked row and one column per remaining channel.
            var sideGrid = new Trellis<ReportCellInformation>(cells.RowCount, remainingChannels.Count);
            for (var r = 0; r < cells.RowCount; ++r)
            {
                foreach (var (c, i) in remainingChannels.Select((v, i) => (v, i)))
                {
                    // The template is column 1 of the stacked grid. Rows where that cell is empty,
                    // or grids with fewer than two columns, leave the new columns empty.
                    var v = cells.ColumnCount > 1 ? cells.GetValue(r, 1) : null;
                    if (v == null) continue;
                    // Copy(c.Id) gives the template cell with the remaining channel's Id.
                    sideGrid.SetValue(r, i, v.Copy(c.Id));
                }
            }

            // The final column count is the stacked column count plus the number of remaining
            // channels.
            return cells.Concatenate(sideGrid, TrellisSide.Right);
        }
    }
}
