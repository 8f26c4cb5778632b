/*
 * Manages one analysis's list of scalar operations (calculations) for the view. Commands add,
 * remove, cut, copy and paste ScalarOperation records in the model's Operations list, each change
 * inside an undo transaction on the document, and drag and drop reorders them. OperationCollection
 * holds one view model per operation, matched by ChannelId and ordered by Index;
 * UpdateOperationsCollection brings it in line with a given ScalarOperations, creating, keeping or
 * dropping view models. New and pasted operations take one past the highest existing Index. Copy
 * and cut fill a shared buffer of clones that paste reads and that enables the paste command.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Collections;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Scalar;
using ZallaRen.AnalyticsProperties.Analyses.Scalar.Operations;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Belnetor.MainApp.Documents
{
    public sealed partial class ScalarOperationsViewModel : PropertyChangedBase
    {
        private readonly IManuscriptDataViewModel m_document;
        private readonly IModalDialogHost m_modalHost;
        private readonly IRecordFactory m_recordFactory;
        private readonly Func<AddMultipleOperationsViewModel> m_addMultipleOperationsViewModelFactory;

        /// <summary>
        /// Replaced by UpdateOperationsCollection, so later commands act on the operations passed
        /// in most recently.
        /// </summary>
        private ScalarOperations m_operations;
        private IScalarOperationViewModel m_currentOperation;
        private bool m_canChangeOperationOrder;

        /// <summary>
        /// Filled and re-sorted by UpdateOperationsCollection, and also changed directly by remove
        /// and by drag-and-drop moves.
        /// </summary>
        public MultipleChangeObservableCollection<IScalarOperationViewModel> OperationCollection { get; } = new MultipleChangeObservableCollection<IScalarOperationViewModel>();

        /// <summary>
        /// viewProperties is kept only to be passed back to the document when a drag-and-drop move
        /// is reported.
        /// </summary>
        public ScalarOperationsViewModel(object viewProperties, IManuscriptDataViewModel document, Guid analysisId, ScalarOperations operations, IModalDialogHost modalHost, IRecordFactory recordFactory, Func<AddMultipleOperationsViewModel> addMultipleOperationsViewModelFactory)
        {
            ViewProperties = viewProperties;
            m_document = document;
            m_operations = operations;
            m_modalHost = modalHost;
            m_recordFactory = recordFactory;
            m_addMultipleOperationsViewModelFactory = addMultipleOperationsViewModelFactory;

            AddOperationCommand = new DelegateCommand<ScalarFunction?>(DoAddOperation);
            RemoveOperationCommand = new DelegateCommand<object>(DoRemoveOperation);
            CutOperationCommand = new DelegateCommand<object>(DoCutOperation);
            CopyOperationCommand = new DelegateCommand<object>(DoCopyOperation);
            // Paste is enabled only once copy or cut has filled the buffer; DoCopyOperation raises
            // CanExecuteChanged so the view re-queries this.
            PasteOperationCommand = new DelegateCommand<object>(DoPasteOperation, x => m_cutOrCopiedOperations != null);

            OperationsDragAndDopHandler = new OperationDragDropData(this, document, analysisId);
        }

        public ICommand AddOperationCommand { get; }
        public ICommand RemoveOperationCommand { get; }
        public ICommand CutOperationCommand { get; }
        public ICommand CopyOperationCommand { get; }
        public ICommand PasteOperationCommand { get; }
        public ICommand SortInputSeriesCommand { get; }

        /// <summary>
        /// The CommunityToolkit generator exposes this method as AddMultipleOperationsCommand.
        /// </summary>
        [RelayCommand]
        private void AddMultipleOperations()
        {
            var vm = m_addMultipleOperationsViewModelFactory();
            // A dialog result of false or null adds nothing and opens no undo step.
            if (!m_modalHost.ShowDialog(vm).GetValueOrDefault())
            {
                return;
            }

            // Taken once before the loop and then incremented. Example: with a highest Index of 4,
            // three values get Indexes 5, 6 and 7.
            int startIndex = GetOperationIndex();

            using (ManuscriptViewModelUndoTransaction undo = new ManuscriptViewModelUndoTransaction(m_document, "Add multiple operations"))
            {
                // Each value from the dialog becomes a strict ValueAt operation at a point in time
                // built with the Year relative unit, and all of them form one undo step.
                foreach (int date in vm.GetValues())
                {
                    PointInTime pit = PointInTime.CreateRelativePointInTime(PointInTimeRelativeUnit.Year, date);

                    ScalarOperation operation = new ScalarOperation()
                    {
                        ChannelId = Manuscript.CreateChannelId(),
                        Function = ScalarFunction.ValueAt,
                        Strict = true,
                        Date = pit,
                        Index = startIndex
                    };

                    m_operations.Operations.Add(operation);
                    startIndex++;
                }

                undo.Commit();
            }
        }


        /// <summary>
        /// A null function, such as a command without a parameter, is ignored.
        /// </summary>
        private void DoAddOperation(ScalarFunction? function)
        {
            if (!function.HasValue)
            {
                return;
            }

            int index = GetOperationIndex();

            ScalarOperation operation = new ScalarOperation()
            {
                ChannelId = Manuscript.CreateChannelId(),
                Function = function.Value,
                Index = index,
                Strict = true,
            };

            if (function == ScalarFunction.Percentile || function == ScalarFunction.LowerPercentileMean || function == ScalarFunction.UpperPercentileMean)
            {
                // Percentile and tail-mean functions start at 5.
                operation.Percentile = 5;
            }

            // Only the model list changes here; OperationCollection gets a view model for it in
            // UpdateOperationsCollection.
            m_operations.Operations.Add(operation);
        }

        /// <summary>
        /// Takes the highest Index in the list, plus one. An empty
        /// list gives 0.
        /// </summary>
        private int GetOperationIndex()
        {
            int index = 0;
            // LastOrDefault only tests for an empty list; the result comes from the maximum Index,
            // because the list need not be in Index order.
            ScalarOperation lastOperation = m_operations.Operations.LastOrDefault();
            if (lastOperation != null)
            {
                index = m_operations.Operations.Max(o => o.Index) + 1;
            }

            return index;
        }

        /// <summary>
        /// Expects the selected items as an IList of IScalarOperationViewModel; any other parameter
        /// or an empty selection does nothing.
        /// </summary>
        private void DoRemoveOperation(object commandParameter)
        {
            if (commandParameter is not System.Collections.IList selectedOperations)
            {
                return;
            }

            if (selectedOperations.Count == 0)
            {
                return;
            }

            // The items are copied to a separate list first, so the loop below does not enumerate
            // the passed-in list while items are removed from OperationCollection.
            List<IScalarOperationViewModel> operations = new List<IScalarOperationViewModel>(selectedOperations.Count);
            foreach (var item in selectedOperations)
            {
                // An item that is not an IScalarOperationViewModel throws InvalidCastException
                // before anything is removed.
                operations.Add((IScalarOperationViewModel)item);
            }

            // The view model and its operation are removed from both lists inside one undo step,
            // whose name turns plural for more than one item.
            using (ManuscriptViewModelUndoTransaction undo = new ManuscriptViewModelUndoTransaction(m_document, "Removed calculation" + (selectedOperations.Count > 1 ? "s" : string.Empty)))
            {
                foreach (IScalarOperationViewModel opVm in operations)
                {
                    ScalarOperation operation = opVm.BaseOperation;

                    OperationCollection.Remove(opVm);
                    m_operations.Operations.Remove(operation);
                }

                undo.Commit();
            }
        }

        private void DoCutOperation(object commandParameter)
        {
            if (commandParameter is not System.Collections.IList selectedOperations)
            {
                return;
            }

            if (selectedOperations.Count == 0)
            {
                return;
            }

            // Copy runs first so the buffer holds clones of the operations before they are
            // removed.
            DoCopyOperation(commandParameter);
            DoRemoveOperation(commandParameter);
        }

        /// <summary>
        /// Clones filled by copy and cut and read by paste. It stays null until the first copy and
        /// is only replaced, never cleared, so one copy can be pasted many times.
        /// </summary>
        List<ScalarOperation> m_cutOrCopiedOperations;
        private void DoCopyOperation(object commandParameter)
        {
            if (commandParameter is not System.Collections.IList selectedOperations)
            {
                return;
            }

            if (selectedOperations.Count == 0)
            {
                return;
            }

            m_cutOrCopiedOperations = new List<ScalarOperation>(selectedOperations.Count);
            // The foreach casts each item to IScalarOperationViewModel, so a foreign item throws
            // partway through filling the buffer.
            foreach (IScalarOperationViewModel opVm in selectedOperations)
            {
                m_cutOrCopiedOperations.Add(Clone(opVm.BaseOperation));
            }

            ((DelegateCommand<object>)PasteOperationCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Starts from a new operation with a fresh ChannelId, then copies the source's properties
        /// onto it through ApplyProperties2 using the record factory.
        /// </summary>
        public ScalarOperation Clone(ScalarOperation source)
        {
            ScalarOperation clone = new()
            {
                ChannelId = Manuscript.CreateChannelId(),
            };

            ManuscriptUtilities.ApplyProperties2(source, clone, m_recordFactory, null);

            return clone;
        }

        private void DoPasteOperation(object notUsed)
        {
            if (m_cutOrCopiedOperations != null)
            {
                using (ManuscriptViewModelUndoTransaction undo = new ManuscriptViewModelUndoTransaction(m_document, "Pasted calculation" + (m_cutOrCopiedOperations.Count > 1 ? "s" : string.Empty)))
                {
                    foreach (ScalarOperation operationToPaste in m_cutOrCopiedOperations)
                    {
                        // The buffered operation is cloned again on each paste, so repeated pastes
                        // add new objects instead of reusing the same instance.
                        ScalarOperation clone = Clone(operationToPaste);

                        // Recomputed after each add, so pasted items go to the end in buffer
                        // order. Example: a highest Index of 2 and two buffered items give Indexes
                        // 3 and 4.
                        clone.Index = GetOperationIndex();

                        m_operations.Operations.Add(clone);
                    }

                    undo.Commit();
                }
            }
        }

        /// <summary>
        /// Set only by UpdateOperationsCollection from its canChangeOrder argument.
        /// </summary>
        public bool CanChangeOperationOrder
        {
            get { return m_canChangeOperationOrder; }
            private set { UpdateProperty(ref m_canChangeOperationOrder, value); }
        }

        /// <summary>
        /// The nested OperationDragDropData instance, typed as object for binding.
        /// </summary>
        public object OperationsDragAndDopHandler { get; }

        public IScalarOperationViewModel CurrentOperation
        {
            get { return m_currentOperation; }
            set { UpdateProperty(ref m_currentOperation, value); }
        }

        public object ViewProperties { get; }

        /// <summary>
        /// Set true by UpdateOperationsCollection when a new operation became current in a list
        /// that already had items.
        /// </summary>
        [ObservableProperty]
        private bool scrollToSelectedItem;
        /// <summary>
        /// Caller passes the current operations and whether reordering is allowed. View models
        /// whose ChannelId still exists are kept, new operations get one, and the rest are dropped.
        /// OperationCollection is then replaced in Index order only if its count or order differs.
        /// </summary>
        public void UpdateOperationsCollection(ScalarOperations operations, bool canChangeOrder)
        {
            CanChangeOperationOrder = canChangeOrder;
            m_operations = operations;

            List<IScalarOperationViewModel> currentOperationCollection = OperationCollection.ToList();
            var operationCollectionToBeRemoved = new List<IScalarOperationViewModel>(currentOperationCollection);

            IScalarOperationViewModel newCurrentOperation = CurrentOperation;
            // Records whether the list was empty, so the first fill after an empty list does not
            // move the selection to the last added operation.
            bool hadOperations = currentOperationCollection.Any();
            ScrollToSelectedItem = false;

            // Walks the model in Index order and looks up each operation's view model by
            // ChannelId.
            foreach (ScalarOperation operation in m_operations.Operations.OrderBy(a => a.Index))
            {
                IScalarOperationViewModel opVm = currentOperationCollection.FirstOrDefault(o => o.ChannelId == operation.ChannelId);
                if (opVm == null)
                {
                    // new
                    IScalarOperationViewModel operationViewModel = CreateOperationViewModel(operation);

                    currentOperationCollection.Add(operationViewModel);

                    // With no current operation, the first new one in Index order is picked.
                    if (newCurrentOperation == null)
                    {
                        newCurrentOperation = operationViewModel;
                    }
                    // When the list already had items, each new operation overrides the choice, so
                    // the last new one in Index order becomes current and the view is asked to
                    // scroll to it.
                    if (hadOperations)
                    {
                        newCurrentOperation = operationViewModel;
                        ScrollToSelectedItem = true;
                    }
                }
                else
                {
                    // existing item in both collections, not to be removed
                    operationCollectionToBeRemoved.Remove(opVm);
                }
            }

            // remove deleted operations
            foreach (IScalarOperationViewModel opVm in operationCollectionToBeRemoved)
            {
                // Dropping view models whose operation is gone leaves only those still in the
                // model.
                _ = currentOperationCollection.Remove(opVm);
            }

            // sort
            var sorted = currentOperationCollection.OrderBy(a => a.BaseOperation.Index);

            // manually execute collection change if necessary to be sure not to spam an empty collection change
            if (currentOperationCollection.Count != OperationCollection.Count || HasIndexChangeToOperations(sorted))
            {
                // Clear plus AddRange replaces the whole list; when count and order already match,
                // OperationCollection is left untouched and raises nothing.
                OperationCollection.Clear();
                OperationCollection.AddRange(currentOperationCollection.OrderBy(a => a.BaseOperation.Index));
            }

            // Runs after the refresh, so a newly created view model is already in
            // OperationCollection when it becomes current.
            CurrentOperation = newCurrentOperation;
        }

        /// <summary>
        /// Compares by reference, position by position. It is reached only when both lists have the
        /// same count, because the || short-circuits otherwise, so the indexing stays in range.
        /// </summary>
        private bool HasIndexChangeToOperations(IEnumerable<IScalarOperationViewModel> sorted)
        {
            int index = 0;
            foreach (var item in sorted)
            {
                if (OperationCollection[index++] != item)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Maps each function to the view model that edits its parameters; NthLastValue gets a
        /// minimum Periods of 1. A function not listed throws ArgumentOutOfRangeException, so any
        /// ScalarFunction that can appear in the list needs a case here.
        /// </summary>
        private static IScalarOperationViewModel CreateOperationViewModel(ScalarOperation baseOperation)
        {
            return baseOperation.Function switch
            {
                ScalarFunction.Close or
                ScalarFunction.High or
                ScalarFunction.Low or
                ScalarFunction.Mean or
                ScalarFunction.Median or
                ScalarFunction.Open or
                ScalarFunction.StandardDeviation or
                ScalarFunction.Standardize
                => new ScalarRangeOperationViewModel(baseOperation),
                ScalarFunction.StandardizeAt => new ScalarStandardizeAtOperationViewModel(baseOperation),

                ScalarFunction.Last or 
                ScalarFunction.LastCommon or 
                ScalarFunction.LastNonForecast
                => new ScalarOperationViewModel(baseOperation),
                ScalarFunction.PerformanceYearToDate or
                ScalarFunction.PerformanceQuarterToDate or
                ScalarFunction.PerformanceMonthToDate or
                ScalarFunction.PerformanceWeekToDate
                => new ScalarPerformanceToDateOperationViewModel(baseOperation),
                ScalarFunction.PerformanceSpecificDate or
                ScalarFunction.RateOfChangeSince
                => new ScalarRangePerformanceToDateOperationViewModel(baseOperation),
                ScalarFunction.PerformanceYearBack or
                ScalarFunction.PerformanceQuartersBack or
                ScalarFunction.PerformanceMonthsBack or
                ScalarFunction.PerformanceWeeksBack
                => new ScalarPerformanceBackOperationViewModel(baseOperation),
                ScalarFunction.ValueAt or
                ScalarFunction.PercentageProportion
                => new ScalarPointInTimeOperationViewModel(baseOperation),
                ScalarFunction.NthLastValue => new ScalarIndexFromLastOperationViewModel(baseOperation, minValue: 1),
                ScalarFunction.Percentile or
                ScalarFunction.UpperPercentileMean or
                ScalarFunction.LowerPercentileMean or
                ScalarFunction.TrimPercentileMean
                => new ScalarPercentileOperationViewModel(baseOperation),
                _ => throw new ArgumentOutOfRangeException(nameof(baseOperation), baseOperation, "Unknown base operation function.")
            };
        }

        /// <summary>
        /// Drag-and-drop handler for the operation list. It moves the dragged view model, rewrites
        /// every Index to the new order and reports the change to the document.
        /// </summary>
        private sealed class OperationDragDropData : IDropTarget, IDropSource
        {
            private readonly ScalarOperationsViewModel m_viewModel;
            private readonly IManuscriptDataViewModel m_document;
            private readonly Guid m_analysisId;

            public OperationDragDropData(ScalarOperationsViewModel viewModel, IManuscriptDataViewModel document, Guid analysisId)
            {
                m_viewModel = viewModel;
                m_document = document;
                m_analysisId = analysisId;
            }

            /// <summary>
            /// Accepts any drag carrying an IScalarOperationViewModel, whatever the drop position.
            /// </summary>
            public bool IsValid(IDataObject data, DropTargetData dropData)
            {
                if (data.GetDataPresent(typeof(IScalarOperationViewModel)))
                {
                    return true;
                }

                return false;
            }

            public void DoDrop(IDataObject data, DropTargetData dropData)
            {
                // A drop onto anything other than an operation view model is ignored.
                if (dropData.TargetItem is IScalarOperationViewModel targetOperation)
                {
                    IScalarOperationViewModel dragged = data.GetData<IScalarOperationViewModel>();
                    if (dragged != null)
                    {
                        // Positions are found by ChannelId rather than by reference.
                        int draggedIndex = m_viewModel.OperationCollection.IndexOf(x => x.ChannelId == dragged.ChannelId);
                        int targetIndex = m_viewModel.OperationCollection.IndexOf(x => x.ChannelId == targetOperation.ChannelId);

                        if (draggedIndex != targetIndex)
                        {
                            if (dropData.InsertLocation == DropInsertLocation.Before)
                            {
                                // Move removes the item before inserting it, so a target after the
                                // dragged item is one lower. Example: dragging from 1 to before 4
                                // lands at 3, and dragging from 4 to before 1 lands at 1.
                                int newIndex = targetIndex > draggedIndex ? targetIndex - 1 : targetIndex;

                                m_viewModel.OperationCollection.Move(draggedIndex, newIndex);
                            }
                            else
                            {
                                // Example: dragging from 1 to after 4 lands at 4, right after the
                                // target, which has shifted to 3; dragging from 4 to after 1 lands
                                // at 2.
                                int newIndex = targetIndex > draggedIndex ? targetIndex : targetIndex + 1;

                                m_viewModel.OperationCollection.Move(draggedIndex, newIndex);
                            }

                            // Index values become 0 to n-1 in the new list order, so the model
                            // order matches what the view shows.
                            UpdateChannelIndices(m_viewModel.OperationCollection);

                            // Reports the Operations change of this analysis to the document under
                            // the label "Move operation".
                            m_document.PropertiesChanged(m_analysisId, m_viewModel.ViewProperties, nameof(ScalarProperties.Operations), "Move operation");
                        }
                    }
                }
            }

            private static void UpdateChannelIndices(ObservableCollection<IScalarOperationViewModel> channels)
            {
                for (int i = 0; i < channels.Count; i++)
                {
                    channels[i].BaseOperation.Index = i;
                }
            }

            /// <summary>
            /// Uses CurrentOperation rather than draggedItem, so the drag carries the selected
            /// operation; with no selection it returns null.
            /// </summary>
            public IDataObject CreateDataObject(object draggedItem)
            {
                return m_viewModel.CurrentOperation != null
                    ? new DataObject(typeof(IScalarOperationViewModel), m_viewModel.CurrentOperation)
                    : null;
            }
        }
    }
}
