using System.Linq;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.ViewModels;
using System.Windows;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels
{
	/// <summary>
	/// Dialog window view model for the data terms feature.
	/// </summary>
	public partial class CheckDataTermsViewModel : WindowViewModelBase<IDialogView<CheckDataTermsViewModel>>
	{
		/// <summary>
		/// Creates a new data terms dialog window view model.
		/// </summary>
		public CheckDataTermsViewModel(IDialogView<CheckDataTermsViewModel> view) : base(view, nameof(CheckDataTermsViewModel))
		{
			((IView<CheckDataTermsViewModel>)view).Model = this;
		}

		/// <summary>
		/// Initializes the view model with data terms that summarize all statutory and
		/// license restrictions of the data.
		/// </summary>
		public void Initialize(DataTermsCollection dataTerms)
		{
			// Raising Summary here matters because Summary is computed and has no notification of
			// its own.
			DataTermsCollection = dataTerms;
			OnPropertyChanged(nameof(DataTermsCollection));
			OnPropertyChanged(nameof(Summary));
		}

		/// <summary>
		/// Generates summary object based on Data Terms.
		/// </summary>
		/// This extracts only summary terms of the original Data Terms.
		public string GenerateSummary()
		{
			// Before Initialize there is nothing to summarize, so bindings receive null.
			if (DataTermsCollection is null)
			{
				return null;
			}

			if (DataTermsCollection.TermsSummary.Any())
			{
				// Each summary term goes on its own line.
				return string.Join("\n", DataTermsCollection.TermsSummary);
			}
			else
			{
				// A loaded collection with an empty summary gets this message rather than blank
				// text.
				return "There are no known extra terms and conditions for this chart";
			}
		}

		/// <summary>
		/// Summary of the terms
		/// </summary>
		public string Summary => GenerateSummary();

		/// <summary>
		/// Data Terms associated with all series. This DataTermsCollection will be used to populate
		/// the in-code documentation tooltip of a dsc file.
		/// </summary>
		public DataTermsCollection DataTermsCollection
		{
			get;
			private set;
		}

		/// <summary>
		/// Underlying window.
		/// </summary>
		public Window Window => (Window)View;
	}
}
