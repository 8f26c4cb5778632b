/*
 * Presents a list's properties and its entries (channels) to a WPF grid, wrapping the inherited
 * MyListProperties. Entry rows come from ChannelsView and from the record factory. Copy, paste,
 * delete, add and drag-reorder all run inside undo transactions on MyListViewModel. Each
 * user-originated property change is forwarded to that view model, but changes applied through
 * Update run under an in-progress flag, so the listener and the recent region key tracking ignore
 * them. After deletes and moves, entry Index values are renumbered so they run from zero without
 * gaps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ZallaRen;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties.Lists;
using ZallaRen.Analytics.Lists;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Logging;
using ZallaRen.FileStorage;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using Belnetor.MainApp.Documents;
using Belnetor.MainApp.Documents.Lists;
using CommunityToolkit.Mvvm.ComponentModel;
using Telerik.Windows.Controls;
using ZallaRen.Common.Extensions;
using DelegateCommand = Prism.Commands.DelegateCommand;

namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels
{
  public class MyListViewProperties : MyListProperties, System.ComponentModel.IDataErrorInfo, IListChannelsOwner, IUndoTransactionSource
  {
    public MyListViewProperties(RecordFactory recordFactory, MyListViewModel viewModel, CuratedRegionsViewModel curatedRegionsHelper, RegionKeySourceViewModel regionKeySource, MruRegionKeys mruRegionKeys, IErrorSink errorSink, IClipboardAccessor clipboardAccessor, IActivity activity, IStorageRepository storageRepository, IUsageCounter usageCounter, ILogger logger, ListKeyFromExpression listKeyFromExpression, ListRecentExpressionTracker listRecentExpression)
    {
      m_recordFactory = recordFactory;
      ViewModel = viewModel;
      CuratedRegionsHelper = curatedRegionsHelper;
      RegionKeySource = regionKeySource;
      m_mruRegionKeys = mruRegionKeys;
      m_errorSink = errorSink;
      ClipboardAccessor = clipboardAccessor;
      m_activity = activity;
      m_storageRepository = storageRepository;
      m_usageCounter = usageCounter;
      m_logger = logger;
      m_listKeyFromExpression = listKeyFromExpression;
      m_listRecentExpression = listRecentExpression;
      // Two separate handler instances are created, but both act on this same list.
      DragSource = new DragAndDropHandler(this);
      DropTarget = new DragAndDropHandler(this);
      // CreateListChannel is handed to the map; each entry it returns assigns its own Index once
      // it stops being a new item.
      ChannelsView = new BelnetorCollectionViewMap<ListChannelProperties, MyListChannelViewProperties>(Channels, CreateListChannel);

      // The record factory will now build MyListChannelViewProperties owned by this list for
      // ListChannelProperties; Update passes this factory to ApplyProperties2.
      recordFactory.RegisterType<ListChannelProperties, MyListChannelViewProperties>((_, __) => new MyListChannelViewProperties(this));

      CopyIdentifierCommand = new DelegateCommand(ExecuteCopyIdentifier);
      CustomCopyCommand = new DelegateCommand<CustomCopyEventArgs>(ExecuteCustomCopy);
      CustomPasteCommand = new DelegateCommand<CustomCopyEventArgs>(ExecuteCustomPaste);
      CustomDeleteCommand = new DelegateCommand<CustomCopyEventArgs>(ExecuteCustomDelete);
      OpenDocumentCommand = new DelegateCommand<object>(ExecuteOpenDocument);

      Observe(nameof(Description), () => OnPropertyChanged(nameof(VisibleDescription)));
      Observe(nameof(DefaultDescription), () => OnPropertyChanged(nameof(VisibleDescription)));
      Observe(nameof(Error), () => OnPropertyChanged("HasError"));
      Observe(nameof(KeyType), () => OnPropertyChanged(nameof(ShowKeyColumn)));
      Observe(nameof(Name), () => OnPropertyChanged(nameof(FullName)));
      Observe(nameof(Parent), () => UpdateParentInfo());
      Observe(nameof(ParentError), () => OnPropertyChanged(nameof(ParentString)));
      // Only region keys set by the user go into the recently used list; keys applied during
      // Update, and null keys, are skipped.
      Observe(nameof(RegionKey), () => { if (!m_isDoingInternalUpdates.IsClaimed && RegionKey != null) m_mruRegionKeys.Add(RegionKey); });

      PropertyChangeListener.Listen(this, (path, itemsInPath, propertyName, source) =>
                                          {
                                            // Changes made during Update are not forwarded, so
                                            // applying loaded properties does not look like a user
                                            // edit.
                                            if (m_isDoingInternalUpdates.IsClaimed) return;
                                            
                                            // When the parent file has the .mbsf extension, entry
                                            // changes are forwarded with a null property name;
                                            // every other change keeps its name.
                                            if (source is MyListChannelViewProperties && Parent?.FileExtension == ".mbsf") ViewModel.PropertiesChanged(path, itemsInPath, source, null);
                                            else ViewModel.PropertiesChanged(path, itemsInPath, source, propertyName);
                                            
                                          });
      // Loading of curated regions is started but not awaited here; exceptions from it are logged
      // through IgnoreExceptions.
      Initialize();
    }

    /// <summary>
    /// The returned entry watches itself until IsNewItem turns false, then takes Index =
    /// Channels.Count and detaches the handler, so it reacts only the first time. For example, with
    /// three entries counted at that moment it gets Index 3.
    /// </summary>
    private MyListChannelViewProperties CreateListChannel()
    {
      var result = new MyListChannelViewProperties(this);
      result.PropertyChanged += ChannelPropertiesChanged;
      return result;

      void ChannelPropertiesChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
      {
        var channel = sender as MyListChannelViewProperties;
        if(channel != null && e.PropertyName == nameof(MyListChannelViewProperties.IsNewItem) && !channel.IsNewItem)
        {
          channel.Index = Channels.Count;
          channel.PropertyChanged -= ChannelPropertiesChanged;
        }
      }
    }
    
    public void Initialize()
    {
      CuratedRegionsHelper.Initialize().IgnoreExceptions(m_logger);
    }

    /// <summary>
    /// Must run on the UI thread; ConfigureAwait(true) keeps the continuation there, so
    /// ParentString is set on that thread. With a null Parent, ParentString is left unchanged. If
    /// formatting throws, the parent's file name without extension is shown instead, and the
    /// failure is logged and counted. IsChildList is raised in every case.
    /// </summary>
    public async void UpdateParentInfo() //VERY un-MVVM, but this is a nuance of the UI
    {
      TaskUtilities.VerifyAccess();
      try
      {
        if (Parent != null) ParentString = await m_storageRepository.FormatPath(Parent).ConfigureAwait(true);
      }
      catch (Exception e)
      {
        ParentString = Parent.FileNameWithoutExtension;
        m_logger.LogError(e, "Error formatting path");
        m_usageCounter.IncrementError("MyListsViewProperties.FormatPath");
      }

      OnPropertyChanged(nameof(IsChildList));
    }

    public ICommand CopyIdentifierCommand { get; }
    public ICommand CustomCopyCommand { get; }
    public ICommand CustomPasteCommand { get; }
    public ICommand CustomDeleteCommand { get; }
    public ICommand OpenDocumentCommand { get; }

    public MyListViewModel ViewModel { get; }
    public CuratedRegionsViewModel CuratedRegionsHelper { get; }
    public RegionKeySourceViewModel RegionKeySource { get; }

    public IDropSource DragSource { get; }
    public IDropTarget DropTarget { get; }
    public MyListChannelViewProperties SelectedChannel
    {
      get => m_selectedChannel;
      set => UpdateProperty(ref m_selectedChannel, value);
    }
    /// <summary>
    /// Claimed only inside Update; while it is claimed, the change listener and the region key
    /// tracking do nothing.
    /// </summary>
    private readonly InProgressFlag m_isDoingInternalUpdates = new InProgressFlag();

    /// <summary>
    /// Opens the parent document through the activity, with no way to cancel.
    /// </summary>
    private void ExecuteOpenDocument(object obj) => m_activity.OpenFileLinks(new[] {Parent}, System.Threading.CancellationToken.None);

    public BelnetorCollectionViewMap<ListChannelProperties, MyListChannelViewProperties> ChannelsView { get; }

    public string ParentString
    {
      get => m_parentString;
      private set => UpdateProperty(ref m_parentString, value);
    }

    private void ExecuteCopyIdentifier()
    {
      m_usageCounter.Increment("MainApp.MyListsActivity.CopyIdentifier");
      var dataObject = new DataObject();
      // FullName is what gets copied; clipboard failures are reported to the error sink.
      dataObject.SetText(FullName);
      dataObject.SetClipboardDataObject(m_errorSink);
    }

    private void ExecuteCustomCopy(CustomCopyEventArgs args)
    {
      // Each selected entry is copied as its actual key description paired with its actual
      // expression.
      ExpressionCopyHelper.SetExpressions<IListChannelProperties>(args, m_errorSink, r => r.ActualKeyDescription, r => r.ActualExpression);
    }

    private void ExecuteCustomPaste(CustomCopyEventArgs args)
    {
      // Cancelling the grid's own paste stops it from also writing the clipboard into the cells.
      args.Cancel = true;
      // If only the Description column is selected, the clipboard rows are read as descriptions
      // only.
      var pastedData = ExpressionCopyHelper.GetExpressions(ClipboardAccessor, false, ExpressionCopyHelper.IsOnlyDescriptionColumnSelected(args, "Description"));
      // With no existing entry selected, every pasted row is appended as a new entry, except in
      // child lists, which never grow.
      var firstItemOrDefault = args.Selection.Select(item=>item.Item).OfType<IListChannelProperties>().FirstOrDefault();
      if (firstItemOrDefault == null)
      {
        if (!IsChildList) AddExpressions(pastedData);
        return;
      }
      using (IUndoTransaction transaction = BeginUndoTransaction(String.Empty))
      {
        if (firstItemOrDefault is ChildListChannelViewProperties cell)
        {
          // In child lists, cells from the selected one onward receive the pasted expressions in
          // order; descriptions are ignored and nothing is appended.
          cell.Owner.Channels.SkipWhile(c => c != firstItemOrDefault).ZipAction(pastedData, (channel, pair) =>
          {
            channel.Expression = pair.Expression;
          });
        }
        else if (firstItemOrDefault is MyListChannelViewProperties row)
        {
          // i counts the pasted rows that landed on existing entries. If three pairs are
          // processed, i is 3 and the rows from the fourth on are appended as new entries. A null
          // pasted expression keeps the entry's current expression, but its description is always
          // replaced.
          var i = 0;
          row.Owner.Channels.SkipWhile(c => c != firstItemOrDefault).ZipAction(pastedData, (channel, pair) =>
          {
            if(pair.Expression != null) channel.Expression = pair.Expression;
            channel.KeyDescription = pair.Description;
            i++;
          });
          if (!IsChildList) AddExpressions(pastedData.Skip(i));
        }
        transaction.Commit();
      }
    }

    private void ExecuteCustomDelete(CustomCopyEventArgs args)
    {
      using(IUndoTransaction transaction = BeginUndoTransaction(String.Empty))
      {
        // The new-item placeholder row is never deleted. The list is built before removal begins,
        // so the selection is not enumerated while the collection changes.
        var items = args.Selection.Select(item => item.Item).OfType<MyListChannelViewProperties>().Where(c => !c.IsNewItem).ToList();
        foreach (MyListChannelViewProperties item in items)
        {
          ChannelsView.Remove(item);
        }

        // Renumbering follows the old Index order; remaining indices 0, 2, 3 become 0, 1, 2.
        var i = 0;
        foreach (ListChannelProperties channel in Channels.OrderBy(c => c.Index))
        {
          channel.Index = i++;
        }
        transaction.Commit();
      }
    }
    
    /// <summary>
    /// Child lists never grow: each text fills the next entry whose expression is empty, in order.
    /// Region lists store the text as the Key. Other lists store it as the expression and derive
    /// the key from it. New entries take Index = Channels.Count, so they are numbered in sequence
    /// after the existing ones.
    /// </summary>
    public void AddExpressions(IEnumerable<string> expressions)
    {
      using(IUndoTransaction transaction = BeginUndoTransaction(String.Empty))
      {
        if (IsChildList)
        {
          Channels.Where(c => String.IsNullOrEmpty(c.Expression)).ZipAction(expressions, (c, e) => { c.Expression = e; });
        }
        else
        {
          foreach (string exp in expressions)
          {
            if (ListType == "Region") Channels.Add(new MyListChannelViewProperties(this) {Key = exp, Index = Channels.Count });
            else Channels.Add(new MyListChannelViewProperties(this) {Expression = exp, Index = Channels.Count, Key = GetKeyFromEntity(exp)});
          }
        }
        transaction.Commit();
      }
    }

    /// <summary>
    /// Requires the UI thread. Unlike the string overload, this one does not check IsChildList;
    /// ExecuteCustomPaste checks before calling. Each created entry is initialized against this
    /// list before it is added.
    /// </summary>
    public void AddExpressions(IEnumerable<ExpressionDescription> data)
    {
      TaskUtilities.VerifyAccess();
      
      using (IUndoTransaction transaction = BeginUndoTransaction(String.Empty))
      {
        Channels.AddRange(data.Select(e =>
        {
          var result = CreateChannel(e.Expression, e.Description);
          result.Initialize(this);
          return result;
        }));
        transaction.Commit();
      }

      MyListChannelViewProperties CreateChannel(string expression, string description)
      {
        TaskUtilities.VerifyAccess();
        var key = GetKeyFromEntity(expression);
        return new MyListChannelViewProperties(this) { Expression = expression, KeyDescription = description, Index = Channels.Count, Key = key };
      }
    }

    /// <summary>
    /// The flag is claimed for the whole update, so the listener and the region key tracking skip
    /// these changes. The recent expression tracker is then refreshed from the resulting entries.
    /// </summary>
    public void Update(MyListProperties properties)
    {
      using (m_isDoingInternalUpdates.Claim())
      {
        ManuscriptUtilities.ApplyProperties2(properties, this, m_recordFactory);
        m_listRecentExpression.Update(Channels);
      }
    }
    
    public string GetKeyFromEntity(string expression)
    {
      // The key depends on the list's KeyType as well as the expression.
      return m_listKeyFromExpression.Get(KeyType, expression);
    }

    /// <summary>
    /// The key column is shown only when the list has a KeyType.
    /// </summary>
    public bool ShowKeyColumn => KeyType != null;

    /// <summary>
    /// An empty Description falls back to DefaultDescription. Setting empty text, or text equal to
    /// the default, stores an empty Description, so the shown text keeps following
    /// DefaultDescription. For example, if the default is "Sales" and the user types "Sales",
    /// Description becomes empty.
    /// </summary>
    public String? VisibleDescription
    {
      get => String.IsNullOrEmpty(Description) ? DefaultDescription : Description;
      set => Description = String.IsNullOrEmpty(value) || value == DefaultDescription ? String.Empty : value;
    }

    /// <summary>
    /// Each grid edit, paste, delete and reorder in this class is grouped into one of these
    /// transactions on ViewModel.
    /// </summary>
    public IUndoTransaction BeginUndoTransaction(String description)
    {
      return new ManuscriptViewModelUndoTransaction(ViewModel, description);
    }

    public IClipboardAccessor ClipboardAccessor { get; }
    public bool IsUpdatingFromCalculationResult => false;

    /// <summary>
    /// Serves as both drag source and drop target for reordering entries within the same list.
    /// </summary>
    private sealed class DragAndDropHandler : IDropSource, IDropTarget
    {
      private readonly MyListViewProperties m_list;

      public DragAndDropHandler(MyListViewProperties list)
      {
        m_list = list;
      }

      public IDataObject CreateDataObject(Object draggedItem)
      {
        // The new-item placeholder row cannot be dragged.
        if (draggedItem is MyListChannelViewProperties channel && !channel.IsNewItem)
        {
          return new DataObject(typeof(MyListChannelViewProperties), channel);
        }
        return null;
      }

      public void DoDrop(IDataObject data, DropTargetData dropData)
      {
        if (!data.GetDataPresent(typeof(MyListChannelViewProperties)))
          return;

        var targetChannel = dropData.TargetItem as MyListChannelViewProperties;
        if (targetChannel == null)
          return;

        var droppedChannel = data.GetData(typeof(MyListChannelViewProperties)) as MyListChannelViewProperties;
        if (droppedChannel == null)
          return;

        if (targetChannel == droppedChannel)
          return;
        
        // The target position is taken before the move; dropping after the target shifts it by
        // one. For example, dropping entry 0 after entry 2 gives targetIndex 3.
        int targetIndex = m_list.Channels.IndexOf(targetChannel);
        int oldIndex = m_list.Channels.IndexOf(droppedChannel);
        if (dropData.InsertLocation == DropInsertLocation.After) targetIndex++;

        using (IUndoTransaction transaction = m_list.BeginUndoTransaction("List order update"))
        {
          m_list.Channels.NaturalMove(oldIndex, targetIndex);        
          // After the move, Index is rewritten from each entry's position so stored order matches
          // the visible order.
          for(int i = 0; i < m_list.Channels.Count; i++)
          {
            m_list.Channels[i].Index = i;
          }
          transaction.Commit();
        }
      }

      public Boolean IsValid(IDataObject data, DropTargetData dropData)
      {
        if (data.GetDataPresent(typeof(MyListChannelViewProperties)))
        {
          var targetChannel = dropData.TargetItem as MyListChannelViewProperties;
          // Dropping onto the new-item placeholder row is rejected.
          return targetChannel != null && !targetChannel.IsNewItem;
        }
        return false;
      }
    }

    public string? Error => null;

    /// <summary>
    /// Only the ParentString column reports an error, and it takes that error from ParentError.
    /// </summary>
    public string? this[string columnName] => columnName == nameof(ParentString) ? ParentError : null;

    /// <summary>
    /// Gives the IListChannelsOwner interface the inherited Channels collection.
    /// </summary>
    MultipleChangeObservableCollection<ListChannelProperties> IListChannelsOwner.Channels => Channels;
    
    private string m_parentString;

    private readonly RecordFactory m_recordFactory;
    private readonly MruRegionKeys m_mruRegionKeys;
    private readonly IErrorSink m_errorSink;
    private readonly IActivity m_activity;
    private readonly IStorageRepository m_storageRepository;
    private readonly IUsageCounter m_usageCounter;
    private readonly ILogger m_logger;
    private readonly ListKeyFromExpression m_listKeyFromExpression;
    private readonly ListRecentExpressionTracker m_listRecentExpression;
    private MyListChannelViewProperties m_selectedChannel;
  }
}
