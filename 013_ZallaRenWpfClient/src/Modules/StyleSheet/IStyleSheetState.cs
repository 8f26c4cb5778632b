/*
 * Style sheet state: a default sheet that can be reset, the recent Mri list, the selected
 * directory index, and Save to persist it.
 */
using ZallaRen.Common;

using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.StyleSheet
{
    public interface IStyleSheetState
    {
        void ResetDefaultStyleSheet();
        string DefaultStyleSheet { get; set; }
        IList<Mri> MostRecentlyUsedStyleSheets { get; }
        int SelectedStyleSheetDirectoryIndex { get; set; }

        void Save();
    }
}
