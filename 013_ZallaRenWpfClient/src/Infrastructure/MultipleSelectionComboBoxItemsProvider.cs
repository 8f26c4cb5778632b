/*
 * Wraps a list of selectable entries for a combo box that allows several picks, listening to each
 * entry's IsIncluded change to raise SelectedItems and rebuild the comma-separated text.
 * UpdateItems is the one path that swaps the list: it moves the event subscriptions, raises both
 * list properties and rebuilds the text, and the constructor that takes items goes through it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.WpfClient.Infrastructure
{
    /// <summary>
    /// The items of a combo box where several entries can be ticked: tells when the selection
    /// changes and keeps a text of the ticked entries for the closed box.
    /// </summary>
    public class MultipleSelectionComboBoxItemsProvider<T> : ObservableObject
    {
        /// <summary>
        /// When this is null, or when it returns null, an entry is shown by its Description.
        /// </summary>
        private readonly Func<T, string>? m_toText;
        private IReadOnlyList<SelectableItemViewModel<T>> m_items = Array.Empty<SelectableItemViewModel<T>>();
        private string m_textPresentation = string.Empty;

        public MultipleSelectionComboBoxItemsProvider()
        {
        }

        public MultipleSelectionComboBoxItemsProvider(IEnumerable<SelectableItemViewModel<T>> items, Func<T, string>? toText)
        {
            m_toText = toText;
            UpdateItems(items.ToList());
        }

        public IReadOnlyList<SelectableItemViewModel<T>> Items => m_items;

        /// <summary>
        /// Filtered again on every read, so each call returns a fresh list in item order.
        /// </summary>
        public IReadOnlyList<SelectableItemViewModel<T>> SelectedItems => m_items.Where(i => i.IsIncluded).ToList();

        public string TextPresentation
        {
            get => m_textPresentation;
            private set => SetProperty(ref m_textPresentation, value);
        }

        public void UpdateItems(IList<SelectableItemViewModel<T>> items)
        {
            // Old entries are unhooked first, so a later tick on them no longer touches this
            // provider.
            foreach (var item in m_items)
                item.PropertyChanged -= ItemPropertyChanged;
            m_items = items.ToList();
            foreach (var item in m_items)
                item.PropertyChanged += ItemPropertyChanged;
            OnPropertyChanged(nameof(Items));
            OnPropertyChanged(nameof(SelectedItems));
            BuildTextPresentation();
        }

        public void BuildTextPresentation()
        {
            // Example: entries A ticked, B not, C ticked give "A, C"; with none ticked the text is
            // an empty string.
            TextPresentation = string.Join(", ", m_items.Where(i => i.IsIncluded).Select(i => m_toText?.Invoke(i.Value) ?? i.Description));
        }

        private void ItemPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(SelectableItemViewModel<T>.IsIncluded))
                return;
            OnPropertyChanged(nameof(SelectedItems));
            BuildTextPresentation();
        }
    }
}
