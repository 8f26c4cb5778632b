/*
 * Acts as the view model of a template binder document, holding the binder, its properties,
 * selection, activity, template picker and output for the view to bind to. The constructor selects
 * the first channel and then binds the view. ShowBinder switches between the binder and the
 * analyses. Turning it off clears the channel selection, and turning it on deselects the current
 * analysis. Either way the new value is copied to the document.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Modules.Binder.ViewModels;
using ZallaRen.WpfClient.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Linq;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels
{
    public sealed partial class TemplateBinderDocumentViewModel : ViewModel<IView<TemplateBinderDocumentViewModel>>, IDocumentViewModel, IHeaderInfoProvider<DocumentHeaderInfo>
    {
        private readonly TemplateBinderDocument m_document;

        public TemplateBinderDocumentViewModel(
            IView<TemplateBinderDocumentViewModel> view,
            TemplateBinderDocument document,
            BinderViewModel binderViewModel,
            BinderViewProperties properties,
            BinderSelectionViewModel selection,
            Activity activity,
            Lazy<SelectTemplateViewModel> selectTemplate,
            IAnalyticsDocumentState state,
            IManuscriptViewModel output)
            : base(view)
        {
            // The same document is kept as IDocument for the interface and as
            // TemplateBinderDocument for setting ShowBinder.
            Document = m_document = document;
            BinderViewModel = binderViewModel;
            Properties = properties;
            Selection = selection;
            Activity = activity;
            SelectTemplate = selectTemplate;
            State = state;
            // The cast throws InvalidCastException if output is any other IManuscriptViewModel
            // implementation.
            Output = (ManuscriptViewModel)output;

            // With no channels, FirstOrDefault leaves the selection null.
            Selection.SelectedItem = Properties.Channels.FirstOrDefault();
            // The view is bound to this model once its state is set.
            view.Model = this;
        }

        public ManuscriptViewModel Output { get; }
        public Lazy<SelectTemplateViewModel> SelectTemplate { get; }
        public IDocument Document { get; }
        public BinderViewModel BinderViewModel { get; }
        public BinderViewProperties Properties { get; }
        public BinderSelectionViewModel Selection { get; }

        /// <summary>
        /// A new header object is built on every read.
        /// </summary>
        public DocumentHeaderInfo HeaderInfo => new DocumentHeaderInfo("Quick view");

        public Activity Activity { get; }
        public IAnalyticsDocumentState State { get; }
        /// <summary>
        /// Exposes the view as object through the explicit interface implementation.
        /// </summary>
        object IDocumentViewModel.View => View;

        [ObservableProperty]
        private bool _ShowBinder = true;

        [ObservableProperty]
        private AnalysisViewModel? _SelectedAnalysis;

        partial void OnShowBinderChanged(bool value)
        {
            if (value == false)
            {
                Selection.SelectedItem = null;
            }
            else if (SelectedAnalysis != null)
            {
                SelectedAnalysis.IsSelected = false;
            }

            m_document.ShowBinder = value;
        }
    }
}
