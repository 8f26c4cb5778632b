/*
 * Runs the calculation of an analysis document for an embedded Excel data store and hands the
 * result to an output formatter. Initialize must be called with the definition and formatter
 * before Start. Start loads the document model, either from a linked source file or from the XML
 * kept in the definition. It then calculates the model under the default system culture and
 * collects either a matrix result or an ordered list of output channels. CreateOutput generates
 * titles when needed and passes that output to the formatter. Cancel sets a flag that Start checks
 * between its awaited steps, and both Start and CreateOutput release their references when done,
 * so each runs once per task.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using Belnetor.Excel.Core.EmbeddedDataStore;
using Belnetor.Excel.Core.EmbeddedDataStore.OutputFormatters;
using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Utilities;
using Belnetor.Excel.Modules.Document;
using ZallaRen;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Modules.FileStore;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.Excel.EmbeddedDataStore.Document {
    public sealed class DocumentCalculationTask : CalculationTask {
        private readonly IResolver m_resolver;
        private readonly IEntityDataStore m_dataStore;
        private readonly ICultureChanger m_cultureChanger;
        private readonly IMessageBoxFacade m_messageBox;
        /// <summary>
        /// Loader, title generator and locator are nullable because Start and CreateOutput drop
        /// them once they have been used.
        /// </summary>
        private IManuscriptDataLoader? m_dataLoader;
        private ITitleGenerator? m_titleGenerator;
        private IManuscriptDataChannelLocator? m_channelLocator;
        /// <summary>
        /// Filled by Start for series output and consumed by CreateOutput. When the output type is
        /// Matrix, m_matrix is used instead, so only one of the two is set in a run.
        /// </summary>
        private List<IExcelOutputChannel>? m_channels;
        private ExcelOutputFormatter? m_formatter;
        private IDocumentDataStoreDefinition? m_definition;
        private ManuscriptDataModel? m_dataModel;
        private MatrixResult? m_matrix;

        /// <summary>
        /// Set by Cancel. Start checks it before loading and after each awaited step, and stops
        /// without producing output.
        /// </summary>
        private bool m_isCancelled;


        public DocumentCalculationTask(
            ILogger logger,
            IResolver resolver,
            ITitleGenerator titleGenerator,
            IManuscriptDataLoader dataLoader,
            IManuscriptDataChannelLocator channelLocator,
            IMessageBoxFacade messageBox,
            IEntityDataStore dataStore,
            ICultureChanger cultureChanger)
            : base(logger, null) {
            m_resolver = resolver;
            m_dataLoader = dataLoader;
            m_titleGenerator = titleGenerator;
            m_channelLocator = channelLocator;
            m_dataStore = dataStore;
            m_cultureChanger = cultureChanger;
            m_messageBox = messageBox;
        }

        /// <summary>
        /// Used only when a linked source file has to be replaced, so the updated definition can be
        /// saved back into this object.
        /// </summary>
        public IOleObjectFacade? OleObject { get; set; }

        public void Initialize(IDocumentDataStoreDefinition definition, ExcelOutputFormatter formatter) {
            m_definition = definition ?? throw new ArgumentNullException(nameof(definition));
            m_formatter = formatter ?? throw new ArgumentNullException(nameof(formatter));
        }

        /// <summary>
        /// Expects Start to have completed. For any output type other than Matrix, titles are
        /// generated from the channels. For Matrix no titles are made and the matrix itself is
        /// passed as the output.
        /// </summary>
        public override Task CreateOutput(IExcelWindowFacade window) {
            var titleMode = m_definition!.TitleMode;
            TitleGeneratorResult? titleResult = null;
            object? output;
            if (m_definition.OutputSeriesType != AnalysisDataCapabilities.Matrix) {
                titleResult = ChannelTitleHelper.GenerateTitlesForChannels(m_titleGenerator!, m_channels!, titleMode,
                    m_definition.IncludeAnalysesDescriptionInTitle, !m_definition.UseFlatListView);
                output = m_channels;
            } else {
                output = m_matrix;
            }

            // References are released before formatting, so a second call would find them null.
            m_titleGenerator = null;
            m_definition = null;
            m_channels = null;
            m_matrix = null;
            return m_formatter!.Format(titleResult!, output!, titleMode, window);
        }

        public override async Task Start() {
            TaskUtilities.VerifyAccess();
            // If the process is cancelled before the task start.
            if (m_isCancelled) return;

            try {
                ManuscriptDataModel manuscriptDataModel;
                // A linked definition reads a separate source document. Otherwise the XML kept in
                // the definition is parsed on a thread-pool thread, and ConfigureAwait(true)
                // resumes on the captured context for the rest of Start.
                if (m_definition!.IsLinked) {
                    manuscriptDataModel = await LoadLinkedDataModel(m_definition.SourceDocumentMri!).ConfigureAwait(true);
                    m_dataModel = manuscriptDataModel;
                    // Null means the source file was missing and the user declined to pick
                    // another. Start then stops without setting IsCompleted, though the finally
                    // block still runs.
                    if (m_dataModel == null) {
                        return;
                    }
                } else {
                    manuscriptDataModel = await Task.Run(() => m_dataLoader!.LoadFromXml(m_definition.DocumentXml!)).ConfigureAwait(true);
                    m_dataModel = manuscriptDataModel;
                }

                // Returns inside the try still reach the finally block, unlike the check made
                // before the try.
                if (m_isCancelled) return;

                // Both handlers are removed again by CalculationsCompleted.
                m_dataModel.CalculationsCompleted += CalculationsCompleted;
                m_dataModel.CalculationsProgressChanged += CalculationsProgressChanged;

                // The calculation runs under the culture of the default system LCID for the
                // duration of the using block.
                var cultureChanger = new CultureChanger(m_cultureChanger.DefaultSystemCulture.LCID);
                using (cultureChanger.ChangeCulture()) {
                    // With an analysis id, only that analysis is calculated (CalculateToTarget).
                    // Without one, the context keeps its defaults. new Guid throws FormatException
                    // if the id is not a valid GUID string.
                    var context = !m_definition.AnalysisId.IsNullOrEmpty()
                        ? new CalculationContext(CachePreference.DownloadIfOlder, null,
                            new Guid(m_definition.AnalysisId!)) { CalculationType = CalculationKind.CalculateToTarget }
                        : new CalculationContext(CachePreference.DownloadIfOlder);
                    // CancellationToken.None is passed because cancellation goes through Cancel,
                    // which calls CancelCalculation on the model.
                    await m_dataModel.CalculateAsync(context, CancellationToken.None).ConfigureAwait(true);
                }

                if (m_isCancelled) return;

                m_channelLocator!.SetDataModel(m_dataModel);
                AnalysisViewModel analysisViewModelNotNull;
                // A stored analysis id must still exist in the model, otherwise a user error is
                // raised, with extra advice for linked documents. Without an id, the locator's
                // default analysis is used.
                if (!m_definition.AnalysisId.IsNullOrEmpty()) {
                    if (!m_channelLocator.TryGetAnalysisViewModel(new Guid(m_definition.AnalysisId!), false,
                            out analysisViewModelNotNull!)) {
                        var message =
                            "The analysis seems to have been removed from the document.";
                        if (m_definition.IsLinked) {
                            message += "\r\nPlease consult the source document and also make sure any expected changes have been saved.";
                        }
                        throw new UserErrorException(message);
                    }
                } else {
                    analysisViewModelNotNull = m_channelLocator.GetAnalysisViewModel();
                }

                var result = m_dataModel.GetCalculationResult(analysisViewModelNotNull.AnalysisId!.Value);
                // A null result leaves both m_matrix and m_channels unset, yet the task is still
                // marked completed.
                if (result != null) {
                    if (m_definition.OutputSeriesType == AnalysisDataCapabilities.Matrix) {
                        m_matrix = result.MatrixResult;
                    } else {
                        // Every output type that is neither Matrix nor OrdinalSeries reads the
                        // time-series group.
                        var calculationResultGroup = m_definition.OutputSeriesType == AnalysisDataCapabilities.OrdinalSeries
                            ? result.OrdinalSeries
                            : result.TimeSeries;
                        var lists = result.Lists;
                        // ToDictionary throws ArgumentException if two channel results share an
                        // Id.
                        var dictionary = calculationResultGroup.ChannelCalculationResults.ToDictionary(
                            a => a.Id,
                            b => (IExcelOutputChannel)new ChannelCalculationResultWrapper(b,
                                TryGetList(result, b.ListId)));
                        var outputLines = new List<IExcelOutputChannel>();
                        // Output follows the order of the channel settings, not that of the
                        // calculation result. For example, settings A (included), a blank row, B
                        // (excluded) and C (included, missing, linked document) give the lines A,
                        // blank, and a not-found placeholder for C.
                        foreach (var channelSetting in m_definition.ChannelSettings) {
                            if (channelSetting.IsBlank) {
                                outputLines.Add(new BlankExcelOutputChannel());
                                continue;
                            }

                            if (dictionary.TryGetValue(channelSetting.Id, out var channel)) {
                                var series = channel.Series;
                                // A scale factor of 0 means no rescaling. Rescaling happens before
                                // the included check, so excluded channels are rescaled as well.
                                if (series != null && channelSetting.ScaleFactor != 0) {
                                    channel.Series = ProcessedCalculationTask.Rescale(series, channelSetting.ScaleFactor);
                                }

                                if (channelSetting.IsIncluded) {
                                    outputLines.Add(channel);
                                }
                            } else if (m_definition.IsLinked && channelSetting.IsIncluded) {
                                // An id that names a list rather than a channel is skipped without
                                // a placeholder.
                                var list = lists?.ListFromListId(channelSetting.Id);
                                if (list != null) {
                                    continue;
                                }

                                // The placeholder is built from the setting's id and a not-found
                                // message, so it keeps the missing channel's place in the output.
                                var deletedChannel =
                                    new ChannelCalculationResult(channelSetting.Id, channelSetting.Id, "Not found, removed from linked document", m_definition.OutputSeriesType == AnalysisDataCapabilities.OrdinalSeries).ToReadOnly();
                                outputLines.Add(new ChannelCalculationResultWrapper(deletedChannel, null));
                            }
                        }

                        m_channels = outputLines;
                    }
                }

                IsCompleted = true;
            } catch (Exception e) {
                // Errors are logged and rethrown to the caller.
                Logger.LogError(e, "Error performing Document calculations.");
                throw;
            } finally {
                // Runs on success, on failure and on every return inside the try. Clearing the
                // model, locator and loader means Start can run only once.
                OnTaskCompleted();
                m_dataModel = null;
                m_channelLocator = null;
                m_dataLoader = null;
            }
        }

        /// <summary>
        /// Loads the linked document into a freshly resolved model and marks it not dirty. When the
        /// file or its folder is missing, the user may pick another file, which is stored in the
        /// definition. Loading then retries recursively until it succeeds or the user declines, in
        /// which case null is returned. Other exceptions propagate.
        /// </summary>
        private async Task<ManuscriptDataModel?> LoadLinkedDataModel(Mri sourceDocumentMri)
        {
            TaskUtilities.VerifyAccess();
            try {
                var linkData = await m_dataLoader!.LoadDocument(sourceDocumentMri)!.ConfigureAwait(true);
                var model = m_resolver.Resolve<ManuscriptDataModel>();
                model.LoadFromData(linkData);
                model.IsManuscriptDirty = false;
                return model;
            } catch (FileNotFoundException ex) {
                var newMri = PromptForNewDocument(ex, sourceDocumentMri);
                if (newMri != null)
                {
                    return await LoadLinkedDataModel(newMri).ConfigureAwait(true);
                }
            } catch (DirectoryNotFoundException ex) {
                var newMri = PromptForNewDocument(ex, sourceDocumentMri);
                if (newMri != null)
                {
                    return await LoadLinkedDataModel(newMri).ConfigureAwait(true);
                }
            }

            return null;
        }

        /// <summary>
        /// Asks whether to open another document. On Yes and a chosen file, the new location is
        /// written into the definition and saved into the OLE object, so later runs use the new
        /// link. Returns null when the user answers No or picks nothing.
        /// </summary>
        private Mri? PromptForNewDocument(Exception e, Mri source) {
            var result = m_messageBox.ShowDialog(
                $"Unable to open '{source.FileNameWithoutExtension}' perhaps it has been moved/renamed or deleted.\r\n\r\nDo you want to open another document?",
                "Cannot open linked document", MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
            if (result == MessageBoxResult.Yes) {
                var mri = SelectSourceFile();
                if (mri != null) {
                    m_definition!.SourceDocumentMri = mri;
                    m_dataStore.SimpleSave((IOleObjectFacade)OleObject!, m_definition);
                    return mri;
                }
            }

            return null;
        }

        /// <summary>
        /// Shows a single-file open dialog filtered to the document extension and returns its
        /// result as is; PromptForNewDocument treats null as no choice.
        /// </summary>
        private Mri? SelectSourceFile() {
            return m_resolver.Resolve<IFileStoreController>()
                .ShowOpenSingleFileDialog(".mbnd", new[] {new DialogFilter("Quanovel documents", ".mbnd")}, false,
                    "Open", true);
        }

        /// <summary>
        /// Finds the list a channel refers to. Returns null for a null or empty list id, or when
        /// the result has no lists.
        /// </summary>
        private static ReadOnlyListChannelCalculationResult? TryGetList(
            ReadOnlyCalculationResult result,
            string? listId) {
            if (string.IsNullOrEmpty(listId)) {
                return null;
            }

            return result.Lists?.ListFromListId(listId);
        }

        /// <summary>
        /// Forwards model progress to the task's own progress property and event.
        /// </summary>
        private void CalculationsProgressChanged(object? sender,
            CalculateProgressChangedEventArgs e) {
            ProgressPercentage = e.ProgressPercentage;
            OnTaskProgressChanged(e.ProgressPercentage, e.UserState);
        }

        /// <summary>
        /// Removes both handlers from the model that raised the event, so a finished model no
        /// longer calls into this task.
        /// </summary>
        private void CalculationsCompleted(object? sender, AsyncCompletedEventArgs e) {
            var model = (ManuscriptDataModel)sender!;
            model.CalculationsCompleted -= CalculationsCompleted;
            model.CalculationsProgressChanged -= CalculationsProgressChanged;
        }

        /// <summary>
        /// Must run on the WPF application thread, since VerifyAccess throws otherwise. Repeated
        /// calls do nothing. If the model is not loaded yet, only the flag is set and Start stops
        /// at its next check.
        /// </summary>
        public override void Cancel() {
            Application.Current.VerifyAccess();
            if (m_isCancelled) {
                return;
            }

            m_isCancelled = true;
            m_dataModel?.CancelCalculation();
        }

        /// <summary>
        /// Releases held references after the base class has disposed.
        /// </summary>
        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
            if (disposing) {
                m_channels = null;
                m_definition = null;
                m_dataModel = null;
                m_matrix = null;
                m_formatter = null;
                m_channelLocator = null;
                m_titleGenerator = null;
                m_dataLoader = null;
            }
        }
    }
}
