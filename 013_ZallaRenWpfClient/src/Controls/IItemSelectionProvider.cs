/*
 * Raises SelectionChanged with SelectedListViewItemEventArgs.
 */
using System;

namespace ZallaRen.WpfClient.Controls;

public interface IItemSelectionProvider
{
	event EventHandler<SelectedListViewItemEventArgs> SelectionChanged;
}
