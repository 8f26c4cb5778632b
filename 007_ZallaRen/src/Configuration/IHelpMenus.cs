using System.ComponentModel;
using ZallaRen.Settings2;

namespace ZallaRen.Configuration;

/// <summary>
/// Interface exposing support for the settings services managers
/// </summary>
public interface IHelpMenus : INotifyPropertyChanged
{
    #region Public properties

    /// <summary>
    /// Help menu entries; changes are announced through PropertyChanged.
    /// </summary>
    HelpMenuItem[] HelpMenuItems { get; }

    #endregion
}
