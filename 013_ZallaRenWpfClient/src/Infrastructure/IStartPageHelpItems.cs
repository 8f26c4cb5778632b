/*
 * Exposes the help items for the start page, with property change notification for data binding.
 */
using Prism.Commands;

using ZallaRen.Settings2;
using System.ComponentModel;
using Prism.Mvvm;


namespace ZallaRen.WpfClient.Infrastructure
{
    public interface IStartPageHelpItems : INotifyPropertyChanged
    {
        HelpMenuItem[] StartPageItems { get;  }
    }
}
