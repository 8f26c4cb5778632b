using ZallaRen.AccountSettings;
using ZallaRen.Common;
using ZallaRen.FileStorage;

namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels
{
  /// <summary>
  /// A real list file; the child state and parent link come from the file's list metadata.
  /// </summary>
  public class MyListsFileItemViewModel : MyListsFileItemViewModelBase
  {
    private readonly IFileItem m_fileItem;
    private readonly FileMetadata m_meta;

    public MyListsFileItemViewModel(IFileItem fileItem, FileMetadata meta, IDirectoryItem directory, MyListToolTipProvider toolTipProvider) : base(fileItem.Description, fileItem.Path, toolTipProvider)
    {
      m_fileItem = fileItem;
      m_meta = meta;
      SourceId = directory.Id;

      // Display text is "list:" plus the directory series prefix, a colon, and the description.
      PrimaryName = "list:" + directory.SeriesPrefix + ":" + FileItem.Description;

      // A file counts as a child exactly when its metadata names a parent path, and child lists
      // cannot have children of their own.
      IsChild = m_meta.ListFileMeta?.ParentPath != null;

      CanCreateChildList = !IsChild;

      ValidParentInCreateNewDialog = true;

      // Only .mbndl files may be added to a document.
      CanBeAddedToDocument = Path.FileExtension == ".mbndl";
    }

    /// <summary>
    ///   Gets the file virtual path.
    /// </summary>
    public Mri VirtualPath => m_meta.ListFileMeta?.VirtualPath ?? FileItem.Path;

    /// <summary>
    ///   Gets the source identifier.
    /// </summary>
    public string SourceId { get; }

    /// <summary>
    ///   Gets the file item.
    /// </summary>
    public IFileItem FileItem => m_fileItem;

    /// <summary>
    ///   Gets the parent file.
    /// </summary>
    public MyListsFileItemViewModelBase ParentFile { get; set; }

    /// <summary>
    ///   Gets the key type of the file.
    /// </summary>
    public string KeyType => m_meta.ListFileMeta?.KeyType;

    /// <summary>
    ///   Gets the parent.
    /// </summary>
    public Mri Parent => m_meta.ListFileMeta?.ParentPath;

    /// <summary>
    ///   Gets the parent's source ID.
    /// </summary>
    public string ParentSourceId => m_meta.ListFileMeta?.ParentSourceId;

    /// <summary>
    ///   Gets the list type of the file.
    /// </summary>
    public override string ListType => Path.FileExtension == ".mbsf" ? "Region" : null;

    /// <summary>
    ///   Gets the description of the list type.
    /// </summary>
    public override string ListTypeDescription
    {
      // .mbsf takes precedence over KeyType; a keyed file of another extension is "By Region",
      // anything else "Plain".
      get
      {
        if (Path.FileExtension == ".mbsf")
          return "Of Regions";

        if (KeyType != null)
          return "By Region";

        return "Plain";
      }
    }
  }
}
