/*
 * Shows a preview of a discontinued-entity result by loading the template named "Line chart" and
 * running a CreateOrReplaceCommand from the Browse activity's resolver once for each replacement
 * and once for each addition, each against the selected content. A replacement passes its key with
 * its single value, while an addition passes its key followed by all of its values. Errors raised
 * while loading the template or running the commands are sent to the error sink instead of being
 * thrown.
 */
using Belnetor.MainApp.Activities;
using ZallaRen;
using ZallaRen.CommunityToolkit;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Templates;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Modules.DiscontinuedEntities;

using System;
using System.Linq;


namespace Belnetor.MainApp.Modules.DiscontinuedEntities
{
   public sealed class DiscontinuedEntityPreviewer : IDiscontinuedEntityPreviewer
   {
      private readonly ITemplateReferenceCollectionSource m_referenceCollectionSource;

      private readonly IActivityManager m_manager;
      private readonly IErrorSink m_errorSink;

      public DiscontinuedEntityPreviewer(ITemplateReferenceCollectionSource referenceCollectionSource,
                                         IActivityManager manager, IErrorSink errorSink)
      {
         m_manager = manager;
         m_errorSink = errorSink;
         m_referenceCollectionSource = referenceCollectionSource;
      }

      #region IDiscontinuedEntityPreviewer implementation

      bool IDiscontinuedEntityPreviewer.CanPreview => true;

      /// <summary>
      /// This is async void, so callers cannot await it. The access check and the Browse lookup run
      /// before the try, so if there is no activity named "Browse", or more than one, the exception
      /// from Single does not reach the error sink.
      /// </summary>
      async void IDiscontinuedEntityPreviewer.ShowPreview(DiscontinuationEntityResult result)
      {
         TaskUtilities.VerifyAccess();

         var browseActivity = m_manager.Activities.Single(a => a.Name == "Browse");
         var browseResolver = browseActivity.Resolver;

         try
         {
            var context = new CalculationContext(default(CachePreference?), EntityDownloadReason.DiscontinuedEntityPreview, null);
            // ConfigureAwait(true) brings the loops below back to the calling thread, which
            // VerifyAccess above has checked.
            var (referenceAndDescription, _) = await m_referenceCollectionSource.GetTemplateByName("Line chart", context, null).ConfigureAwait(true);

            #pragma warning disable IDE0037 // Use inferred member name
            foreach (var replacement in result.Replacements)
            {
               // Each replacement becomes a two-element argument array of key and value, and its
               // command runs at once.
               browseResolver.Resolve<Modules.BrowseActivity.Actions.CreateOrReplaceCommand>(referenceAndDescription, new[] { replacement.Key, replacement.Value }).Execute(ZallaRen.Browse.Actions.ActionTarget.SelectedContent);
            }

            foreach (var addition in result.Additions)
            {
               // The key comes first, then every value of the addition; for example, key K with
               // values A and B gives the array [K, A, B].
               browseResolver.Resolve<Modules.BrowseActivity.Actions.CreateOrReplaceCommand>(referenceAndDescription, new[] { addition.Key }.Concat(addition.Value).ToArray()).Execute(ZallaRen.Browse.Actions.ActionTarget.SelectedContent);
            }
            #pragma warning restore IDE0037 // Use inferred member name
         }
         catch (Exception ex)
         {
            m_errorSink.ReportError(ex, "Failed to show preview.");
         }
      }

      #endregion
   }
}
