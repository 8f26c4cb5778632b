/*
 * Persisted layout and choices for web publishing: three pane widths kept as strings, the
 * publishing type as an integer, the image format, column widths keyed by name, and the selected
 * publish tab index.
 */
using ZallaRen.PublishDocument;
using System.Collections.Generic;

namespace Belnetor.MainApp.Modules.PublishWebActivity
{
    public interface IPublishWebDocumentsState
    {
        string LeftWidth
        {
            get;
            set;
        }

        string NewLeftWidth
        {
            get;
            set;
        }

        string RightWidth
        {
            get;
            set;
        }

        int PublishingType
        {
            get;
            set;
        }

        PublishDocumentImageFormat PublishingFormat
        {
            get;
            set;
        }

        IDictionary<string, double> ColumnWidth
        {
            get;
        }

        int SelectedPublishTabIndex
        {
            get;
            set;
        }
    }
}
