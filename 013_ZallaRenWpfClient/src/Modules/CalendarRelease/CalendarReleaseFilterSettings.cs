using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZallaRen.Settings2;

namespace ZallaRen.WpfClient.Modules.CalendarRelease;

/// <summary>
/// The favorite releases, stored at once when the list changes.
/// </summary>
public class CalendarReleaseFilterSettings : SettingsBase, ICalendarReleaseFilterSettings
{
    private ObservableCollection<string>? m_favorites;

    public ICollection<string> Favorites
    {
        get
        {
            if (m_favorites == null)
            {
                m_favorites = new ObservableCollection<string>(StoredFavorites ?? Array.Empty<string>());
                m_favorites.CollectionChanged += (s, e) => StoredFavorites = m_favorites.ToArray();
            }
            return m_favorites;
        }
    }

    [Setting]
    private string[]? StoredFavorites
    {
        get => GetValue<string[]?>();
        set => SetValue(value);
    }
}
