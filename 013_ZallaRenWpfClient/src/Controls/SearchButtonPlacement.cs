/*
 * Where a search button sits, or None; Left is the zero default.
 */
namespace ZallaRen.WpfClient.Controls;

public enum SearchButtonPlacement
{
	Left,
	Right,
	None
}
