/*
 * A notification that raises property changes and reports whether it is being removed.
 */
using System.ComponentModel;

namespace ZallaRen.WpfClient.Modules.Notifications
{
	public interface ISelfRemovingNotification : INotifyPropertyChanged
	{
		bool IsRemoving { get; }
	}
}
