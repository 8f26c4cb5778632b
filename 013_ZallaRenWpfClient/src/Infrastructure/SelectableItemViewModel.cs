using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.WpfClient.Infrastructure
{
    /// <summary>
    /// One entry of a multiple selection combo box: a value, the text shown for it, an optional
    /// sample and whether it is included.
    /// </summary>
    public class SelectableItemViewModel<T> : ObservableObject
    {
        private bool m_isIncluded;

        public SelectableItemViewModel(T value, string description)
            : this(value, description, null)
        {
        }

        public SelectableItemViewModel(T value, string description, string? sample)
        {
            Value = value;
            Description = description;
            Sample = sample;
        }

        public T Value { get; }

        public string Description { get; }

        public string? Sample { get; }

        public bool IsIncluded
        {
            get => Value is ISelectableItem selectable ? selectable.IsIncluded : m_isIncluded;
            set
            {
                if (IsIncluded == value)
                    return;
                if (Value is ISelectableItem selectable)
                    selectable.IsIncluded = value;
                else
                    m_isIncluded = value;
                OnPropertyChanged();
            }
        }
    }
}
