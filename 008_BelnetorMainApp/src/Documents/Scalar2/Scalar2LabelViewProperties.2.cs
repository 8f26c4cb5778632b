/*
 * A label whose own Label is null counts as unpinned and shows DefaultLabel; pinning copies
 * DefaultLabel into Label and unpinning clears it. Changes to either stored label are re-raised as
 * ActualLabel and IsPinned.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Scalar2;
using System.ComponentModel;

namespace Belnetor.MainApp.Documents.Scalar2
{
	public sealed class Scalar2LabelViewProperties : Scalar2Label
	{
		public string ActualLabel { get => Label ?? DefaultLabel; set => Label = value; }
		/// <summary>
		/// Example: with DefaultLabel "Mean" and Label null, ActualLabel is "Mean" and IsPinned is
		/// false; setting IsPinned true stores "Mean" in Label.
		/// </summary>
		public bool IsPinned { get => Label != null; set => Label = value ? DefaultLabel : null; }

		protected override void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
			if (e.PropertyName == "Label" || e.PropertyName == "DefaultLabel")
			{
				OnPropertyChanged("ActualLabel");
				OnPropertyChanged("IsPinned");
			}
		}
	}
}
