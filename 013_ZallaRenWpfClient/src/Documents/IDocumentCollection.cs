using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace ZallaRen.WpfClient.Documents
{
	/// <summary>
	/// The open documents of an activity, with the one that is active.
	/// </summary>
	public interface IDocumentCollection : IList<IDocument>, INotifyCollectionChanged, INotifyPropertyChanged, INotifyPropertyChanging
	{
		IDocument? ActiveDocument { get; set; }

		/// <summary>
		/// Set while an action that would open a new document is highlighted, so the view marks the
		/// place of the new document (as IDocument.IsHighlighted marks the document an action would fill).
		/// </summary>
		bool IsNewHighlighted { get; set; }
	}
}
