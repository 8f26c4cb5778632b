/*
 * Exposes help menu items as an array, with property change notification.
 */
using ZallaRen.Settings2;
using System.ComponentModel;

namespace ZallaRen.WpfClient.Settings
{
	public interface IHelpMenus : INotifyPropertyChanged
	{
		HelpMenuItem[] HelpMenuItems { get; }
	}
}
