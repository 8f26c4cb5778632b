namespace ZallaRen.WpfClient.Modules.DiscontinuedEntities
{
	/// <summary>
	/// Provides preview of replaced data within the document.
	/// </summary>
	public interface IDiscontinuedEntityPreviewer
	{
		/// <summary>
		/// Gets whether the component provides the preview feature.
		/// </summary>
		bool CanPreview { get; }

		/// <summary>
		/// Shows the preview.
		/// </summary>
		/// <param name="result">Result of the preview.</param>
		void ShowPreview(DiscontinuationEntityResult result);
	}
}
