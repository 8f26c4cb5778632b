using System.ComponentModel;
using ZallaRen.Settings2;

namespace ZallaRen.Configuration;

/// <summary>
/// Interface exposing support for the settings services managers
/// </summary>
public interface IStartPageHelpItems : INotifyPropertyChanged
{
    #region Public Properties

    /// <summary>
    /// The help menu data retrieved from application settings.
    /// </summary>
    HelpMenuItem[] StartPageItems { get; }

    #endregion
}
