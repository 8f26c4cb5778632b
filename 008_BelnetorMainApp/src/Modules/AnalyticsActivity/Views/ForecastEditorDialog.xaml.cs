using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ZallaRen.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Utilities;
using Belnetor.MainApp.Documents;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.Views
{
	public sealed partial class ForecastEditorDialog : Dialog, IDialogView<ForecastEditorViewModel>, IView<ForecastEditorViewModel>, IWindowView
	{
		public new ForecastEditorViewModel Model
		{
			// This is null when DataContext is not a ForecastEditorViewModel. The command handlers
			// check for that; DialogLoaded does not.
			get { return DataContext as ForecastEditorViewModel; }
			set { DataContext = value; }
		}

		public ForecastEditorDialog()
		{
			
			InitializeComponent();
		}

		/// <summary>
		/// Only an accepting close is validated; Close(false) always goes through, even with
		/// invalid values, so cancelling never gets stuck.
		/// </summary>
		public override void Close(bool result)
		{
			// Prevent closing when there are invalid values.
			if (result && !ValidationHelper.IsValid(this))
            {
                return;
            }
			
			base.Close(result);
		}

		private void ExecutePaste(object sender, ExecutedRoutedEventArgs e)
		{
			
			// A single object handles the paste command
			// associated with both grids. A reference to
			// the grid that raisd the Apply paste command
			// is attached to the event arg originalSource
			// property. 
			
			BelnetorRadGridView target = sender as BelnetorRadGridView;

			if (target != null)
			{
				// Note: Calling CancelEdit() twice fixes the problem 
				// with cells flashing orange briefly after applying a 
				// paste action.
				
				target.CancelEdit();
				target.CancelEdit();

				// Paste is anchored on the first selected cell only, and the rest of a multi-cell
				// selection is ignored.
				if (target.SelectedCells.Count > 0)
				{
					ForecastEditorViewModel model = DataContext as ForecastEditorViewModel;

					if (model != null)
					{
						// The oldest approach was to pass the selected cells
						// to the apply paste view model method. This worked
						// for old QuanoVel where single selection was allowed
						// and there was always a single selection to deal with.
						// It also worked for older QuanoVel due to the fact 
						// that paste ops were only conducted on the source grid
						// so having two grids with potentially different selections
						// was less the issue. It had no affect on the new grid design
						// where the data bindings imply the target grid is the
						// one within view. QuanoVel 5 at this point introduced the
						// concept of multiple selection in a grid. For the forecast
						// dialog, to keep the code simple the old selection could not
						// change, the copied data is sent to the upper left cell of 
						// the selection.
						
						GridViewCellInfo gridViewCellInfo = target.SelectedCells.First<GridViewCellInfo>();
						
						// Store the cut or paste cells.
						
						model.PasteFromClipboard(
							
							// If multiple selection were to come back then
							// we can make an update here without having to
							// additionally pass the grid in as another
							// parameter. 
							
							startForecast: (ForecastObservationViewModel)gridViewCellInfo.Item ,
							
							// The bound data fields on the view model to target with the paste
							// operation. This correctly selects what data on the targeted
							// forecast observations is subjected to manipulation from the
							// clipboard, which due to the unique readonly data characteristics
							// of the editor grid can vary based on which column has the 
							// selected cell current. 
							
							boundSelectedFields: PastableBoundDataFields(gridViewCellInfo, target),
							
							// As the cell info data is only one cell, we need to supply more
							// information about where the data being pasted into is situated.
							// This provides a shortcut to that information. 
							
							dataSource: (IEnumerable<ForecastObservationViewModel>)target.ItemsSource
						);
					}
				}
			}
		}

		private void ExecuteCut(object sender, ExecutedRoutedEventArgs e)
		{
			BelnetorRadGridView target = sender as BelnetorRadGridView;

			if (target != null)
			{
				// Fixes problem with cells flashing orange briefly after applying a cut action. 
				target.CancelEdit();
				target.CancelEdit();

				if (target.SelectedCells.Count > 0)
				{
					ForecastEditorViewModel model = DataContext as ForecastEditorViewModel;

					// Copy runs before the delete so the clipboard receives the values as they
					// were.
					if (model != null)
					{
						// Copy the selected cells into the clipboard.
						ApplicationCommands.Copy.Execute(null, target);
						
						// Delete data from cells.
						model.DeleteSelectedValues(DeletableBoundDataFields(target.SelectedCells));
					}
				}
			}
		}

		private void ExecuteDelete(object sender, ExecutedRoutedEventArgs e)
		{
			BelnetorRadGridView target = sender as BelnetorRadGridView;

			if (target != null)
			{
				// Fixes problem with cells flashing orange briefly after applying a cut action.
				target.CancelEdit();
				target.CancelEdit();

				if (target.SelectedCells.Count > 0)
				{
					ForecastEditorViewModel model = DataContext as ForecastEditorViewModel;

					// Unlike paste, delete covers every selected cell.
					if (model != null)
					{
						// Delete data from cells.
						model.DeleteSelectedValues(DeletableBoundDataFields(target.SelectedCells));
					}
				}
			}
		}

		private void ExecuteUndo(object sender, ExecutedRoutedEventArgs e)
		{
			BelnetorRadGridView target = sender as BelnetorRadGridView;

			if (target != null)
			{
				// Fixes problem with cells flashing orange briefly after applying a cut action.
				target.CancelEdit();
				target.CancelEdit();

				ForecastEditorViewModel model = DataContext as ForecastEditorViewModel;

				if (model != null)
				{
					// Undo needs no selection; only the model's undo history decides.
					model.UndoLastPasteOrDelete();
				}
			}
		}

		private void CanExecutePaste(object sender, CanExecuteRoutedEventArgs e)
		{
			// Paste needs text on the clipboard and an editable column under the first selected
			// cell.
			e.CanExecute = Clipboard.ContainsData(DataFormats.Text) && IsSelectedCellEditable(sender);
		}

		private void CanExecuteCut(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = IsSelectedCellEditable(sender);
		}

		/// <summary>
		/// Only the first selected cell's column is checked, so a selection that also spans
		/// read-only columns still passes. An empty selection, or a sender that is not a grid,
		/// gives false.
		/// </summary>
		private static bool IsSelectedCellEditable(object grid)
		{
			GridViewColumn column;
			BelnetorRadGridView target = grid as BelnetorRadGridView;
			if (target != null)
			{
				// We can only make a decision on the first cell detected. 
				var firstCell = target.SelectedCells.FirstOrDefault();
				if (firstCell != null)
				{
					column = firstCell.Column;
					return !column.IsReadOnly;
				}
			}

			return false;
		}

		private void CanExecuteDelete(object sender, CanExecuteRoutedEventArgs e)
		{
			// Delete is enabled under the same rule as cut.
			CanExecuteCut(sender, e);
		}

		private void CanExecuteUndo(object sender, CanExecuteRoutedEventArgs e)
		{
			// Undo stays disabled for a sender that is not a grid, or when DataContext is not a
			// ForecastEditorViewModel.
			if (sender is BelnetorRadGridView)
			{
				ForecastEditorViewModel model = DataContext as ForecastEditorViewModel;

				if (model != null)
				{
					e.CanExecute = model.CanUndo;
					return;
				}
			}

			e.CanExecute = false;
		}

		/// <summary>
		/// Determines the bound data fields the paste operation is applied to with
		/// the forecast observation model.
		/// </summary>
		/// <param name="upperLeftSelectedCell">The upper left selection cell of multiple selection or a single selection</param>
		/// <param name="grid">The grid where the selection took place</param>
		/// <returns>The data field which the paste operation will target on the view model</returns>
		private static IReadOnlyCollection<string> PastableBoundDataFields(GridViewCellInfo upperLeftSelectedCell, BelnetorRadGridView grid)
		{
			// If this column is missing (null) or editable, the else branch applies.
			// ValuesAndForecastsGrid declares no ValueRelativeDate column, so it always takes the
			// else branch.
			GridViewColumn relativeDateColumn = grid.Columns["ValueRelativeDate"];

			// Precondition: Relative values grid is bound to the Series not the Observation data
			if (relativeDateColumn != null && relativeDateColumn.IsReadOnly)
			{
				// A paste anchored on the date column writes both the date and the value fields.
				// One anchored on the value column writes only the value.
				if (upperLeftSelectedCell.Column.UniqueName == "RelativeObservationDate")
				{
					return new[]
					{
						"RelativeObservationDate",
						"ForecastValue"
					};
				}

				if (upperLeftSelectedCell.Column.UniqueName == "ScaleAdjustedForecastValue")
				{
					return new[] { "ForecastValue" };
				}
			}
			else
			{
				// The pastable properties are differnt when the relative date column is available. These
				// other properties are added with a copy/paste.

				if (upperLeftSelectedCell.Column.UniqueName == "RelativeObservationDate")
				{
					return new[] { "RelativeObservationDate", "ForecastValue", "ValueRelativeDate" };
				}

				if (upperLeftSelectedCell.Column.UniqueName == "ScaleAdjustedForecastValue")
				{
					return new[] { "ForecastValue", "ValueRelativeDate" };
				}

				if (upperLeftSelectedCell.Column.UniqueName == "ValueRelativeDate")
				{
					return new[] { "ValueRelativeDate" };
				}
			}

			// Any other anchor column gives no fields, so nothing is pasted.
			return Array.Empty<string>();
		}
		
		private static IEnumerable<Pair<string, ForecastObservationViewModel>> DeletableBoundDataFields(IEnumerable<GridViewCellInfo> cells)
		{
			// Each cell becomes a pair of column unique name and row item. Rows must be
			// ForecastObservationViewModel or the cast throws.
			return cells.Select(x => new Pair<string, ForecastObservationViewModel>(x.Column.UniqueName,
			                                                                         (ForecastObservationViewModel) x.Item));
		}

		private void DialogLoaded(object sender, RoutedEventArgs e)
		{
			// Model is read with no null check, so DataContext must already hold a
			// ForecastEditorViewModel when Loaded fires.
			if (Model.Values.Count > 0)
			{
				ValuesGrid.ScrollIntoView(Model.Values.Last());
			}

			// StartIndex + Count is the first period past the observed data. For example,
			// StartIndex 100 and Count 40 give index 140, the first forecast period.
			DateTime breakPoint = Model.Series.Calendar.GetTimeFromIndex(Model.Series.Observations.StartIndex + Model.Series.Observations.Count);
			PointInTime last = new PointInTime(breakPoint);
			// Finds the row at that break and moves 20 rows further on. If the break date is
			// absent or fewer than 20 rows follow it, item is null and the grid is not scrolled.
			ForecastObservationViewModel item = Model.ValuesAndForecasts.SkipWhile(x => x.AbsoluteObservationDate != last).Skip(20).FirstOrDefault();

			if (item != null)
			{
				ValuesAndForecastsGrid.ScrollIntoView(item);
			}
		}
	}
}
