using ZallaRen.Common;
using ZallaRen.FileStorage;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Modules.FileStore.ViewModels
{
    /// <summary>
    /// A stored file as lists and tool tips show it: its path and the metadata loaded for it,
    /// which may come later or stay null.
    /// </summary>
    public abstract class FileViewModelBase : PropertyChangedBase
    {
        private FileMetadata m_metadata;

        protected FileViewModelBase(Mri path)
        {
            Path = path;
        }

        public Mri Path { get; }

        public FileMetadata Metadata
        {
            get => m_metadata;
            set => UpdateProperty(ref m_metadata, value);
        }
    }
}
