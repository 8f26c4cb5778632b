using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.CrossSection
{
	/// <summary>
	/// Structure used for reporting calculation results from cross section operations.
	/// </summary>
	public class CrossSectionCalculationResult
	{
		/// <summary>
		/// Gets or sets the calculated output series.
		/// </summary>
		public Series Series { get; set; }

		/// <summary>
		/// Gets or sets the error message for errors that occured during calculation.
		/// </summary>
		public string ErrorMessage { get; set; }

		/// <summary>
		/// Gets a value indicating whether there was an error in calculating the cross section result.
		/// </summary>
		public bool HasError => this.ErrorMessage != null;
	}
}
