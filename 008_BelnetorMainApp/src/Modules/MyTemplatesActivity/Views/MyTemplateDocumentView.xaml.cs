/*
 * Code-behind that keeps the document view model in step with keyboard focus and tree selection.
 * Focus entering the analysis tree hides the binder, and focus entering the overview tree shows
 * it. Because focus leaving a tree is ignored, the binder keeps its last state. Picking an
 * analysis sets the output's selected analysis.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Modules.MyTemplatesActivity.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Belnetor.MainApp.Modules.MyTemplatesActivity.Views
{
    /// <summary>
    /// Interaction logic for MyTemplateDocumentView.xaml
    /// </summary>
    public partial class MyTemplateDocumentView : UserControl, IView<MyTemplateDocumentViewModel>
    {
        public MyTemplateDocumentView()
        {
            InitializeComponent();

            AnalysisTree.IsKeyboardFocusWithinChanged += (sender, e) =>
            {
                if (Model is not null && AnalysisTree.IsKeyboardFocusWithin)
                {
                    Model.ShowBinder = false;
                }
            };

            OverviewTree.IsKeyboardFocusWithinChanged += (sender, e) =>
            {
                if (Model is not null && OverviewTree.IsKeyboardFocusWithin)
                {
                    Model.ShowBinder = true;
                }
            };

            // The analysis picked in the tree becomes the output's selected analysis, whose
            // presentation the view shows and which the document's commands act on.
            AnalysisTree.SelectedItemChanged += (sender, e) =>
            {
                // The property pattern matches only an AnalysisViewModel whose AnalysisId is not
                // null. Any other selected item leaves the selection unchanged.
                if (Model is not null && e.NewValue is AnalysisViewModel { AnalysisId: { } id })
                {
                    Model.Output.SelectedAnalysisId = id;
                }
            };
        }

        /// <summary>
        /// Model wraps DataContext. It is null until a view model is assigned, which is why the
        /// handlers check it, and the cast throws if DataContext holds another type.
        /// </summary>
        public MyTemplateDocumentViewModel Model
        {
            get => (MyTemplateDocumentViewModel)this.DataContext;
            set => this.DataContext = value;
        }
    }
}
