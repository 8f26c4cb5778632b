using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Scalar;
using ZallaRen.AnalyticsProperties.Analyses.Scalar.Operations;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

using CommunityToolkit.Mvvm.Input;

using Prism.Commands;


namespace Belnetor.MainApp.Documents
{
  /// <summary>
  /// This class provides the properties and state required to support a view
  /// model for a scalar operations.
  /// </summary>
  public sealed partial class ScalarOperationsViewModel
    : PropertyChangedBase
  {
    /// <summary>
    /// A reference field to the actual document data view model.
    /// </summary>
    private readonly IManuscriptDataViewModel m_document;
    /// <summary>
    /// Local reference to the modal host for showing dialog windows.
    /// </summary>
    private readonly IModalDialogHost m_modalHost;
    /// <summary>
    /// a factory method to create the dialog when needed.
    /// </summary>
    private readonly Func<AddMultipleOperationsViewModel> m_addMultipleOperationsViewModelFactory;
    /// <summary>
    /// Local reference to the list of cut or copied operations.
    /// </summary>
    private List<ScalarOperation> m_cutOrCopiedOperations;
    /// <summary>
    /// Provides the collection of operations
    /// </summary>
    private ScalarOperations m_operations;
    /// <summary>
    /// Provides a value indicating if the operation order can be changed.
    /// </summary>
    private bool m_canChangeOperationOrder;
    /// <summary>
    /// The selected operation.
    /// </summary>
    private IScalarOperationViewModel m_currentOperation;

    /// <summary>
    /// Creates a new <see cref="ScalarOperationsViewModel"/> object.
    /// </summary>
    /// <param name="viewProperties"> the View Properties object.</param>
    /// <param name="document">The document the operation is controlled by.</param>
    /// <param name="analysisId">The id of the analysis that the operation is attached to.</param>
    /// <param name="operations">The operations collection.</param>
    /// <param name="modalHost">A reference to the modal host for showing dialogs</param>
    /// <param name="addMultipleOperationsViewModelFactory">a factory for creating the
    /// dialog view model when needed</param>
    public ScalarOperationsViewModel(
      object viewProperties,
      IManuscriptDataViewModel document,
      Guid analysisId,
      ScalarOperations operations,
      IModalDialogHost modalHost,
      Func<AddMultipleOperationsViewModel> addMultipleOperationsViewModelFactory)
    {
      ViewProperties = viewProperties;
      m_document = document;
      m_operations = operations;
      m_modalHost = modalHost;
      m_addMultipleOperationsViewModelFactory = addMultipleOperationsViewModelFactory;

      this.AddOperationCommand =
        new DelegateCommand<ScalarFunction?>((o) => DoAddOperation(o));
      this.RemoveOperationCommand =
        new DelegateCommand<object>((o) => DoRemoveOperation(o));
      this.CutOperationCommand =
        new DelegateCommand<object>((o) => DoCutOperation(o));
      this.CopyOperationCommand =
        new DelegateCommand<object>((o) => DoCopyOperation(o));
      this.PasteOperationCommand =
        new DelegateCommand<object>(DoPasteOperation, (o) => m_cutOrCopiedOperations != null);

      this.OperationsDragAndDopHandler = new OperationDragDropData(
        this,
        document,
        analysisId);
    }

    /// <summary>
    /// Provides the collection of operations.
    /// </summary>
    public MultipleChangeObservableCollection<IScalarOperationViewModel> OperationCollection { get; }
      = new MultipleChangeObservableCollection<IScalarOperationViewModel>();

    /// <summary>
    /// Gets the AddOperationCommand
    /// </summary>
    public ICommand AddOperationCommand { get; }

    /// <summary>
    /// Gets the RemoveOperationCommand
    /// </summary>
    public ICommand RemoveOperationCommand { get; }

    /// <summary>
    /// Gets the CutOperationCommand
    /// </summary>
    public ICommand CutOperationCommand { get; }

    /// <summary>
    /// Gets the CopyOperationCommand
    /// </summary>
    public ICommand CopyOperationCommand { get; }

    /// <summary>
    /// Gets the PasteOperationCommand
    /// </summary>
    public ICommand PasteOperationCommand { get; }

    /// <summary>
    /// Gets the SortInputSeriesCommand
    /// </summary>
    public ICommand SortInputSeriesCommand { get; }

    /// <summary>
    /// Method to add a multiple different operations at the last date of all
    /// inputs
    /// </summary>
    [RelayCommand]
    private void AddMultipleOperations()
    {
      var viewModel = m_addMultipleOperationsViewModelFactory();
      var result = m_modalHost.ShowDialog(viewModel);
      // A cancelled dialog or a null result adds nothing and opens no undo transaction.
      if (!result.GetValueOrDefault())
      {
        return;
      }

      using (var tran = new ManuscriptViewModelUndoTransaction(m_document, "Add multiple operations"))
      {
        foreach (var val in viewModel.GetValues())
        {
          // Each value is a relative index point, not a period, so each added operation is a
          // strict point-in-time step.
          var d = PointInTime.CreateRelativePointInTime(PointInTimeRelativeUnit.Index, val); //TFS 400394 - Add multi operation should use index, not period.

          // Each operation gets the next free index, so the added steps follow one another
          // at the end.
          this.m_operations.Operations.Add(
            new ScalarOperation()
            {
              ChannelId = Manuscript.CreateChannelId(),
              Function = ScalarFunction.PointInTime,
              Index = this.GetOperationIndex(),
              Strict = true,
              Date = d,
            });
        }

        tran.Commit();
      }
    }

    /// <summary>
    /// Adds an operation of the specified type at end of the operations collection.
    /// </summary>
    /// <param name="function">The type of operation to add.</param>
    private void DoAddOperation(ScalarFunction? function)
    {
      // A null command parameter is ignored.
      if (!function.HasValue)
      {
        return;
      }

      var operationIndex = this.GetOperationIndex();

      var operation = new ScalarOperation()
      {
        ChannelId = Manuscript.CreateChannelId(),
        Function = function.Value,
        Index = operationIndex,
        Strict = true
      };
      //Scalar operation default when added is 5 % TFS 101737
      if (function == ScalarFunction.Lowest || function == ScalarFunction.Highest)
      {
        operation.Percentile = 5;
      }
      // This add is wrapped in an undo transaction, like remove and paste.
      using (var tran = new ManuscriptViewModelUndoTransaction(m_document, "Added calculation"))
      {
        this.m_operations.Operations.Add(operation);
        tran.Commit();
      }
    }

    /// <summary>
    /// Computes the new index from the last element.
    /// </summary>
    /// <returns>The largest operations index + 1.</returns>
    private int GetOperationIndex()
    {
      // The index comes from the largest index, not the last operation in list order. For example,
      // if the operations have indices 0, 3 and 1 in that order, the result is 4.
      var operationIndex = 0;
      if (this.m_operations.Operations.Any())
      {
        operationIndex = this.m_operations.Operations.Max(o => o.Index) + 1;
      }

      return operationIndex;
    }

    /// <summary>
    /// Removes the operation of the specified.
    /// </summary>
    /// <param name="commandParameter">The operation that is being deleted</param>
    private void DoRemoveOperation(object? commandParameter)
    {
      if (commandParameter is not IList items || items.Count == 0)
      {
        return;
      }

      // The selected items are copied first, because the list passed in may be the live selection,
      // which shrinks as items are removed.
      var removedItems = new List<IScalarOperationViewModel>(items.Count);
      foreach (var item in items)
      {
        removedItems.Add((IScalarOperationViewModel)item);
      }

      using (var tran = new ManuscriptViewModelUndoTransaction(m_document, "Removed calculation" + (items.Count > 1 ? "s" : string.Empty)))
      {
        foreach (var removedOperation in removedItems)
        {
          var operation = removedOperation.BaseOperation;

          // The view model and its operation are both removed, so the list on screen matches the
          // model without waiting for a rebuild.
          this.OperationCollection.Remove(removedOperation);
          this.m_operations.Operations.Remove(operation);
        }

        tran.Commit();
      }
    }

    /// <summary>
    /// Cut the commandParameter ViewProperties.
    /// </summary>
    /// <param name="commandParameter">the Parameter for the command</param>
    private void DoCutOperation(object? commandParameter)
    {
      if (commandParameter is not IList items || items.Count == 0)
      {
        return;
      }

      // The copy has to happen before the remove, because the remove empties the selection list
      // that the copy reads.
      this.DoCopyOperation(commandParameter);
      this.DoRemoveOperation(commandParameter);
    }

    /// <summary>
    /// Copy the commandParameter ViewProperties.
    /// </summary>
    /// <param name="commandParameter">the Parameter for the command</param>
    private void DoCopyOperation(object? commandParameter)
    {
      if (commandParameter is not IList items || items.Count == 0)
      {
        return;
      }
      
      m_cutOrCopiedOperations = new List<ScalarOperation>(items.Count);
      foreach (var item in items)
      {
        // The operations are cloned when copied, so later edits to the originals do not change
        // what is pasted.
        m_cutOrCopiedOperations.Add(((IScalarOperationViewModel)item).BaseOperation.Clone());
      }

      ((DelegateCommand<object>)this.PasteOperationCommand).RaiseCanExecuteChanged();
    }

    /// <summary>
    /// Paste the ViewProperties.
    /// </summary>
    /// <param name="notUsed">unused base paramater for the command</param>
    private void DoPasteOperation(object? notUsed)
    {
      if (m_cutOrCopiedOperations != null)
      {
        using (var tran = new ManuscriptViewModelUndoTransaction(m_document, "Pasted calculation" + (m_cutOrCopiedOperations.Count > 1 ? "s" : string.Empty)))
        {
          foreach (var operation in m_cutOrCopiedOperations)
          {
            // Each paste clones again, so pasting several times never adds the same instance
            // twice. The index is read again on each pass so the pasted steps follow one another
            // at the end.
            var copy = operation.Clone();
            copy.Index = this.GetOperationIndex();
            m_operations.Operations.Add(copy);
          }

          tran.Commit();
        }
      }
    }

    /// <summary>
    /// Provides a value indicating if the operation order can be changed.
    /// </summary>
    public bool CanChangeOperationOrder
    {
      get { return m_canChangeOperationOrder; }
      private set { UpdateProperty(ref m_canChangeOperationOrder, value); }
    }

    /// <summary>
    /// Provides the data and logic for dragging and dropping operations.
    /// </summary>
    public object OperationsDragAndDopHandler { get; }

    /// <summary>
    /// Gets or sets the selected operation.
    /// </summary>
    public IScalarOperationViewModel CurrentOperation
    {
      get { return m_currentOperation; }
      set { UpdateProperty(ref m_currentOperation, value); }
    }

    /// <summary>
    /// The View Properties.
    /// </summary>
    public object ViewProperties { get; }

    /// <summary>
    /// Update the Operations collection when the analysis series set changes.
    /// </summary>
    /// <param name="operations">The operations updated collection.</param>
    /// <param name="canChangeOrder">A flag indicating if the operation order can be changed.</param>
    public void UpdateOperationsCollection(
      ScalarOperations operations,
      bool canChangeOrder)
    {
      CanChangeOperationOrder = canChangeOrder;

      m_operations = operations;

      // Existing view models are kept and matched by ChannelId, so the user's selection and the
      // bindings survive a rebuild.
      var ops = OperationCollection.ToList();
      // This list starts with every existing view model; the ones still matched are taken out, and
      // whatever is left gets removed.
      var newOpChannels = new List<IScalarOperationViewModel>(ops);
      var selectedChannel = CurrentOperation;

      foreach (var operation in m_operations.Operations.OrderBy(a => a.Index))
      {
        var opViewModel = ops.FirstOrDefault(o => o.ChannelId == operation.ChannelId);
        if (opViewModel == null)
        {
          var baseViewModel = CreateOperationViewModel(operation);
          ops.Add(baseViewModel);
          // When nothing is selected, the first newly created view model becomes the selection.
          if (selectedChannel == null)
          {
            selectedChannel = baseViewModel;
          }
        }
        else
        {
          newOpChannels.Remove(opViewModel);
        }
      }

      foreach (var ch in newOpChannels)
      {
        ops.Remove(ch);
      }

      var sorted = ops.OrderBy(a => a.BaseOperation.Index);
      // The collection is only rebuilt when the count or order changes, so the UI does not flicker
      // when nothing moved.
      if (ops.Count != OperationCollection.Count || HasIndexChangeToOperations(sorted))
      {
        OperationCollection.Clear();
        OperationCollection.AddRange(ops.OrderBy(a => a.BaseOperation.Index));
      }

      // Clearing the collection may reset the selection, so it is put back afterwards.
      CurrentOperation = selectedChannel;
    }

    /// <summary>
    /// Checks if the current operations collection has an index change of operations
    /// from the supplied sorted collection.
    /// </summary>
    /// <param name="sorted">The sorted list of indexes.</param>
    /// <returns>True if a change is detected; otherwise false.</returns>
    private bool HasIndexChangeToOperations(
      IEnumerable<IScalarOperationViewModel> sorted)
    {
      var index = 0;
      foreach (var val in sorted)
      {
        // This is only called when the counts are equal, so indexing with the counter stays in
        // range.
        if (!ReferenceEquals(OperationCollection[index++], val))
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Creates an operation view model based on the supplied operation base.
    /// </summary>
    /// <param name="baseOperation">The base operation to wrap.</param>
    /// <returns>A <see cref="ScalarOperationViewModel"/> object.</returns>
    private static IScalarOperationViewModel CreateOperationViewModel(
      ScalarOperation baseOperation)
    {
      switch (baseOperation.Function)
      {
        case ScalarFunction.Difference:
        case ScalarFunction.DifferencePercent:
        case ScalarFunction.Multiply:
        case ScalarFunction.Divide:
        case ScalarFunction.Plus:
        case ScalarFunction.Minus:
        case ScalarFunction.RelativePosition:
        case ScalarFunction.RangeMeanDistance:
          return new ScalarRangeOperationViewModel(baseOperation);
        case ScalarFunction.StandardizeAt:
          return new ScalarStandardizeAtOperationViewModel(baseOperation);
        case ScalarFunction.AverageIndexedPeriods:
        case ScalarFunction.AverageRelativeIndexPeriods:
        case ScalarFunction.RangeLinearRegression:
          return new ScalarOperationViewModel(baseOperation);
        case ScalarFunction.PerformanceRelativeToTargetPlus:
        case ScalarFunction.PerformanceRelativeToTargetMinus:
        case ScalarFunction.PerformanceRelativeToTargetWithin:
        case ScalarFunction.PerformanceRelativeToTargetOutside:
          return new ScalarPerformanceToDateOperationViewModel(baseOperation);
        case ScalarFunction.PerformanceRelativeToTargetPlusWithinRange:
        case ScalarFunction.PerformanceRelativeToTargetWithinRange:
          return new ScalarRangePerformanceToDateOperationViewModel(baseOperation);
        case ScalarFunction.PerformanceRelativeToTargetPlusPeriodsBack:
        case ScalarFunction.PerformanceRelativeToTargetMinusPeriodsBack:
        case ScalarFunction.PerformanceRelativeToTargetWithinPeriodsBack:
        case ScalarFunction.PerformanceRelativeToTargetOutsidePeriodsBack:
          return new ScalarPerformanceBackOperationViewModel(baseOperation);
        case ScalarFunction.PointInTime:
        case ScalarFunction.RelativePointInTime:
          return new ScalarPointInTimeOperationViewModel(baseOperation);
        case ScalarFunction.IndexFromLast:
          // Index-from-last operations must have at least 1 period.
          return new ScalarIndexFromLastOperationViewModel(baseOperation, 1);
        case ScalarFunction.Percentile:
        case ScalarFunction.Lowest:
        case ScalarFunction.Highest:
        case ScalarFunction.Percentile10:
          return new ScalarPercentileOperationViewModel(baseOperation);
        default:
          // A new ScalarFunction value has to be added here, or the update of the operations
          // fails.
          throw new ArgumentOutOfRangeException(nameof(baseOperation), baseOperation, "Unknown base operation function.");
      }
    }

    /// <summary>
    /// A nested class to manage the operations drag and drop functionality.
    /// </summary>
    private sealed class OperationDragDropData
      : IDropTarget,
        IDropSource
    {
      private readonly ScalarOperationsViewModel m_viewModel;
      private readonly IManuscriptDataViewModel m_document;
      private readonly Guid m_analysisId;

      public OperationDragDropData(
        ScalarOperationsViewModel viewModel,
        IManuscriptDataViewModel document,
        Guid analysisId)
      {
        m_viewModel = viewModel;
        m_document = document;
        m_analysisId = analysisId;
      }

      public bool IsValid(
        IDataObject data,
        DropTargetData dropData)
      {
        if (data.GetDataPresent(typeof(IScalarOperationViewModel)))
        {
          return true;
        }

        return false;
      }

      public void DoDrop(
        IDataObject data,
        DropTargetData dropData)
      {
        if (dropData.TargetItem is IScalarOperationViewModel targetOperation)
        {
          var draggedOperation = data.GetData<IScalarOperationViewModel>();
          if (draggedOperation != null)
          {
            var currentIndex = m_viewModel.OperationCollection.IndexOf(x => x.ChannelId == draggedOperation.ChannelId);
            var newIndex = m_viewModel.OperationCollection.IndexOf(x => x.ChannelId == targetOperation.ChannelId);
            if (currentIndex != newIndex)
            {
              if (dropData.InsertLocation == DropInsertLocation.Before)
              {
                // Move works on the list after the item has been taken out, so when moving down,
                // "before the target" is one slot earlier. For example, moving from 1 to before 4
                // gives slot 3.
                var moveTo = newIndex > currentIndex ? newIndex - 1 : newIndex;
                m_viewModel.OperationCollection.Move(currentIndex, moveTo);
              }
              else
              {
                // Dropping after the target when moving up needs one slot more. For example,
                // moving from 4 to after 1 gives slot 2.
                var moveTo = newIndex > currentIndex ? newIndex : newIndex + 1;
                m_viewModel.OperationCollection.Move(currentIndex, moveTo);
              }

              // The order is written back to the model as indices 0 to n-1 before the change is
              // reported, so that it is recorded for undo.
              UpdateChannelIndices(m_viewModel.OperationCollection);

              m_document.PropertiesChanged(
                m_analysisId,
                m_viewModel.ViewProperties,
                nameof(ScalarProperties.Operations),
                "Move operation");
            }
          } 
        }
      }

      /// <summary>
      /// Updates the channel indices so only the index property is up to date.
      /// </summary>
      /// <param name="channels">The analysis series collection.</param>
      private static void UpdateChannelIndices(
        ObservableCollection<IScalarOperationViewModel> channels)
      {
        for (var i = 0; i < channels.Count; i++)
        {
          channels[i].BaseOperation.Index = i;
        }
      }

      /// <summary>
      /// Creates the data object to transport during drag/drop
      /// </summary>
      /// <param name="draggedItem">The item to be dragged.</param>
      /// <returns>An <see cref="IDataObject"/> representing the supplied analysis
      /// series.</returns>
      public IDataObject CreateDataObject(
        object draggedItem)
      {
        // we really don't need the supplied dragged item, since
        // we used the dragged item that is set through the selection mechanism.

        if (m_viewModel.CurrentOperation == null)
        {
          // Returning null cancels the drag when nothing is selected; the drag always carries the
          // current selection, not the item under the pointer.
          return null;
        }

        return new DataObject(typeof(IScalarOperationViewModel), m_viewModel.CurrentOperation);
      }
    }
  }
}
