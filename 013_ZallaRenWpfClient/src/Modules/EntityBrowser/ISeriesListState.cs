/*
 * Series list columns: widths keyed by string, and an ordered list of column definitions.
 */
using System;
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.EntityBrowser {
	public interface ISeriesListState {
		IDictionary<string, Double> ColumnWidth { get; }
		IList<String> ColumnDefinitions { get; }
	}

}
