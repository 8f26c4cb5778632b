/*
 * Exposes the help menu items, with property change notification so bindings can follow updates.
 */
using Prism.Commands;

using ZallaRen.Settings2;
using System.ComponentModel;
using Prism.Mvvm;


namespace ZallaRen.WpfClient.Infrastructure
{
    public interface IHelpMenus : INotifyPropertyChanged
    {
        HelpMenuItem[] HelpMenuItems { get;  }
    }
}
