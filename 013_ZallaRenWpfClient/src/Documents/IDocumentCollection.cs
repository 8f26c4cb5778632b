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
	}
}
