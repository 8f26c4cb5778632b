using ZallaRen.AnalyticsProperties.Variables;

namespace ZallaRen.AnalyticsProperties.Analyses
{
	/// <summary>
	/// Defines presentation properties
	/// </summary>
	public interface IChartPresentation
	{
		/// <summary>
		/// The series ids
		/// </summary>
		NestedItems<ActivatableVariable> ActivatedVariableIds { get; }
		
		/// <summary>
		/// Save all proeprties
		/// </summary>
		bool SaveAllProperties { get; set; }

		/// <summary>
		/// The document variables by id
		/// </summary>
		System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> VariableLookup { get; set; }
	}
}
