/*
 * Tree list item that reports through IsDummyNode whether it is a dummy node; it uses a
 * block-scoped namespace.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Telerik.Windows.Controls;
using VisualTreeHelper = System.Windows.Media.VisualTreeHelper;
using System.Windows.Media;
using Telerik.Windows.Data;
using Telerik.Windows.Controls.TreeList;




namespace ZallaRen.WpfClient.Controls
{
	public interface ITreeListViewItemDummy
	{
		bool IsDummyNode { get; }
	}
}
