/*
 * Holds the maximum number of style sheets in a list.
 */
namespace ZallaRen.WpfClient.Modules.StyleSheet
{
	public interface IStyleSheetSettings
	{
		int MaxNumberOfStyleSheetsInList { get; }
	}
}
