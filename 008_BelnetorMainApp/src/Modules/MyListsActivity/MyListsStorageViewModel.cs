using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;
using Prism.Commands;

namespace Belnetor.MainApp.Modules.MyListsActivity
{
  /// <summary>
  /// The lists tree of My lists (the storage folders of the lists and the lists in them) with the
  /// selected folder and list; the activity, its dialogs and the analytics lists panel each have
  /// their own. A selection asked for before the tree has loaded is made once it has.
  /// </summary>
  public sealed class MyListsStorageViewModel : PropertyChangedBase
  {
    private readonly MyListsRepository m_repository;
    private readonly IErrorSink m_errorSink;
    private IReadOnlyList<MyListsDirectoryViewModel> m_repositories = Array.Empty<MyListsDirectoryViewModel>();
    private MyListsDirectoryViewModel? m_selectedRepository;
    private MyListsFileItemViewModelBase? m_selectedList;
    private MyListsViewModelState? m_state;
    private Mri? m_requestedSelection;

    public MyListsStorageViewModel(MyListsRepository repository, IErrorSink errorSink)
    {
      m_repository = repository;
      m_errorSink = errorSink;
      RefreshTreeCommand = new DelegateCommand(ExecuteRefreshTree);
      Load(null);
    }

    /// <summary>
    /// Whether the selected folder is kept in <see cref="State"/> for the next start.
    /// </summary>
    public bool ShouldSaveState { get; set; } = true;

    public MyListsViewModelState? State
    {
      get => m_state;
      set
      {
        m_state = value;
        if (value?.SelectedRespository is { } saved && m_selectedRepository == null)
        {
          RequestSelection(saved);
        }
      }
    }

    public IReadOnlyList<MyListsDirectoryViewModel> Repositories
    {
      get => m_repositories;
      private set => UpdateProperty(ref m_repositories, value);
    }

    public MyListsDirectoryViewModel? SelectedRepository
    {
      get => m_selectedRepository;
      set
      {
        if (UpdateProperty(ref m_selectedRepository, value))
        {
          OnPropertyChanged(nameof(Lists));
          if (ShouldSaveState && value != null && m_state != null)
          {
            m_state.SelectedRespository = value.Path;
          }
        }
      }
    }

    public MyListsFileItemViewModelBase? SelectedList
    {
      get => m_selectedList;
      set => UpdateProperty(ref m_selectedList, value);
    }

    /// <summary>
    /// The lists shown for the selected folder.
    /// </summary>
    public IEnumerable<MyListsFileItemViewModelBase> Lists => SelectedRepository?.VisibleFiles ?? Enumerable.Empty<MyListsFileItemViewModelBase>();

    public ICommand RefreshTreeCommand { get; }

    /// <summary>
    /// Loads the tree again from the server, keeping the selection.
    /// </summary>
    public void ExecuteRefreshTree()
    {
      m_requestedSelection ??= SelectedList?.Path ?? SelectedRepository?.Path;
      Load(CachePreference.AvoidCache);
    }

    /// <summary>
    /// Selects the deepest folder that holds the path, and the list at the path when it is one.
    /// </summary>
    public void RequestSelection(Mri? path)
    {
      if (path == null)
      {
        return;
      }

      m_requestedSelection = path;
      ApplyRequestedSelection();
    }

    /// <summary>
    /// Whether no list in the selected folder's storage tree has the name.
    /// </summary>
    public bool IsNameUnique(string name)
    {
      return SelectedRepository == null || Activity.GetFilesRecursive(SelectedRepository).All(f => f.Name != name);
    }

    private void ApplyRequestedSelection()
    {
      if (m_requestedSelection is not { } path || Repositories.Count == 0)
      {
        return;
      }

      var directory = Repositories.FirstOrDefault(r => r.Path.IsParentOfOrSame(path));
      if (directory == null)
      {
        // Not in this tree (for example removed since): the first folder is taken.
        m_requestedSelection = null;
        SelectedRepository ??= Repositories[0];
        return;
      }

      var file = FindFile(directory, path);
      while (file == null && directory.LocalChildren.FirstOrDefault(c => c.Path.IsParentOfOrSame(path)) is { } child)
      {
        directory.IsExpanded = true;
        directory = child;
        file = FindFile(directory, path);
      }

      m_requestedSelection = null;
      SelectedRepository = directory;
      if (file != null)
      {
        SelectedList = file;
      }
    }

    private static MyListsFileItemViewModelBase? FindFile(MyListsDirectoryViewModel directory, Mri path) =>
      directory.AllFiles.FirstOrDefault(f => f.Path.Equals(path));

    private async void Load(CachePreference? cachePreference)
    {
      TaskUtilities.VerifyAccess();
      try
      {
        var selectedPath = SelectedRepository?.Path;
        Repositories = await m_repository.Load(cachePreference).ConfigureAwait(true);
        m_selectedRepository = null;
        m_requestedSelection ??= selectedPath ?? m_state?.SelectedRespository;
        if (m_requestedSelection == null && Repositories.Count > 0)
        {
          SelectedRepository = Repositories[0];
        }
        ApplyRequestedSelection();
      }
      catch (Exception e)
      {
        m_errorSink.ReportError(e, "Failed to load lists.");
      }
    }
  }
}
