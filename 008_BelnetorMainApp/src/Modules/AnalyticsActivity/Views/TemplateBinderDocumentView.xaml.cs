/*
 * Code-behind that keeps its view model in the DataContext and sets ShowBinder from tree focus:
 * false when the analysis tree gains it, true when the overview tree does.
 */
using System.Windows;
using System.Windows.Controls;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.Views
{
	public partial class TemplateBinderDocumentView : IView<TemplateBinderDocumentViewModel>
	{
		public new TemplateBinderDocumentViewModel Model
		{
			get { return DataContext as TemplateBinderDocumentViewModel; }
			set { DataContext = value; }
		}

		public TemplateBinderDocumentView()
		{
			InitializeComponent();

			// Only gaining focus changes the flag; losing it leaves ShowBinder as it was.
			AnalysisTree.IsKeyboardFocusWithinChanged += delegate
			{
				if (Model != null && AnalysisTree.IsKeyboardFocusWithin)
				{
					Model.ShowBinder = false;
				}
			};

			OverviewTree.IsKeyboardFocusWithinChanged += delegate
			{
				if (Model != null && OverviewTree.IsKeyboardFocusWithin)
				{
					Model.ShowBinder = true;
				}
			};

			// The analysis picked in the tree becomes the output's selected analysis, whose
			// presentation the view shows.
			AnalysisTree.SelectedItemChanged += (sender, e) =>
			{
				// The pattern matches only an AnalysisViewModel with a non-null AnalysisId; any
				// other selection leaves the output unchanged.
				if (Model != null && e.NewValue is AnalysisViewModel { AnalysisId: { } id })
				{
					Model.Output.SelectedAnalysisId = id;
				}
			};
		}
	}
}
