/*
 * Opens a set of binder (.mbndp) and analytics files without showing them in the document list,
 * together with the analytics documents each binder references. It hands them to a region-change
 * controller and then saves them either in place or as renamed copies in a chosen folder.
 * ChangeRegion gets a document factory from the Analytics activity, then passes the controller a
 * loading task and a save callback that share one cancellation token. Loading runs through a
 * dataflow pipeline scheduled on the foreground thread. Copy-saving writes analytics documents
 * before binders, so each binder can point its references at the new copies.
 */
using ZallaRen;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Binder;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Modules.Binder;
using ZallaRen.WpfClient.Modules.Binder.ViewModels;
using ZallaRen.WpfClient.Modules.FileStore.ViewModels;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using System.Xml.Linq;

namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
    public sealed class MultipleDocumentsChangeRegionHelper : IMultipleDocumentsChangeRegionHelper
    {
        private readonly IActivityManager m_activityManager;
        private readonly IStorageRepository m_storageRepository;
        private readonly IConverter m_converter;
        private readonly IUsageCounter m_usageCounter;
        private readonly IErrorSink m_errorSink;
        private readonly IForeground m_foreground;
        private readonly IResolver m_resolver;
        private readonly ChangeDocumentRegionController m_controller;

        public MultipleDocumentsChangeRegionHelper(IActivityManager activityManager, IStorageRepository storageRepository, IConverter converter, IUsageCounter usageCounter, IErrorSink errorSink, IForeground foreground, IResolver resolver, ChangeDocumentRegionController controller)
        {
            m_activityManager = activityManager;
            m_storageRepository = storageRepository;
            m_converter = converter;
            m_usageCounter = usageCounter;
            m_errorSink = errorSink;
            m_foreground = foreground;
            m_resolver = resolver;
            m_controller = controller;
        }

        /// <summary>
        /// Returns false when no activity named "Analytics" exists or its resolver yields no
        /// IDocumentFactory; otherwise returns whatever the controller's Show returns. With
        /// duplicate set, a destination view model is resolved with the token source and given to
        /// the controller; without it, null is passed.
        /// </summary>
        public bool? ChangeRegion(IList<Mri> files, bool duplicate)
        {
            // The same source goes to the controller, and its token goes to both loading and
            // saving.
            var cts = new CancellationTokenSource();
            var factory = m_activityManager.Activities.FirstOrDefault(x => x.Name == "Analytics")?.Resolver?.Resolve<IDocumentFactory>();
            if (factory == null)
                return false;

            // The callback's second argument becomes the destination for SaveDocuments; when it is
            // null, every document is saved in place.
            return m_controller.Show(LoadDocuments(files, factory, cts.Token), (l, d) => SaveDocuments(l, cts.Token, d), cts, duplicate ? m_resolver.Resolve<MultipleDocumentsChangeRegionDestinationViewModel>(cts) : null);
        }

        /// <summary>
        /// Returns every successfully opened binder and analytics document, sorted by file name. A
        /// FileNotFoundException drops that file after disposing its document; any other exception
        /// from opening is not caught here.
        /// </summary>
        private async Task<IReadOnlyList<IFileDocument>> LoadDocuments(IEnumerable<Mri> paths, IDocumentFactory documentFactory, CancellationToken token)
        {
            var documents = new List<IFileDocument>();

            // A document is added to the shared list only after Open succeeds; a missing file
            // yields null so the next block can skip it.
            async Task<PreviewBinderDocument?> MapBinderSource(Mri path)
            {
                TaskUtilities.VerifyAccess();
                var document = documentFactory.Create<PreviewBinderDocument>();
                document.ShowInDocumentList = false;
                try
                {
                    await document.Open(path, token).ConfigureAwait(true);
                }
                catch (FileNotFoundException)
                {
                    document.Dispose();
                    return null;
                }
                documents.Add(document);
                return document;
            }

            // Every block that touches documents or seenDocuments runs on the foreground
            // scheduler, so the unbounded parallelism (-1) only interleaves awaits on one thread
            // rather than racing on the list.
            var openBinderBlock = new TransformBlock<Mri, PreviewBinderDocument>(MapBinderSource, new ExecutionDataflowBlockOptions { TaskScheduler = m_foreground.TaskScheduler, MaxDegreeOfParallelism = -1, SingleProducerConstrained = true });
            // Fans each binder out into the file paths of its presentation items. A null binder
            // gives a null model, and GatherBinderDocumentPaths yields nothing for it.
            var openBinderAnalyticsBlock = new TransformManyBlock<PreviewBinderDocument, Mri>(binder => GatherBinderDocumentPaths(binder?.Model).Select(t => t.Item2), new ExecutionDataflowBlockOptions { MaxDegreeOfParallelism = -1, SingleProducerConstrained = true });

            // Deduplicates analytics paths. If x is passed directly and is also referenced by one
            // or two binders, only the first arrival opens it; later ones return null.
            HashSet<Mri> seenDocuments = new HashSet<Mri>();
            async Task<AnalyticsDocument?> MapAnalyticsSource(Mri path)
            {
                TaskUtilities.VerifyAccess();
                if (!seenDocuments.Add(path))
                    return null;
                var document = documentFactory.Create<AnalyticsDocument>();
                document.ShowInDocumentList = false;
                try
                {
                    await document.Open(path, token).ConfigureAwait(true);
                }
                catch (FileNotFoundException)
                {
                    document.Dispose();
                    return null;
                }
                documents.Add(document);
                return document;
            }

            // Has no SingleProducerConstrained option because it receives posts from the loop
            // below as well as from the binder fan-out block.
            var openAnalyticsBlock = new TransformBlock<Mri, AnalyticsDocument?>(MapAnalyticsSource, new ExecutionDataflowBlockOptions { TaskScheduler = m_foreground.TaskScheduler, MaxDegreeOfParallelism = -1 });
            // Null entries (duplicates and missing files) complete immediately instead of being
            // announced.
            Func<AnalyticsDocument?, Task> announce = doc => doc?.AnnounceAsync(CachePreference.DownloadIfExpired, token) ?? Task.CompletedTask;
            var announceAnalyticsBlock = new ActionBlock<AnalyticsDocument?>(announce, new ExecutionDataflowBlockOptions { TaskScheduler = m_foreground.TaskScheduler, MaxDegreeOfParallelism = -1, SingleProducerConstrained = true });

            //Link it up
            openBinderBlock.LinkTo(openBinderAnalyticsBlock, new DataflowLinkOptions { PropagateCompletion = true });
            // Completion is not propagated here, because openAnalyticsBlock also takes direct
            // posts. It is completed explicitly, only after the binder branch has finished feeding
            // it.
            openBinderAnalyticsBlock.LinkTo(openAnalyticsBlock);
            // If opening an analytics file throws, the fan-out block is faulted too, so the await
            // on its completion throws instead of waiting on output the faulted block will no
            // longer accept.
            openAnalyticsBlock.Completion.ContinueWith(t => ((IDataflowBlock)openBinderAnalyticsBlock).Fault(t.Exception!), CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.Default);
            openAnalyticsBlock.LinkTo(announceAnalyticsBlock, new DataflowLinkOptions { PropagateCompletion = true });

            foreach (Mri item in paths)
            {
                // Plain, case-sensitive string comparison of the extension; every other file goes
                // straight to the analytics block.
                if (item.FileExtension == ".mbndp")
                {
                    openBinderBlock.Post(item);
                    continue;
                }
                openAnalyticsBlock.Post(item);
            }

            // The order matters: openAnalyticsBlock may be completed only once no binder can post
            // more paths into it, and the announcements are awaited last.
            openBinderBlock.Complete();
            await openBinderAnalyticsBlock.Completion.ConfigureAwait(false);
            openAnalyticsBlock.Complete();
            await announceAnalyticsBlock.Completion.ConfigureAwait(false);

            // Current-culture, case-sensitive order; documents with a null path compare as null
            // names.
            documents.Sort((x, y) => string.Compare(x.Path?.FileName, y.Path?.FileName, false, System.Globalization.CultureInfo.CurrentCulture));

            return documents;
        }

        /// <summary>
        /// In-place saving calls Save on each document synchronously and does not observe the
        /// token. The copy path uses the destination's output names and selected directory.
        /// </summary>
        private Task SaveDocuments(IEnumerable<IFileDocument> documents, CancellationToken token, MultipleDocumentsChangeRegionDestinationViewModel? destinationViewModel = null)
        {
            TaskUtilities.VerifyAccess();
            if (destinationViewModel == null)
            {
                documents.ForEach(d => d.Save());
                return Task.CompletedTask;
            }
            return InternalSaveDocuments(documents, destinationViewModel.OutputNames, destinationViewModel.SelectedDirectory?.DirectoryItem.Path, token);
        }

        /// <summary>
        /// Names pair with documents by position via ZipSafe. OrderBy puts non-binders first (false
        /// sorts before true), so pathToDocument is filled before any binder is saved.
        /// </summary>
        private async Task InternalSaveDocuments(IEnumerable<IFileDocument> documents, IList<string> outputNames, Mri folder, CancellationToken token)
        {
            TaskUtilities.VerifyAccess();
            // Save documents
            Dictionary<Mri, IFileDocument> pathToDocument = new Dictionary<Mri, IFileDocument>();
            foreach ((IFileDocument document, string saveName) in documents.ZipSafe(outputNames, (d, n) => (d, n)).OrderBy(x => x.d is PreviewBinderDocument))
            {
                // Collision naming: if "Report" already exists, the copy tries "Report (1)", then
                // "Report (2)", and so on, keeping the source extension.
                var copyIndex = 1;
                Mri copyPath = folder.Combine(saveName + document.Path.FileExtension);
                while (await m_storageRepository.Exists(copyPath, token).ConfigureAwait(true))
                {
                    var newsaveName = FormattableString.Invariant($"{saveName} ({copyIndex++})");
                    copyPath = folder.Combine(newsaveName + document.Path.FileExtension);
                }

                if (document is PreviewBinderDocument binderDocument)
                {
                    await SaveBinder(binderDocument, copyPath, pathToDocument).ConfigureAwait(true);
                }
                else
                {
                    // The document is keyed by its path before the save, which changes
                    // document.Path to the copy. Binders look documents up by the path they
                    // originally referenced.
                    pathToDocument[document.Path] = document;
                    await ((DataDocumentBase)document).Save(copyPath, null, token).ConfigureAwait(true);
                }
            }
        }

        /// <summary>
        /// Serializes the binder into memory with references rewritten to the copied documents,
        /// regenerates its thumbnail and writes the file. Only after the write does the view model
        /// point at the new path.
        /// </summary>
        private async Task SaveBinder(PreviewBinderDocument binder, Mri path, IDictionary<Mri, IFileDocument> pathToDocument)
        {
            TaskUtilities.VerifyAccess();
            var binderViewModel = binder.Model;
            using (var stream = new MemoryStream())
            {
                // Triples of (item id, originally referenced path, copied document); references
                // whose documents were not copied in this run are dropped.
                var binderRealPaths = GatherBinderDocumentPaths(binderViewModel).Select(p => (p.Item1, p.Item2, pathToDocument.TryGetValue(p.Item2, out var d) ? d : null)).Where(t => t.Item3 != null).ToList();
                ////Create new identification dictionaries
                var pathtoId = binderRealPaths.Where(x => x.Item3 != null && x.Item3.Path != null).ToDictionary(x => x.Item1, x => x.Item3.Path);
                // The same new paths, without the item ids, passed to the model's Save alongside
                // the id map.
                var validPaths = new HashSet<Mri>(binderRealPaths.Where(x => x.Item3 != null && x.Item3.Path != null).Select(x => x.Item3?.Path).WhereNotNull());
                var files = Array.Empty<string>();
                var viewProperties = new Dictionary<string, XElement>();
                binderViewModel.Save(stream, pathtoId, validPaths, files, viewProperties);

                //Generate new thumbnail, no longer can just copy because of "Changed data indicators"
                BinderViewProperties binderViewProperties = binder.Resolver.Resolve<BinderViewProperties>();
                BinderItemPropertiesBase? thumbnailPresentation = binderViewProperties.Channels.ItemsWhenPaging().FirstOrDefault();
                // Several items may reference one file, so grouping keeps the first document for
                // each original path.
                PairPresentationsWithDocuments(thumbnailPresentation, binderRealPaths.GroupBy(t => t.Item2).ToDictionary(g => g.Key, g => g.First().Item3));
                // Metadata is taken from the original binder file, with its created and modified
                // dates cleared and the thumbnail replaced by a new one.
                FileMetadata metadata = (await m_storageRepository.LoadMetadata(binder.Path.Yield(), CachePreference.DownloadIfExpired).Single().ConfigureAwait(true)) with
                {
                    Created = null,
                    LastModified = null,
                    Thumbnail = BinderThumbnailGenerator.GenerateThumbnail(thumbnailPresentation, m_usageCounter, m_errorSink),
                };

                // Write to disk
                await m_storageRepository.WriteFile(path, stream.GetBuffer(), (int)stream.Length, metadata, false, CancellationToken.None).ConfigureAwait(true);
                binderViewModel.Source = path;
            }
        }

        /// <summary>
        /// Walks pages recursively. A presentation whose ActualDocumentPath is a key gets that
        /// document; other presentations stay unchanged.
        /// </summary>
        public static void PairPresentationsWithDocuments(BinderItemPropertiesBase? item, IDictionary<Mri, IFileDocument> oldPathToDocument)
        {
            if (item is PageViewProperties page)
            {
                page.Channels.ForEach(d => PairPresentationsWithDocuments(d, oldPathToDocument));
            }
            else if (item is PresentationViewProperties presentation && oldPathToDocument.TryGetValue(presentation.ActualDocumentPath, out IFileDocument newDoc))
            {
                presentation.Document = newDoc;
            }
        }

        /// <summary>
        /// Yields (item id, path) for presentation items at any depth of the binder's channel tree;
        /// items with neither path property yield nothing.
        /// </summary>
        private IEnumerable<(string, Mri)> GatherBinderDocumentPaths(BinderViewModel? model)
        {
            if (model == null)
                yield break;
            AnalysisProperties properties = model.DataModel.GetPropertiesSnapshot().AsAnalysisProperties();
            foreach (var channel in ((ManuscriptPropertiesBase)properties).Channels.SelectRecursive(c => ((ManuscriptPropertiesBase)c).Channels))
            {
                // Only Presentation items refer to other files. DocumentPath2 takes precedence
                // over the older DocumentPath property.
                if (((ManuscriptPropertiesBase)channel).GetProperty<BinderItemType>("ItemType", default(BinderItemType), m_converter) == BinderItemType.Presentation)
                {
                    string id = channel.Id;
                    if (((ManuscriptPropertiesBase)channel).TryGetProperty<string>("DocumentPath2", m_converter, out var documentPath2))
                        yield return (id, new Mri(documentPath2));
                    else
                if (((ManuscriptPropertiesBase)channel).TryGetProperty<string>("DocumentPath", m_converter, out var primitive))
                        yield return (id, new Mri(primitive, false));
                }
            }

        }
    }
}
