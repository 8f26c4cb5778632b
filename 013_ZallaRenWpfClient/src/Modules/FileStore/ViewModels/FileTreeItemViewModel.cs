/*
 * Wraps one file item as a tree node. Its path and display name are read straight from the file.
 * It is paired with a FileViewModel built from the same file, error sink and progress tracker.
 */
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.FileStorage;
using ZallaRen.WpfClient.Collections;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.FileStore.ViewModels
{
    public class FileTreeItemViewModel: TreeItemViewModel
    {
        /// <summary>
        /// Children are held in a MultipleChangeObservableCollection handed to the base. The
        /// FileViewModel gets null as its third argument.
        /// </summary>
        public FileTreeItemViewModel(IErrorSink errorSink, IFileItem file, IProgressTrackerController progressTracker)
            : base(new MultipleChangeObservableCollection<TreeItemViewModel>())
        {
            File = file;
            FileViewModel = new FileViewModel(errorSink, file, null, progressTracker);
        }

        public IFileItem File { get; }
        public Mri Path { get { return File.Path; } }
        public FileViewModel FileViewModel { get; }

        public override string Name
        {
            get { return File.Title; }
        }
    }
}
