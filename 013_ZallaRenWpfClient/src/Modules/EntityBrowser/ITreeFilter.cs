/*
 * Observable tree filter that exposes the entity list data model it filters with.
 */
using System.ComponentModel;

using ZallaRen.Common;
using ZallaRen.EntityList;

namespace ZallaRen.WpfClient.Modules.EntityBrowser {
	public interface ITreeFilter : INotifyPropertyChanged {
		IEntityListDataModel FilterModel { get; }
	}
}
