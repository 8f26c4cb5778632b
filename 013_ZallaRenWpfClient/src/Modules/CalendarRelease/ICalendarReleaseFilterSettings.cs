using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.CalendarRelease;

/// <summary>
/// The release calendar's stored filter choices: the releases (primary names) that the user keeps as favorites.
/// </summary>
public interface ICalendarReleaseFilterSettings
{
    ICollection<string> Favorites { get; }
}
