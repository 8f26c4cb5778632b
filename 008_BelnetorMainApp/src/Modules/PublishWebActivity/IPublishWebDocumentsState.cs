/*
 * Settings contract for the publish-web screen: pane widths held as strings, publishing type,
 * image format, column widths and selected tab.
 */
using System.Collections.Generic;
using ZallaRen.PublishDocument;

namespace Belnetor.MainApp.Modules.PublishWebActivity
{
    public interface IPublishWebDocumentsState
    {
        string LeftWidth { get; set; }

        string NewLeftWidth { get; set; }

        string RightWidth { get; set; }

        int PublishingType { get; set; }

        PublishDocumentImageFormat PublishingFormat { get; set; }

        /// <summary>
        /// Getter only, so callers edit entries in place instead of replacing the dictionary.
        /// </summary>
        IDictionary<string, double> ColumnWidth { get; }

        int SelectedPublishTabIndex { get; set; }
    }
}
