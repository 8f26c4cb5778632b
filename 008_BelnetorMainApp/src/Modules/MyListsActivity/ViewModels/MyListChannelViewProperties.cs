/*
 * Edits one channel row of a list view. A new row becomes real once a key is entered, and a first
 * expression may set both expression and key. Changes to Key and DefaultExpression are raised
 * again as changes of the visible properties, so that bindings refresh.
 */
using System;
using System.Windows.Controls;
using ZallaRen.AnalyticsProperties;
using Belnetor.MainApp.Documents.Lists;

namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels
{
  public class MyListChannelViewProperties : ListChannelViewPropertiesBase
  {
    public MyListChannelViewProperties() : base()
    {
      Observe("Key", OnKeyChanged);
      Observe("DefaultExpression", OnExpressionChanged);
    }

    public MyListChannelViewProperties(MyListViewProperties owner) : this()
    {
      Initialize(owner);
    }

    public override string SeriesExpression
    {
      get { return Expression; }
      set
      {
        // A blank expression on a new row is ignored, so the row stays new.
        if (IsNewItem && string.IsNullOrEmpty(value))
          return;

        if (IsNewItem || string.IsNullOrEmpty(Key))
        {
          // Rows in child lists skip this branch and only set Expression.
          if (!((MyListViewProperties)Owner).IsChildList)
          { 
            // this has to be first, so that subsequent changes cause HasUnsavedChanges
            SetExpressionAndKey(value);

            return;
          }
        }

        Expression = value;
      }
    }

    public string VisibleKey
    {
      get { return Key; }
      set
      {
        if (IsNewItem && !string.IsNullOrEmpty(value))
        {
          // Index and Key are set in one undo step. Index is the current channel count, so with
          // three channels the row gets index 3 and sorts last.
          using (var undo = Owner.BeginUndoTransaction(string.Empty))
          {
            Index = Owner.Channels.Count;
            Key = value;

            undo.Commit();
            IsNewItem = false;
          }

          return;
        }

        Key = value;
      }
    }

    public string VisibleExpression
    {
      get { return Expression ?? DefaultExpression; }
      // Entering the default again stores null, so the row falls back to DefaultExpression.
      set { SeriesExpression = (value == DefaultExpression) ? null : value; }
    }

    public override string this[string columnName]
    {
      get
      {
        // Validation for the visible key reports KeyError.
        if (columnName == nameof(VisibleKey))
          return KeyError;

        return base[columnName];
      }
    }

    private void OnKeyChanged()
    {
      OnPropertyChanged(nameof(VisibleKey));
    }

    private void OnExpressionChanged()
    {
      OnPropertyChanged(nameof(VisibleExpression));
    }
  }
}
