using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using AP = ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using IViewModelNewItem = ZallaRen.AnalyticsProperties.IViewModelNewItem;

namespace Belnetor.MainApp.Documents
{
  /// <summary>
  /// Series list view properties.
  /// </summary>
  public sealed class SeriesListChannelViewProperties
    : SeriesListChannelProperties,
      IStandardChannelView,
      IEditableObject,
      IEntityIdentifierSource,
      IViewModelNewItem,
      IDataErrorInfo
  {
    private string m_description;
    private bool m_hasInputError;
    private bool m_usesDiscontinuedSeries;
    private IReadOnlyCollection<EntityReference> m_entityReferences;
    private IReadOnlyCollection<ItemIdentifier> m_allCurrentInputSeries;
    private bool m_isNewItem;
    private bool m_isList;

    private readonly Stack<ManuscriptViewModelUndoTransaction> m_undoTransactions
      = new Stack<ManuscriptViewModelUndoTransaction>();

    /// <summary>
    /// Initializes a new instance of the <see cref="SeriesListChannelViewProperties"/> class.
    /// </summary>
    public SeriesListChannelViewProperties()
    {
      EditCustomDescriptionCommand = new DelegateCommand<object>(ExecuteEditCustomDescription);

      // Both the choice of modes and the effective mode depend on IsList, so a change to it
      // refreshes both.
      Observe(nameof(IsList), () =>
      {
        OnPropertyChanged(nameof(ExpressionDescriptionModes));
        OnPropertyChanged(nameof(ActualExpressionDescriptionMode));
      });
      // ActualExpressionDescriptionMode is derived from ExpressionDescriptionMode, so it must be
      // refreshed whenever the stored mode changes.
      Observe(nameof(ExpressionDescriptionMode), () =>
      {
        OnPropertyChanged(nameof(ActualExpressionDescriptionMode));
      });
    }

    private void ExecuteEditCustomDescription(object obj)
    {
      // ReSharper disable once ArrangeThisQualifier
      this.SeriesListViewProperties?.EditCustomDescription(this);
    }

    /// <summary>
    /// The order matters: ExpressionDescriptionModes drops the last entry for lists.
    /// </summary>
    static private readonly ValueDescription<AP.ExpressionDescriptionMode>[] TheExpressionDescriptionModes =
    {
      new ValueDescription<AP.ExpressionDescriptionMode>(AP.ExpressionDescriptionMode.Auto, "Automatic"),
      new ValueDescription<AP.ExpressionDescriptionMode>(AP.ExpressionDescriptionMode.Expression, "Expression"),
      new ValueDescription<AP.ExpressionDescriptionMode>(AP.ExpressionDescriptionMode.Custom, "Custom"),
      new ValueDescription<AP.ExpressionDescriptionMode>(AP.ExpressionDescriptionMode.Entity, "Reference"),
    };

    #region DataProperties

    /// <summary>
    /// Gets or sets analysisChannelId.
    /// </summary>
    [ManuscriptChannelIdProperty]
    public string AnalysisChannelId { get; set; }

    /// <summary>
    /// Gets or sets Manuscript.
    /// </summary>
    public IManuscriptDataViewModel Manuscript { get; set; }

    /// <summary>
    /// Gets or sets SeriesListViewProperties.
    /// </summary>
    public SeriesListViewProperties SeriesListViewProperties { get; set; }

    /// <summary>
    /// The command to edit the custom description.
    /// </summary>
    public ICommand EditCustomDescriptionCommand { get; }

    /// <summary>
    /// Gets or sets the all current input series.
    /// </summary>
    public IReadOnlyCollection<ItemIdentifier> AllCurrentInputSeries
    {
      get
      {
        return this.m_allCurrentInputSeries;
      }

      set
      {
        // Only a different collection instance raises a change; mutating the same instance does
        // not notify.
        if (!ReferenceEquals(this.m_allCurrentInputSeries, value))
        {
          this.m_allCurrentInputSeries = value;
          OnPropertyChanged(nameof(AllCurrentInputSeries));
        }
      }
    }

    /// <summary>
    /// Gets AllReferenceInputSeries.
    /// </summary>
    public ICollection<string> AllReferenceInputSeries
    {
      get
      {
        // Only non-list input series are included, by distinct name. With no inputs the result is
        // an empty list, never null.
        return this.AllCurrentInputSeries?
                 .Where(x => x.IsList == false)
                 .Select(x => x.Name)
                 .Distinct()
                 .ToList() ?? new List<string>();
      }
    }

    /// <summary>
    /// Gets the EntityReferences property (from server).
    /// </summary>
    public IReadOnlyCollection<EntityReference> EntityReferences
    {
      get
      {
        return this.m_entityReferences;
      }

      set
      {
        // Only a different collection instance raises a change; mutating the same instance does
        // not notify.
        if (!ReferenceEquals(this.m_entityReferences, value))
        {
          this.m_entityReferences = value;
          OnPropertyChanged(nameof(EntityReferences));
        }
      }
    }

    /// <summary>
    /// Gets the expression description.
    /// </summary>
    public string Description
    {
      get
      {
        return this.m_description;
      }

      set
      {
        // This property is computed on the server, so we make this
        // a notify-only changed property in order to avoid saving it.
        UpdateProperty(ref this.m_description, value);
      }
    }

    /// <summary>
    /// Gets or sets the editable version of the description.
    /// </summary>
    public string EditableDescription
    {
      get
      {
        return Description;
      }

      set
      {
        if (Description != value)
        {
          // The custom text, the switch to Custom mode and the shown description are grouped in
          // one undo transaction, so a single undo reverts all three.
          using (var undo = new ManuscriptViewModelUndoTransaction(Manuscript, "Edit description"))
          {
            CustomDescription = value;
            ExpressionDescriptionMode = ExpressionDescriptionMode.Custom;
            // Description is set last, so EditableDescription already reads the new value when the
            // Description change is raised.
            Description = value;
            undo.Commit();
          }
        }
      }
    }

    /// <summary>
    /// Does the SeriesExpression have a syntax error.
    /// </summary>
    public bool HasInputError
    {
      get
      {
        return this.m_hasInputError;
      }

      set
      {
        if (value != m_hasInputError)
        {
          this.m_hasInputError = value;

          // --------------------------------------------------
          //
          // Note we set all properties to changed when this property changes,
          // so that the validation message is updated.
          //
          // --------------------------------------------------

          OnPropertyChanged(string.Empty);
          OnPropertyChanged(nameof(HasInputError));
        }
      }
    }

    /// <summary>
    /// Gets or sets whether [uses discontinued series].
    /// </summary>
    public bool UsesDiscontinuedSeries
    {
      get
      {
        return this.m_usesDiscontinuedSeries;
      }

      set
      {
        UpdateProperty(ref this.m_usesDiscontinuedSeries, value);
      }
    }

    /// <summary>
    /// Gets a value indicating whether we are a list.
    /// </summary>
    public bool IsList
    {
      get
      {
        return this.m_isList;
      }

      set
      {
        UpdateProperty(ref this.m_isList, value);
      }
    }

    /// <summary>
    /// Gets or sets ActualExpressionDescriptionMode.
    /// </summary>
    public AP.ExpressionDescriptionMode ActualExpressionDescriptionMode
    {
      get
      {
        // A list row can still hold Entity (reference) from an earlier state; it is reported as
        // Auto without changing the stored mode.
        if (this.IsList && (this.ExpressionDescriptionMode == AP.ExpressionDescriptionMode.Entity))
        {
          // Entity (reference) is only a valid mode when we are not a list.
          return AP.ExpressionDescriptionMode.Auto;
        }

        return this.ExpressionDescriptionMode;
      }

      set
      {
        ExpressionDescriptionMode = value;
      }
    }

    /// <summary>
    /// Gets the user-selectible expression description modes.
    /// </summary>
    public IEnumerable<ValueDescription<AP.ExpressionDescriptionMode>> ExpressionDescriptionModes
    {
      get
      {
        if (IsList)
        {
          // Entity (reference) is only a valid mode when we are not a list.
          return TheExpressionDescriptionModes.Take(3);
        }
        else
        {
          return TheExpressionDescriptionModes.Wrap();
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether we're a newly added object.
    /// </summary>
    public bool IsNewItem
    {
      get
      {
        return this.m_isNewItem;
      }

      set
      {
        UpdateProperty(ref this.m_isNewItem, value);
      }
    }

    /// <summary>
    /// Gets whether we are being edited.
    /// </summary>
    public bool IsBeingEdited
    {
      get
      {
        return this.m_undoTransactions.Count > 0;
      }
    }

    /// <summary>
    /// IEditableObject.BeginEdit implementation.
    /// </summary>
    public void BeginEdit()
    {
      // Nested BeginEdit calls stack their transactions. Each EndEdit or CancelEdit closes only
      // the innermost one.
      this.m_undoTransactions.Push(new ManuscriptViewModelUndoTransaction(Manuscript, "Edit expression"));
      OnPropertyChanged(nameof(IsBeingEdited));
    }

    /// <summary>
    /// IEditableObject.EndEdit implementation.
    /// </summary>
    public void EndEdit()
    {
      // An EndEdit with no open transaction is ignored, but the new-item check below still runs.
      if (this.m_undoTransactions.Count > 0)
      {
        var undo = this.m_undoTransactions.Pop();

        undo.Commit();
        undo.Dispose();
        OnPropertyChanged(nameof(IsBeingEdited));
      }

      // A new row stops counting as new only once any field differs from its defaults, so an empty
      // committed row stays new.
      if (IsNewItem && HasChanges())
      {
        IsNewItem = false;
      }
    }

    /// <summary>
    /// IEditableObject.CancelEdit implementation.
    /// </summary>
    public void CancelEdit()
    {
      if (this.m_undoTransactions.Count > 0)
      {
        // Disposing a transaction without Commit abandons that edit.
        this.m_undoTransactions.Pop().Dispose();
        OnPropertyChanged(nameof(IsBeingEdited));
      }
    }

    /// <summary>
    /// Cancels all pending edits.
    /// </summary>
    public void CancelAllEdits()
    {
      // No IsBeingEdited notification is raised here, unlike in CancelEdit.
      while (this.m_undoTransactions.Count > 0)
      {
        this.m_undoTransactions.Pop().Dispose();
      }
    }

    /// <summary>
    /// Handles property values being changed.
    /// </summary>
    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      base.OnPropertyChanged(e);
      switch (e.PropertyName)
      {
        case nameof(AP.ExpressionDescriptionMode):
          if (ExpressionDescriptionMode == AP.ExpressionDescriptionMode.Custom && CustomDescription == null)
          {
            // Automatically set the custom description to the current description if
            // we transition to custom, but there is no prior custom description.
            // We use our internal member variable, which doesn't contain the exception.
            CustomDescription = (this.m_description ?? string.Empty).Replace("\r\n", " ").Replace("\n", " ");
          }

          // A mode change can alter what EditableDescription should show, so it falls through to
          // raise that notification as well.
          goto case nameof(Description);

        case nameof(Description):
          OnPropertyChanged(nameof(EditableDescription));
          break;

        case nameof(SeriesExpression):
          // Any expression change sets Dummy.
          Dummy = true;
          break;
      }
    }
    #endregion

    #region IEntityIdentifierSource Members

    /// <summary>
    /// Gets the Identifiers property.
    /// </summary>
    IEnumerable<object> IEntityIdentifierSource.Identifiers
    {
      get
      {
        // Yields list references as their own identifier, plus non-entity references not using
        // embedded series, wrapped by name. Duplicates are removed, and a null EntityReferences
        // gives an empty sequence.
        return (from s in this.EntityReferences ?? Enumerable.Empty<EntityReference>()

                where (s.IsList || (s.Kind != ReferenceKind.Relative && !s.IsUsingEmbeddedSeries))

                select (s.IsList ? (object)s.Identifier : new InternalIdentifier(s.Entity?.PrimaryName ?? s.Identifier.Name))).Distinct();
      }
    }
    #endregion

    private bool HasChanges()
    {
      // Any non-default mode or any non-blank text field counts as a change.
      return (ExpressionDescriptionMode != AP.ExpressionDescriptionMode.Auto) ||
             (string.IsNullOrWhiteSpace(this.SeriesExpression) == false) ||
             (string.IsNullOrWhiteSpace(this.CustomDescription) == false) ||
             (string.IsNullOrWhiteSpace(this.DescriptionEntity) == false) ||
             (string.IsNullOrWhiteSpace(this.AnalysisText) == false);
    }

    #region IDataErrorInfo

    /// <summary>
    /// Gets the error information for a specified property.
    /// </summary>
    /// <param name="columnName">Name of the column.</param>
    /// <returns></returns>
    public string this[string columnName]
    {
      get
      {
        if (columnName == nameof(this.SeriesExpression))
        {
          // While HasInputError is set, Description holds the error text, so it becomes the
          // validation message for the expression column.
          return this.HasInputError ? this.Description : string.Empty;
        }

        return string.Empty;
      }
    }

    /// <summary>
    /// Gets the error message for the property with the given name.
    /// </summary>
    public string Error
    {
      get
      {
        return string.Empty;
      }
    }
    #endregion

    #region Private Classes

    /// <summary>
    /// Stands for a referenced series by name only, always with the entity type "TimeSeries".
    /// </summary>
    private sealed class InternalIdentifier : IEntityIdentifier
    {
      public InternalIdentifier(string primaryName)
      {
        this.PrimaryName = primaryName;
      }

      public string PrimaryName { get; }

      public string EntityType
      {
        get
        {
          return "TimeSeries";
        }
      }
    }
    #endregion
  }
}
