namespace ZallaRen.WpfClient.Chart {
	public interface IChartView {
		/// <summary>
		/// Returns whether a matching element was found and selected.
		/// </summary>
		bool SelectElement(object viewModel);

		/// <summary>
		/// find ornament with the matching id and select and give it focus
		/// </summary>
		bool SelectOrnament(string ornamentId);
	}
}
