/*
 * Describes an account type to views, with change notification for its title and legacy flag.
 */
using System.ComponentModel;

namespace ZallaRen.WpfClient.Account {
    public interface IAccountTypeInformation : INotifyPropertyChanged {
        string TitleWithAccount { get; }

        bool IsLegacy { get; }
    }
}
