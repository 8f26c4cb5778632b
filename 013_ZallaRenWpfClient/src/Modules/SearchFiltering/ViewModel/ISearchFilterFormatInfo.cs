/*
 * Layout hints for a search filter: whether to hide its options, a WPF Dock side, and whether it
 * is shown as a group.
 */
using System.Windows.Controls;

namespace ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel
{
	public interface ISearchFilterFormatInfo
	{
		bool HideFilterOptions { get; }
		Dock Docking { get; }
		bool ShowAsGroup { get; }
	}
}
