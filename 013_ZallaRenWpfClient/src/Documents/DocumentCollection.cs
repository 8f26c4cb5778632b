/*
 * Keeps the open documents in an observable collection together with the active document and a
 * highlight flag, raising PropertyChanging before and PropertyChanged after each change of either.
 * Removing, replacing or clearing items resets ActiveDocument to null when the active one leaves.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ZallaRen.WpfClient.Documents
{
	/// <summary>
	/// The open documents of an activity. A document that leaves the collection stops being the
	/// active one.
	/// </summary>
	public sealed class DocumentCollection : ObservableCollection<IDocument>, IDocumentCollection
	{
		private IDocument? m_activeDocument;
		private bool m_isNewHighlighted;

		public event PropertyChangingEventHandler? PropertyChanging;

		public IDocument? ActiveDocument
		{
			get => m_activeDocument;
			set
			{
				// Compared by reference, so assigning the same instance raises no events.
				if (ReferenceEquals(m_activeDocument, value))
					return;

				PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(nameof(ActiveDocument)));
				m_activeDocument = value;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(ActiveDocument)));
			}
		}

		public bool IsNewHighlighted
		{
			get => m_isNewHighlighted;
			set
			{
				if (m_isNewHighlighted == value)
					return;

				PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(nameof(IsNewHighlighted)));
				m_isNewHighlighted = value;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsNewHighlighted)));
			}
		}

		protected override void RemoveItem(int index)
		{
			// The outgoing item is read before the base removal, which raises CollectionChanged
			// before ActiveDocument is cleared.
			var document = this[index];
			base.RemoveItem(index);
			if (ReferenceEquals(document, m_activeDocument))
				ActiveDocument = null;
		}

		protected override void SetItem(int index, IDocument item)
		{
			var document = this[index];
			base.SetItem(index, item);
			if (ReferenceEquals(document, m_activeDocument))
				ActiveDocument = null;
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			// Cleared unconditionally; the setter raises nothing when it was already null.
			ActiveDocument = null;
		}
	}
}
