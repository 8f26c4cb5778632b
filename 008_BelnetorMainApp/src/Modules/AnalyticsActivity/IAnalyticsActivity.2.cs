using ZallaRen.Analytics.Document;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Modules.AutoRecovery;
using Belnetor.MainApp.Documents;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
    /// <summary>
    /// Extends an <see cref="IDocumentActivity"/> to add abilities that are specific to analytics activities.
    /// </summary>
    public interface IAnalyticsActivity : IDocumentActivity, IAutoSaver
    {
        /// <summary>
        /// Whether to minimze the analysis tree. Set at restore.
        /// </summary>
        bool IsAnalysisTreeCollapsed
        {
            // Restored from saved state when the activity is restored.
            get;
            set;
        }

        /// <summary>
        /// isDirty marks the new document as unsaved from the start.
        /// </summary>
        Task CreateNew(IEnumerable<IEntityIdentifier> primNames, bool isDirty, CancellationToken cancellationToken);

        /// <summary>
        /// vintage is null when no vintage applies; originalName keeps the name the macro had
        /// before this one.
        /// </summary>
        void CreateNewFromMacro(ManuscriptDataModel model, string name, string originalName, AnalyticsDocument source, DateTimeOffset? vintage);

        /// <summary>
        /// Closes the document without the usual close checks.
        /// </summary>
        void ForceCloseDocument(IDocument document);
    }
}
