/*
 * Exposes start page help items as an array, with property change notification.
 */
using ZallaRen.Settings2;
using System.ComponentModel;

namespace ZallaRen.WpfClient.Settings
{
	public interface IStartPageHelpItems : INotifyPropertyChanged
	{
		HelpMenuItem[] StartPageItems { get; }
	}
}
