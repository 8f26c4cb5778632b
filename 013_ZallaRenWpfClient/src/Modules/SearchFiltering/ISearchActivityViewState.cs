/*
 * Holds search view layout: column widths and group flags keyed by string, an ordered list of
 * column states, a version number, tree height, filter width and a faceting toggle.
 */
namespace ZallaRen.WpfClient.Modules.SearchFiltering {
    using System;
    using System.Collections.Generic;
    using System.Windows;

    public interface ISearchActivityViewState {
        IDictionary<string, double> ColumnWidth { get;  }
        IList<string> ColumnState { get;  }
        IDictionary<string, bool> GroupState { get; }

        int Version { get; set; }
        GridLength TreeHeight { get; set; }
        bool ShowFacetingOptions { get; set; }
        double FilterWidth { get; set; }
    }
}
