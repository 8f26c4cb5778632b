/*
 * Shared base for editable list channel rows. It tracks whether the row is still a new-item
 * placeholder or is being edited, and it holds the owner that supplies keys, the channel list and
 * undo transactions. Derived rows route expression edits into SetExpressionAndKey, which fills in
 * the key and the index together. It also reports Key and Expression errors to WPF through
 * IDataErrorInfo, except while the row is new.
 */
using System;
using System.ComponentModel;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents.Lists
{
    public abstract class ListChannelViewPropertiesBase : ListChannelProperties, IViewModelNewItem, IDataErrorInfo, IEntityIdentifier
    {
        private IListChannelsOwner m_owner;
        private bool m_isNewItem;
        private bool m_isBeingEdited;

        protected ListChannelViewPropertiesBase()
        {
            // Each instance gets its own channel id when it is constructed.
            AnalysisChannelId = Manuscript.CreateChannelId();
            Observe(nameof(Expression), () => OnPropertyChanged(nameof(SeriesExpression)));
            Observe(nameof(KeyDescription), () => OnPropertyChanged(nameof(VisibleKeyDescription)));
            Observe(nameof(DefaultKeyDescription), () => OnPropertyChanged(nameof(VisibleKeyDescription)));
            // Re-raising Key and Expression when their error text changes makes bindings ask the
            // indexer again.
            Observe(nameof(KeyError), () => OnPropertyChanged(nameof(Key)));
            Observe(nameof(ExpressionError), () => OnPropertyChanged(nameof(Expression)));
        }

        public string PrimaryName => ActualExpression;

        public abstract string SeriesExpression { get; set; }
        
        public string EntityType => "TimeSeries";

        public string VisibleKeyDescription
        {
            // KeyDescription wins; otherwise the default title is used, which is null when there
            // is no default key description.
            get => KeyDescription ??
                   DefaultKeyDescription?.DefaultTitle;
            // Entering the default title stores null, so the default keeps being shown and used.
            set => KeyDescription = value == DefaultKeyDescription?.DefaultTitle ? null : value;
        }

        public bool IsNewItem
        {
            get => m_isNewItem;
            set => UpdateProperty(ref m_isNewItem, value);
        }

        public bool IsBeingEdited
        {
            get => m_isBeingEdited;
            set => UpdateProperty(ref m_isBeingEdited, value);
        }

        public IListChannelsOwner Owner
        {
            get => m_owner;
            private set => UpdateProperty(ref m_owner, value);
        }

        /// <summary>
        /// Must run before SetExpressionAndKey or the VisibleKey setter, because both dereference
        /// Owner.
        /// </summary>
        public void Initialize(IListChannelsOwner owner)
        {
            Owner = owner;
        }

        protected void SetExpressionAndKey(string expression)
        {
            // The key is looked up before the undo transaction opens, so only the property
            // assignments are recorded.
            var key = Owner.GetKeyFromEntity(expression);
            using (var undo = Owner.BeginUndoTransaction(string.Empty))
            {
                // Example: on a new row, expression "X" with key null gives true; an empty
                // expression and empty key give false, and the row stays a placeholder.
                var hasDetails = IsNewItem && (!string.IsNullOrEmpty(expression) || !string.IsNullOrEmpty(key));
                if (hasDetails)
                    Index = Owner.Channels.Count;

                Expression = expression;
                Key = key;

                undo.Commit();
                // IsNewItem is cleared only after the commit, so it is not part of the undo
                // transaction.
                if (hasDetails)
                    IsNewItem = false;
            }
        }

        #region IDataErrorInfo Members

        public string Error => string.Empty;

        public virtual string this[string columnName]
        {
            get
            {
                // A placeholder row shows no errors, so a blank new row does not show "Key cannot
                // be empty."
                if (IsNewItem)
                    return string.Empty;

                switch (columnName)
                {
                    case nameof(Key):
                        // An empty key takes precedence over any KeyError text.
                        return string.IsNullOrEmpty(Key)
                            ? "Key cannot be empty."
                            : (KeyError ?? string.Empty);
                    case nameof(Expression):
                        return ExpressionError ?? string.Empty;
                    default:
                        return string.Empty;
                }
            }
        }

        #endregion
    }
}
