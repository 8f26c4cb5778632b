using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Communication.Entity;

namespace ZallaRen.WpfClient.ViewModels
{
	/// <summary>
	/// The revision choices offered when a series selected in a list is added: the owner tells
	/// (Initialize) which series a selection names, and gives the choices for a series
	/// (AdditionalOptionsFunc); Refresh lists them for the current selection.
	/// </summary>
	public sealed class AddSeriesWithRevisionsProviderViewModel : ViewModelBase
	{
		private Func<IList, string?>? m_getSelectedPrimaryName;

		public Func<string, IEnumerable<ValueDescription<EntityIdentifier>>>? AdditionalOptionsFunc { get; set; }

		public ObservableCollection<ValueDescription<EntityIdentifier>> Options { get; } = new ObservableCollection<ValueDescription<EntityIdentifier>>();

		/// <summary>
		/// The series whose choices are listed; null when the selection names none.
		/// </summary>
		public string? PrimaryName { get; private set; }

		public void Initialize(Func<IList, string?> getSelectedPrimaryName)
		{
			m_getSelectedPrimaryName = getSelectedPrimaryName;
		}

		public void Refresh(IList selectedItems)
		{
			PrimaryName = m_getSelectedPrimaryName?.Invoke(selectedItems);
			Options.Clear();
			if (PrimaryName != null && AdditionalOptionsFunc != null)
			{
				foreach (var option in AdditionalOptionsFunc(PrimaryName))
					Options.Add(option);
			}

			OnPropertyChanged(nameof(PrimaryName));
		}
	}
}
