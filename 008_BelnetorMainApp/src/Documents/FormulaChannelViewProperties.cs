using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Formula;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.ViewModels;

using Prism.Commands;

namespace Belnetor.MainApp.Documents
{
    /// <summary>
    /// Channel view properties for a formula channel.
    /// </summary>
    public sealed class FormulaChannelViewProperties : FormulaChannelProperties, IEditableObject, IViewModelNewItem, IDataErrorInfo
    {
        /// <summary>
        /// The order matters: the non-list mode list is these four items and the list mode takes
        /// the first three, so Reference must stay last.
        /// </summary>
        private static readonly ValueDescription<ExpressionDescriptionMode>[] TheExpressionDescriptionModes = new[]
        {
            new ValueDescription<ExpressionDescriptionMode>(ExpressionDescriptionMode.Auto, "Automatic"),
            new ValueDescription<ExpressionDescriptionMode>(ExpressionDescriptionMode.Expression, "Expression"),
            new ValueDescription<ExpressionDescriptionMode>(ExpressionDescriptionMode.Custom, "Custom"),
            new ValueDescription<ExpressionDescriptionMode>(ExpressionDescriptionMode.Entity, "Reference")
        };

        /// <summary>
        /// Creates a new <see cref="FormulaChannelViewProperties"/> instance.
        /// </summary>
        public FormulaChannelViewProperties()
        {
            EditCustomDescriptionCommand = new DelegateCommand<object>(ExecuteEditCustomDescription);

            // Toggling IsList changes both the offered modes and whether Reference is shown as
            // Automatic, so both bound values are refreshed.
            Observe(nameof(IsList), () =>
            {
                OnPropertyChanged(nameof(ExpressionDescriptionModes));
                OnPropertyChanged(nameof(ActualExpressionDescriptionMode));
            });

            // ActualExpressionDescriptionMode is computed from ExpressionDescriptionMode, so it
            // has no change notification of its own.
            Observe(nameof(ExpressionDescriptionMode), () =>
            {
                OnPropertyChanged(nameof(ActualExpressionDescriptionMode));
            });
        }

        private void ExecuteEditCustomDescription(object obj)
        {
            FormulaViewProperties?.EditCustomDescription(this);
        }

        /// <summary>
        /// Gets or sets the analysis channel id for this channel.
        /// </summary>
        /// <remarks>
        /// The <see cref="ManuscriptChannelIdProperty"/> module automatically gets and sets this property.
        /// </remarks>
        [ManuscriptChannelIdProperty]
        public string AnalysisChannelId { get; set; }

        /// <summary>
        /// Gets or sets the manuscript for this channel.
        /// </summary>
        public IUndoTransactionTarget Manuscript { get; set; }

        /// <summary>
        /// Gets or sets the formula view properties for this channel.
        /// </summary>
        public FormulaViewProperties FormulaViewProperties { get; set; }

