/*
 * Drives a dialog for editing a document's series on top of the shared multiple-series editor
 * base. The constructor attaches the model to the view and lifts the primary-name length cap. The
 * caller then supplies the names already taken, and each candidate name is checked against that
 * set. InitalizeExistingNames must run before any name is checked, because IsNameUnique reads the
 * stored set without a null check.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen;
using ZallaRen.Analytics.Document;
using ZallaRen.Common;
using ZallaRen.Settings2;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Modules.SeriesEditor;
using ZallaRen.WpfClient.Utilities;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels
{

    public sealed class DocumentSeriesDialogViewModel : BaseMultipleSeriesEditor<IDialogView<DocumentSeriesDialogViewModel>>
    {
        #region Data members

        /// <summary>
        /// Holds the caller's set by reference, so later changes the caller makes to that same set
        /// affect the uniqueness check.
        /// </summary>
        private ISet<string> m_existingPrimaryNames;

        #endregion

        #region Constructors

        public DocumentSeriesDialogViewModel(
            IDialogView<DocumentSeriesDialogViewModel> view,
            IErrorSink errorSink,
            IClipboardToObservationTransformer observationTransformer, 
            IResolver resolver, 
            ISettingsRepository settingsRepository,
            IUndoManager undoManager,
            IShowHelpTopic showHelp,
            ISeriesListEmbeddedSeriesParser clipboardSeriesParser)
            : base(view, errorSink, observationTransformer, resolver, undoManager, clipboardSeriesParser, settingsRepository, nameof(DocumentSeriesDialogViewModel), showHelp,
                "editdocumentseries")
        {
            view.Model = this;
            // int.MaxValue leaves the primary name with no practical length limit.
            MaximumPrimaryNameLength = int.MaxValue;
        }

        #endregion

        public void InitalizeExistingNames(ISet<string> existingPrimaryNames)
        { 
            m_existingPrimaryNames = existingPrimaryNames;
        }

        #region Protected methods

        protected override string ProviderPrefix
        {
            get { return "ih:mb:doc:";}
        }

        #endregion

        #region Command Handlers

        protected override void ExecuteOkCommand(object commandParameter)
        {
            // OK does nothing beyond closing the view with true.
            View.Close(true);
        }

        #endregion

        protected override Task<bool> IsNameUnique(string name)
        {
            // A name is unique only when the set does not contain it, matched with the set's own
            // comparer. With {"GDP"}, "GDP" gives false and "CPI" gives true; the result is
            // wrapped in an already completed task.
            return Task.FromResult(!m_existingPrimaryNames.Contains(name));
        }
    }
}
