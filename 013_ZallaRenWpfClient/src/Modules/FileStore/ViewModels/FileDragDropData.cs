/*
 * Lets files be dragged out of and dropped onto a file store view. When dragging, it builds a data
 * object holding a new list of the selected files plus the clicked file. When dropping, it accepts
 * only data holding that list type and passes the files to the same view model's pending files.
 */
using ZallaRen.WpfClient.Utilities;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ZallaRen.WpfClient.Modules.FileStore.ViewModels
{
    public class FileDragDropData : IDropTarget, IDropSource
    {
        private readonly FileStoreViewModel m_viewModel;

        //============================================================
        // Constructor.
        //============================================================
        public FileDragDropData(FileStoreViewModel viewModel)
        {
            // References.
            m_viewModel = viewModel;
        }

        //============================================================
        // CreateDataObject(draggedItem)
        //============================================================
        public IDataObject CreateDataObject(object draggedItem)
        {
            // ToList makes a new list, so adding the dragged item below leaves the view model's
            // selection unchanged.
            List<FileViewModel> fileViewModels = m_viewModel.SelectedFiles.Cast<FileViewModel>().ToList();

            // Drag the clicked items which may or may not be among the selected items.
            if (!fileViewModels.Contains<object>(draggedItem))
            {
                // With A and B selected, dragging C gives [A, B, C], while dragging A gives [A,
                // B].
                fileViewModels.Add((FileViewModel)draggedItem);
            }

            // The list is stored under its own type, which is the format IsValid tests for.
            return new DataObject(fileViewModels);
        }

        //============================================================
        // IsValid(data, dropData)
        //============================================================
        public bool IsValid(IDataObject data, DropTargetData dropData)
        {
            // The insert location is set even when the data is rejected.
            dropData.InsertLocation = DropInsertLocation.AddToGrid;
            return data.GetDataPresent(typeof(List<FileViewModel>));
        }

        //============================================================
        // DoDrop(data, dropData)
        //============================================================
        public void DoDrop(IDataObject data, DropTargetData dropData)
        {
            List<FileViewModel> files = data.GetData<List<FileViewModel>>();
            // Nothing is added when no list comes back.
            if (files != null)
            {
                m_viewModel.AddPendingFiles(files);
            }
        }
    }
}
