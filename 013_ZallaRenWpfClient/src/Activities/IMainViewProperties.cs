/*
 * Exposes whether the main view's command bar is visible, with change notification.
 */
using System.ComponentModel;

namespace ZallaRen.WpfClient.Activities {
    public interface IMainViewProperties : INotifyPropertyChanged {
        bool CommandBarVisible { get; set; }
    }
}