        /// <summary>
        /// Gets the command to edit a custom description.
        /// </summary>
        public ICommand EditCustomDescriptionCommand { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the formula is a list.
        /// </summary>
        public bool IsList
        {
            get => m_isList;

            set => UpdateProperty(ref m_isList, value);
        }

        /// <summary>
        /// Gets or sets all available input series for this channel.
        /// </summary>
        public IEnumerable<ValueDescription<string>> AllCurrentInputSeries
        {
            get => m_allCurrentInputSeries;

            set => UpdateProperty(ref m_allCurrentInputSeries, value);
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description
        {
            get => m_description;

            set => UpdateProperty(ref m_description, value);
        }

        /// <summary>
        /// Gets or sets the editable description.
        /// </summary>
        public string EditableDescription
        {
            get => Description;

            set
            {
                if (Description != value)
                {
                    // All three assignments go into one undo transaction, so a single undo
                    // restores the previous description, custom text and mode together.
                    using (var undoTransaction = new ManuscriptViewModelUndoTransaction(Manuscript, "Edit description"))
                    {
                        // CustomDescription is set before the mode switches to Custom, so the
                        // Custom handler in OnPropertyChanged finds it non-empty and keeps the
                        // typed value.
                        CustomDescription = value;
                        ExpressionDescriptionMode = ExpressionDescriptionMode.Custom;
                        Description = value;
                        undoTransaction.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the actual expression description mode taking into account whether this <see cref="IsList"/>.
        /// </summary>
        public ZallaRen.AnalyticsProperties.Analyses.SeriesList.ExpressionDescriptionMode ActualExpressionDescriptionMode
        {
            // Reference is not offered for lists, so a stored Reference is shown as Automatic
            // without changing the stored mode.
            get => IsList && base.ExpressionDescriptionMode == ExpressionDescriptionMode.Entity
                ? ExpressionDescriptionMode.Auto
                : base.ExpressionDescriptionMode;

            // Setting goes through the base mode, so picking Automatic on a list replaces a stored
            // Reference.
            set => ExpressionDescriptionMode = value;
        }

        /// <summary>
        /// Gets the available series expression description mode values.
        /// </summary>
        public IEnumerable<ValueDescription<ExpressionDescriptionMode>> ExpressionDescriptionModes
        {
            get
            {
                // Lists get Automatic, Expression and Custom; other channels get all four modes.
                return IsList
                    ? TheExpressionDescriptionModes.Take(3)
                    : TheExpressionDescriptionModes.Wrap();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this is a new item that has not yet been edited.
        /// </summary>
        public bool IsNewItem
        {
            get => m_isNewItem;
            set => UpdateProperty(ref m_isNewItem, value);
        }

        /// <summary>
        /// Gets or sets an error message.
        /// </summary>
        public string ErrorMessage
        {
            get => m_errorMessage;

            set
            {
                // The equality check skips the full refresh when the message is the same, since an
                // empty-name notification makes bindings re-read every property.
                if (value != m_errorMessage)
                {
                    m_errorMessage = value;

                    // Invalidate all properties so WPF calls the [...] indexer to see if we have an error.
                    OnPropertyChanged(string.Empty);
                    // Raised after the empty-name notification so listeners watching only
                    // ErrorMessage are also notified.
                    OnPropertyChanged(nameof(ErrorMessage));
                }
            }
        }

        /// <inheritdoc />
        public bool IsBeingEdited => m_undoTransactions.Count > 0;

        /// <inheritdoc />
        public void BeginEdit()
        {
            // Nested BeginEdit calls push one transaction each; IsBeingEdited stays true until
            // every one is popped.
            m_undoTransactions.Push(new ManuscriptViewModelUndoTransaction(Manuscript, "Edit expression"));

            OnPropertyChanged(nameof(IsBeingEdited));
        }

        /// <inheritdoc />
        public void EndEdit()
        {
            // EndEdit without a matching BeginEdit commits nothing but can still clear IsNewItem.
            if (m_undoTransactions.Count > 0)
            {
                var undoTransaction = m_undoTransactions.Pop();
                // Committed before disposal so the edit is kept; disposing an uncommitted
                // transaction is what CancelEdit relies on.
                undoTransaction.Commit();
                undoTransaction.Dispose();
                OnPropertyChanged(nameof(IsBeingEdited));
            }

            // An item stays new until an edit leaves it with something other than default values,
            // so an empty edit that is committed still counts as new.
            if (IsNewItem && HasChanges())
            {
                IsNewItem = false;
            }
        }

        /// <inheritdoc />
        public void CancelEdit()
        {
            // Only the innermost transaction is cancelled; outer edits stay open.
            if (m_undoTransactions.Count > 0)
            {
                m_undoTransactions.Pop().Dispose();
                OnPropertyChanged(nameof(IsBeingEdited));
            }
        }

        /// <summary>
        /// Cancels all current edits on this channel.
        /// </summary>
        /// <remarks>Useful when disposing this object to make sure no transactions are left open.</remarks>
        public void CancelAllEdits()
        {
            // IsBeingEdited is not raised here, unlike CancelEdit.
            while (m_undoTransactions.Count > 0)
            {
                m_undoTransactions.Pop().Dispose();
            }
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            switch (e.PropertyName)
            {
                case nameof(ExpressionDescriptionMode):
                {
                    // Switching to Custom with no custom text seeds it with the current
                    // description flattened to one line, e.g. "Price\r\nRatio" becomes "Price
                    // Ratio".
                    if (ExpressionDescriptionMode == ExpressionDescriptionMode.Custom && string.IsNullOrEmpty(CustomDescription))
                    {
                        CustomDescription = (m_description ?? string.Empty).Replace("\r\n", " ").Replace("\n", " ");
                    }
                    
                    // EditableDescription reads Description, but whether an edit would change the
                    // mode depends on this mode, so bindings are refreshed.
                    OnPropertyChanged(nameof(EditableDescription));
                }
                    break;

                case nameof(Description):
                    OnPropertyChanged(nameof(EditableDescription));
                    break;
            }
        }

        // True if this item has been changed by the user.
        private bool HasChanges()
        {
            // Any non-default mode or any non-blank text field counts as a user change.
            return ExpressionDescriptionMode != ExpressionDescriptionMode.Auto
                || !string.IsNullOrWhiteSpace(SeriesExpression)
                || !string.IsNullOrWhiteSpace(CustomDescription)
                || !string.IsNullOrWhiteSpace(DescriptionEntity)
                || !string.IsNullOrWhiteSpace(AnalysisText);
        }

        #region IDataErrorInfo implementation

        /// <inheritdoc />
        public string this[string columnName] => columnName == nameof(SeriesExpression) ? ErrorMessage : string.Empty;

        /// <inheritdoc />
        public string Error => string.Empty;

        #endregion

        private string m_description;
        private string m_errorMessage;
        private IEnumerable<ValueDescription<string>> m_allCurrentInputSeries;
        private bool m_isNewItem;
        private readonly Stack<ManuscriptViewModelUndoTransaction> m_undoTransactions = new Stack<ManuscriptViewModelUndoTransaction>();
        private bool m_isList;
    }
}
