using ZallaRen.Common;
using ZallaRen.FileStorage;
using ZallaRen.WpfClient.Infrastructure;

namespace ZallaRen.WpfClient.Modules.FileStore.ViewModels
{
    /// <summary>
    /// A file of a file store folder; Name is the title given for it, else the file's own title.
    /// Its metadata is the file's own.
    /// </summary>
    public class FileViewModel : FileViewModelBase
    {
        private readonly string m_title;

        public FileViewModel(IErrorSink errorSink, IFileItem file, string title, IProgressTrackerController progressTracker)
            : base(file.Path)
        {
            File = file;
            m_title = title;
            Metadata = file.Metadata;
        }

        public IFileItem File { get; }

        public string Name => m_title ?? File.Title;
    }
}
