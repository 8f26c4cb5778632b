/*
 * Previews discontinued entities by running a line chart command in the browse activity. It finds
 * the activity named Browse, takes a CreateOrReplaceCommand from that activity's resolver, loads
 * the Line chart template, and runs the command once for each replacement pair.
 */
using Belnetor.MainApp.Activities;
using ZallaRen.Browse.Actions;
using ZallaRen.Communication.Download;
using ZallaRen.Logging;
using ZallaRen.Templates;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Splash;
using Belnetor.MainApp.Modules.BrowseActivity.Actions;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Modules.DiscontinuedEntities;
using ZallaRen.WpfClient.Modules.DiscontinuedEntities.ViewModels;
using JetBrains.Annotations;

namespace Belnetor.MainApp.Modules.BrowseActivity
{
    [UsedImplicitly]
    public sealed class DiscontinuedEntityPreviewer : IDiscontinuedEntityPreviewer
    {
        private readonly ITemplateReferenceCollectionSource m_referenceCollectionSource;
        private readonly IActivityManager m_manager;

        public DiscontinuedEntityPreviewer(ITemplateReferenceCollectionSource referenceCollectionSource, IActivityManager manager)
        {
            m_manager = manager;
            m_referenceCollectionSource = referenceCollectionSource;
        }

        async void IDiscontinuedEntityPreviewer.ShowPreview(DiscontinuationEntityResult result)
        {
            // Single throws when no activity, or more than one, is named Browse.
            var browseActivity = m_manager.Activities.Single(a => a.Name == "Browse");
            var r = browseActivity.Resolver;
            var command = r.Resolve<CreateOrReplaceCommand>();
            // Awaiting on the captured context keeps the loop below on the UI thread.
            var template = await m_referenceCollectionSource.GetTemplateByName("Line chart");
            foreach (var p in result.Replacements)
            {
                // The same command instance is reinitialized for each pair and receives the
                // replacement's key and value together as a two-element array.
                command.Initialize(template, new[] { p.Key, p.Value }).Execute(ActionTarget.Target);
            }
        }
    }
}
