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
                m_favorites = new FavoriteCollection(StoredFavorites ?? Array.Empty<string>());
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

    /// <summary>
    /// A release is a favorite once: adding one that is already there changes nothing.
    /// </summary>
    private sealed class FavoriteCollection(IEnumerable<string> favorites) : ObservableCollection<string>(favorites)
    {
        protected override void InsertItem(int index, string item)
        {
            if (!Contains(item))
            {
                base.InsertItem(index, item);
            }
        }
    }
}
