/*
 * Saved file store layout: selected folder, sort column, sort direction as an integer, left pane
 * width, view mode and column widths. Save stores them.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace ZallaRen.WpfClient.Modules.FileStore {
	public interface IFileStoreState {
		String SelectedFolder { get; set; }

		String SortMemberPath { get; set; }

		Int32 SortDirection { get; set; }

		GridLength LeftWidth { get; set; }

		FileStoreViewMode ViewMode { get; set; }

		IDictionary<String, Double> ColumnWidth { get; }

		void Save();
	}
}
