/*
 * Browse-activity document built on a template-based manuscript. Entities picked in the browser
 * can be added to the manuscript or replace its primary entity, but only when the template's
 * matcher accepts their meta attributes. Saving serializes a template-free copy, and renaming the
 * document also renames the manuscript data.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen;
using ZallaRen.Analytics.Document;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.FileStorage;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.ChartRendering;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.Sharing;
using ZallaRen.WpfClient.Modules.StyleSheet;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.Templates;
using Unity;

namespace Belnetor.MainApp.Modules.BrowseActivity
{
    public sealed class BrowseDocument : DataDocumentBase
    {
        public const string DocumentTypeName = "BrowseDocument";

        public BrowseDocument(
            IUnityContainer container,
            ManuscriptDataModel manuscriptDataModel,
            IUsageCounter usageCounter,
            IManuscriptViewModel manuscriptViewModel,
            ICommandBarService commandBarService,
            ILogger logger,
            IErrorSink errorSink,
            IStorageRepository storageRepository,
            IProgressTrackerController progressTracker,
            IStyleSheetController styleSheetController,
            ITemporaryFileManager temporaryFileManager,
            IShareData shareData,
            ImageGenerator imageGenerator)
            : base(container, manuscriptDataModel, manuscriptViewModel, commandBarService, usageCounter, logger, errorSink, storageRepository, progressTracker, styleSheetController, temporaryFileManager, shareData, imageGenerator)
        {
        }

        public override string DocumentType => DocumentTypeName;

        /// <summary>
        /// This must be set before CanAdd or CanReplaceWith is called, because both dereference its
        /// Definition.
        /// </summary>
        public TemplateReference TemplateReference { get; set; }

        /// <summary>
        /// Adding is allowed only if the template parameter accepts multiple entities and every
        /// collection matches. For an empty sequence, All returns true, so the result then depends
        /// on Multiple alone.
        /// </summary>
        public bool CanAdd(IEnumerable<MetaAttributeCollection> metaCollections)
        {
            return TemplateReference.Definition.Parameter.Multiple &&
                metaCollections.All(meta => TemplateReference.Definition.Matcher.DoMetaAttributesMatch(meta));
        }

        /// <summary>
        /// No matching is checked here; callers are expected to check CanAdd first. For each
        /// collection, the first "PrimName" value becomes a new template entity.
        /// </summary>
        public void Add(IEnumerable<MetaAttributeCollection> metaCollections)
        {
            foreach (var meta in metaCollections)
            {
                ManuscriptData.AddTemplateEntity(meta.GetFirstValue<string>("PrimName"));
            }
        }

        /// <summary>
        /// Replacement is allowed only for exactly one collection that the template matcher
        /// accepts. Two valid entities, for example, return false.
        /// </summary>
        public bool CanReplaceWith(IReadOnlyCollection<MetaAttributeCollection> metaCollections)
        {
            return metaCollections.Count == 1 &&
                TemplateReference.Definition.Matcher.DoMetaAttributesMatch(metaCollections.Single());
        }

        /// <summary>
        /// This relies on CanReplaceWith having passed, and uses only the first collection's
        /// "PrimName" value.
        /// </summary>
        public void ReplaceWith(IReadOnlyCollection<MetaAttributeCollection> metaCollections)
        {
            ManuscriptData.ChangePrimaryTemplateEntity(metaCollections.First().GetFirstValue<string>("PrimName"));
        }

        /// <summary>
        /// Delegates to the base Save with false as its flag argument.
        /// </summary>
        public Task SaveWithoutTemplate(Mri uriToSaveTo, CancellationToken cancellationToken)
        {
            return Save(uriToSaveTo, false, cancellationToken);
        }

        /// <summary>
        /// The data is copied without its template into a freshly resolved named model. The copy
        /// blocks behind a "Saving document" progress display, and only then is the copy
        /// serialized.
        /// </summary>
        protected override XDocument SaveToXmlDocument(bool? embedInHouseSeries)
        {
            var manuscriptDataModel = ((IResolver)Resolver).Resolve<ManuscriptDataModel>("TransientManuscriptDataModelName");
            // The copy uses CancellationToken.None, so it cannot be cancelled once saving starts.
            var task = ManuscriptData.CopyToWithoutTemplate(manuscriptDataModel, false, false, null, null, CancellationToken.None);
            ProgressTracker.Await(task, null, "Saving document");
            return manuscriptDataModel.SaveToXmlDocument(embedInHouseSeries);
        }

        /// <summary>
        /// The base handler runs first. After that, any change to Name is pushed to
        /// ManuscriptData.DocumentName so the two names stay in step.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.PropertyName == nameof(Name))
            {
                ManuscriptData.DocumentName = Name;
            }
        }
    }
}
