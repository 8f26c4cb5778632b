/*
 * Shows a preview of a discontinuation result by running the Browse activity's create-or-replace
 * command once for each replacement pair, using the template named "Line chart". The template
 * lookup is awaited with the UI context kept, so the commands run back on the calling thread. Any
 * exception from the lookup or from a command is sent to the error sink rather than leaving the
 * async void method.
 */
using System;
using System.Linq;
using ZallaRen.Common;
using ZallaRen.Templates;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Modules.DiscontinuedEntities;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Modules.BrowseActivity.Actions;

namespace Belnetor.MainApp.Modules.DiscontinuedEntities
{
    public sealed class DiscontinuedEntityPreviewer : IDiscontinuedEntityPreviewer
    {
        private readonly ITemplateReferenceCollectionSource m_referenceCollectionSource;
        private readonly IActivityManager m_manager;
        private readonly IErrorSink m_errorSink;


        public DiscontinuedEntityPreviewer(ITemplateReferenceCollectionSource referenceCollectionSource, IActivityManager manager, IErrorSink errorSink)
        {
            m_manager = manager;
            m_errorSink = errorSink;
            m_referenceCollectionSource = referenceCollectionSource;
        }

        /// <summary>
        /// Always reports that a preview can be shown; there is no per-result check.
        /// </summary>
        bool IDiscontinuedEntityPreviewer.CanPreview => true;


        async void IDiscontinuedEntityPreviewer.ShowPreview(DiscontinuationEntityResult result)
        {
            TaskUtilities.VerifyAccess();
            // Single throws when there is no activity named "Browse" or more than one. It runs
            // before the try block, so that exception is not passed to the error sink.
            var browseActivity = m_manager.Activities.Single(a => a.Name == "Browse");
            var browseResolver = browseActivity.Resolver;

            try
            {
                var (template, _) = await m_referenceCollectionSource.GetTemplateByName("Line chart").ConfigureAwait(true);
                foreach(var replacement in result.Replacements)
                {
                    // Each replacement's key and value go to the command as a two-element argument
                    // array with the same template. The commands run one after another against the
                    // current target.
                    browseResolver.Resolve<CreateOrReplaceCommand>(template, new[] { replacement.Key, replacement.Value }).Execute(ZallaRen.Browse.Actions.ActionTarget.Current);
                }
            }
            catch(Exception ex)
            {
                m_errorSink.ReportError(ex, "Failed to show preview.");
            }
        }
    }
}
