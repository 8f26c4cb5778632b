using System;
using System.Collections.Generic;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels
{
  /// <summary>
  /// Joins a list's view properties to its data model: an edit in the view is stored in the data
  /// model as one undo step (a <see cref="MyListUndoUnit"/>), and each validation of the data model
  /// is written back into the view properties.
  /// </summary>
  public sealed class MyListViewModel : IUndoTransactionTarget
  {
    private readonly MyListDataModel m_dataModel;
    private readonly IConverter m_converter;
    private int m_transactionDepth;

    public MyListViewModel(MyListDataModel dataModel, MyListValidator validator, IConverter converter)
    {
      m_dataModel = dataModel;
      m_converter = converter;
      validator.DataValidationCompleted += (_, e) => MyListViewProperties?.Update(e.Data);
    }

    /// <summary>
    /// The view properties of the list (set by the document factory).
    /// </summary>
    public MyListViewProperties MyListViewProperties { get; set; } = null!;

    public IUndoManager UndoManager { get; } = new UndoManager();

    public bool IsUpdatingFromCalculationResult => false;

    /// <summary>
    /// Stores the list's view properties in the data model after one of them (or one of its
    /// entries) has changed; nothing is stored when the stored form is unchanged.
    /// </summary>
    public void PropertiesChanged(IReadOnlyList<string> path, IReadOnlyList<object> itemsInPath, object? source, string? propertyName)
    {
      var properties = new AnalysisProperties(Guid.Empty, m_dataModel.GetPropertiesSnapshot());
      if (!properties.StoreNestedRecord(MyListViewProperties, m_converter))
      {
        return;
      }

      using var transaction = BeginUndoTransaction(propertyName ?? string.Empty);
      m_dataModel.UpdateManuscriptProperties(properties);
      transaction.Commit();
    }

    public IUndoTransaction BeginUndoTransaction(string description) => new UndoTransaction(this);

    /// <summary>
    /// The outermost transaction takes the data model's snapshot; on commit the step that restores
    /// it is added when the model has changed since.
    /// </summary>
    private sealed class UndoTransaction : IUndoTransaction
    {
      private readonly MyListViewModel m_owner;
      private readonly MyListUndoUnit? m_undoUnit;
      private bool m_done;

      public UndoTransaction(MyListViewModel owner)
      {
        m_owner = owner;
        if (owner.m_transactionDepth++ == 0)
          m_undoUnit = new MyListUndoUnit(owner.m_dataModel);
      }

      public void Commit()
      {
        if (m_done)
          return;
        End();
        if (m_undoUnit?.HasAnythingChanged() == true)
          m_owner.UndoManager.Add(m_undoUnit);
      }

      public void Dispose()
      {
        if (!m_done)
          End();
      }

      private void End()
      {
        m_done = true;
        m_owner.m_transactionDepth--;
      }
    }
  }
}
