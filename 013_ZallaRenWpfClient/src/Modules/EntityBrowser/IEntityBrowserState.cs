/*
 * Series list state, plus the selected node, the tree's grid height and a version number.
 */
using System;
using System.Windows;

namespace ZallaRen.WpfClient.Modules.EntityBrowser {
	public interface IEntityBrowserState : ISeriesListState {
		String SelectedNode { get; set; }

		GridLength TreeHeight { get; set; }
		Int32 Version { get; set; }
	}
}
