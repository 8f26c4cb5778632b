/*
 * Sets the view model's ShowBinder flag according to which of two trees holds keyboard focus, and
 * exposes DataContext as the typed view model.
 */
using System.Windows.Controls;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.Views {
    /// <summary>
    /// Interaction logic for TemplateBinderDocumentView.xaml
    /// </summary>
    public partial class TemplateBinderDocumentView : UserControl, ZallaRen.WpfClient.IView<ViewModels.TemplateBinderDocumentViewModel> {
        public TemplateBinderDocumentView() {
            InitializeComponent();
            // Focus entering the analysis tree hides the binder, and entering the overview tree
            // shows it; losing focus fires too but is ignored, so the flag keeps its last value.
            this.AnalysisTree.IsKeyboardFocusWithinChanged += (sender, e) => {
                if (Model != null && AnalysisTree.IsKeyboardFocusWithin) {
                    Model.ShowBinder = false;
                }
            };

            this.OverviewTree.IsKeyboardFocusWithinChanged += (sender, e) => {
                if (Model != null && OverviewTree.IsKeyboardFocusWithin) {
                    Model.ShowBinder = true;
                }
            };
        }

        public ViewModels.TemplateBinderDocumentViewModel Model {
            // Yields null when DataContext is unset or of another type, which the handlers' null
            // checks cover.
            get => DataContext as ViewModels.TemplateBinderDocumentViewModel;
            set => DataContext = value;
        }
    }
}
