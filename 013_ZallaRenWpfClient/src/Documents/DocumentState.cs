/*
 * The stages a document goes through as it loads, starting at Default.
 */
namespace ZallaRen.WpfClient.Documents
{
	public enum DocumentState
	{
		Default,
		Loading,
		Ready,
		Error,
	}
}
