/*
 * Holds one filter's entity list model and replaces it with a new combined or reduced model when
 * values are added or removed, raising change notices for DataModel and Title each time. Only
 * attribute-value lists can be combined: other kinds make Add throw and Remove decline. Setting
 * IsSearchDirty to true raises the dirty event, which the search filters view model subscribes to
 * so that it marks the whole search dirty.
 */
using System;
using System.Threading.Tasks;

using ZallaRen.Common.Translations;
using ZallaRen.EntityList;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel
{
	/// <summary>
	/// The entity list of one search filter. Adding or removing a list on the same attribute adds or
	/// removes its values; any change marks the search dirty.
	/// </summary>
	public sealed class EntityListViewModel : ViewModelBase, IEntityListViewModel
	{
		private IEntityListDataModel m_dataModel = null!;
		private bool m_isSearchDirty;
		private bool m_isLockedForEditing;

		public event EventHandler? OnSearchFilterDirtyEvent;

		public IEntityListDataModel DataModel
		{
			get => m_dataModel;
			private set
			{
				m_dataModel = value;
				OnPropertyChanged(nameof(DataModel));
				OnPropertyChanged(nameof(Title));
			}
		}

		public bool IsLockedForEditing
		{
			get => m_isLockedForEditing;
			set => UpdateProperty(ref m_isLockedForEditing, value);
		}

		public bool IsSearchDirty
		{
			get => m_isSearchDirty;
			set
			{
				UpdateProperty(ref m_isSearchDirty, value);
				// The event fires on every true assignment, even when the search is already dirty;
				// assigning false raises nothing.
				if (value)
					OnSearchFilterDirtyEvent?.Invoke(this, EventArgs.Empty);
			}
		}

		public StringWithTranslation TitleWithTranslation => DataModel.DescriptionWithTranslation;

		public string Title => DataModel.Description;

		/// <summary>
		/// Sets the model without marking the search dirty, so loading a filter for the first time
		/// does not count as a change.
		/// </summary>
		public Task Initialize(IEntityListDataModel dataModel)
		{
			DataModel = dataModel;
			return Task.CompletedTask;
		}

		public Task Add(IEntityListDataModel dataModel)
		{
			if (DataModel is not AttributeValueListDataModel current || dataModel is not AttributeValueListDataModel added)
				throw new InvalidOperationException("Only filters on attribute values can be combined");

			DataModel = current.Combine(added);
			IsSearchDirty = true;
			return Task.CompletedTask;
		}

		public bool Remove(IEntityListDataModel dataModel)
		{
			if (DataModel is not AttributeValueListDataModel current || dataModel is not AttributeValueListDataModel removed)
				return false;

			var remaining = current.Without(removed);
			// An unchanged count means none of the removed values were present, so the model stays
			// as it was and the method returns false.
			if (remaining.Values.Count == current.Values.Count)
				return false;

			DataModel = remaining;
			IsSearchDirty = true;
			return true;
		}

		/// <summary>
		/// Lists that are not attribute lists always count as selected; an attribute list counts
		/// only when it has at least one value.
		/// </summary>
		public bool AnySelected() => DataModel is not AttributeValueListDataModel list || list.Values.Count > 0;
	}
}
