using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZallaRen.Settings2;

namespace ZallaRen.WpfClient.Modules.PublishedAsset
{
	/// <summary>
	/// The user's publish profiles. The settings keep plain values, so each profile is stored in its
	/// written form (<see cref="PublishProfileSettingTypeConverter"/>); a change to the list is
	/// kept in the stored values, which a save writes.
	/// </summary>
	public sealed class PublishProfileSettings : SettingsBase, IPublishProfileSettings
	{
		private static readonly PublishProfileSettingTypeConverter Converter = new();
		private ObservableCollection<PublishProfileSetting>? m_items;

		public IList<PublishProfileSetting> Items
		{
			get
			{
				if (m_items == null)
				{
					m_items = new ObservableCollection<PublishProfileSetting>((StoredItems ?? Array.Empty<string>())
						.Select(s => (PublishProfileSetting)Converter.ConvertFromInvariantString(s)!));
					m_items.CollectionChanged += (s, e) => StoredItems = m_items.Select(p => Converter.ConvertToInvariantString(p)!).ToArray();
				}
				return m_items;
			}
		}

		[Setting]
		private string[]? StoredItems
		{
			get => GetValue<string[]?>();
			set => SetValue(value);
		}
	}
}
