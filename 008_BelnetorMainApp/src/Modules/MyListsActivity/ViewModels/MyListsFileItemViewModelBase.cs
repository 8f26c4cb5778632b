namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels
{
  using System.Collections.ObjectModel;
  using ZallaRen.AnalyticsProperties;
  using ZallaRen.Common;
  using ZallaRen.Common.Entities;
  using ZallaRen.EntityList;
  using ZallaRen.FileStorage;
  using ZallaRen.WpfClient.Modules.FileStore.ViewModels;
  using ZallaRen.WpfClient.Utilities;
  using ZallaRen.WpfClient.ViewModels;

  /// <summary>
  ///   Represents a list file.
  /// </summary>
  public abstract class MyListsFileItemViewModelBase : PropertyChangedBase, IEntityIdentifier, IEntitySourceInformation
  {
    /// <summary>
    /// Optional override for sorting; when null the display name is used instead.
    /// </summary>
    private readonly string m_sortName;

    private NumericallyOrderedString m_numericallyOrderedName;
    private bool m_isExpanded;

    /// <inheritdoc/>
    public string EntityType { get; } = "List";

    /// <summary>
    ///   Gets the child lists.
    /// </summary>
    public ObservableCollection<MyListsFileItemViewModelBase> ChildLists { get; } = [];

    /// <summary>
    /// A tooltip wrapper is created only when a provider is given; placeholder parents pass none
    /// and so have a null ToolTip.
    /// </summary>
    protected MyListsFileItemViewModelBase(string name, Mri path = null, MyListToolTipProvider toolTipProvider = null, string sortName = null)
    {
      Name = name;
      Path = path;
      m_sortName = sortName;

      if (toolTipProvider != null)
        ToolTip = new MyListToolTipWrapper(toolTipProvider, Path);
    }

    public bool IsExpanded
    {
      get => m_isExpanded;
      set => UpdateProperty(ref m_isExpanded, value);
    }

    /// <summary>
    ///    Gets the both location and name of a list.
    /// </summary>
    public string PrimaryName { get; protected set; }

    /// <summary>
    ///   Gets the name.
    /// </summary>
    public string Name { get; }

    /// <summary>
    ///   Gets the path.
    /// </summary>
    public Mri Path { get; }

    /// <summary>
    ///   Gets whether the file is a child list.
    /// </summary>
    public bool IsChild { get; protected set; }

    /// <summary>
    /// These flags are set by each subclass constructor and decide how the tree and the create-new
    /// dialog treat the item.
    /// </summary>
    public bool CanCreateChildList { get; protected set; }

    public bool ValidParentInCreateNewDialog { get; protected set; }

    public bool CanBeAddedToDocument { get; protected set; }

    /// <summary>
    ///   Gets the list type of the file.
    /// </summary>
    public virtual string ListType { get; }

    /// <summary>
    ///   Gets the description of the list type.
    /// </summary>
    public virtual string ListTypeDescription { get; }

    /// <summary>
    ///   Gets the numerically ordered name.
    /// </summary>
    public NumericallyOrderedString NumericallyOrderedName => m_numericallyOrderedName ?? (m_numericallyOrderedName = new NumericallyOrderedString(m_sortName ?? Name));

    /// <summary>
    ///   Gets the tool tip.
    /// </summary>
    public MyListToolTipWrapper ToolTip { get; }

    public EntitySourceInformation Source => EntitySourceInformation.MyLists;

    public ISearchResultUsageReporter UsageReporter { get; }
  }
}
