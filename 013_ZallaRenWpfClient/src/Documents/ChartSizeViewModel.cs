using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ZallaRen.Common.Enums;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Modules.ChartSize;
using Prism.Commands;

namespace ZallaRen.WpfClient.Documents
{
	/// <summary>
	/// The size of a presentation as the size controls show it: whether it follows the window
	/// (<see cref="ChartSizeMode.Dynamic"/>), the application's size or its own fixed size in a unit,
	/// and the favorite sizes to pick from. A fixed size is written to the presentation, as an undo
	/// step.
	/// </summary>
	public sealed class ChartSizeViewModel : PropertyChangedBase
	{
		private IPresentationSizeProvider? m_provider;
		private ChartSizeMode m_sizeMode;
		private ChartSizeUnit m_selectedChartUnit;
		private double m_fixedWidthInUnit;
		private double m_fixedHeightInUnit;
		private ChartSizeItem? m_selectedFavorite;
		private bool m_isUpdating;

		public ChartSizeViewModel()
		{
			AddFavoriteChartSizeCommand = new DelegateCommand(AddFavorite);
		}

		public ObservableCollection<ChartSizeItem> Favorites { get; } = new();

		public ICommand AddFavoriteChartSizeCommand { get; }

		public ChartSizeMode SizeMode
		{
			get => m_sizeMode;
			set
			{
				if (UpdateProperty(ref m_sizeMode, value) && m_provider != null && !m_isUpdating && value != ChartSizeMode.ApplicationFixed)
					WriteToProvider(value == ChartSizeMode.ChartFixed);
			}
		}

		public ChartSizeUnit SelectedChartUnit
		{
			get => m_selectedChartUnit;
			set
			{
				var old = m_selectedChartUnit;
				if (!UpdateProperty(ref m_selectedChartUnit, value) || m_isUpdating)
					return;
				// The size stays the same on screen: it is given again in the new unit.
				m_fixedWidthInUnit = ChartSizeUnitConverter.TransformPixelToUnit(ChartSizeUnitConverter.TransformUnitToPixel(m_fixedWidthInUnit, old), value);
				m_fixedHeightInUnit = ChartSizeUnitConverter.TransformPixelToUnit(ChartSizeUnitConverter.TransformUnitToPixel(m_fixedHeightInUnit, old), value);
				OnPropertyChanged(nameof(FixedWidthInUnit));
				OnPropertyChanged(nameof(FixedHeightInUnit));
				SizeChanged();
			}
		}

		public double FixedWidthInUnit
		{
			get => m_fixedWidthInUnit;
			set
			{
				if (UpdateProperty(ref m_fixedWidthInUnit, value) && !m_isUpdating)
					SizeChanged();
			}
		}

		public double FixedHeightInUnit
		{
			get => m_fixedHeightInUnit;
			set
			{
				if (UpdateProperty(ref m_fixedHeightInUnit, value) && !m_isUpdating)
					SizeChanged();
			}
		}

		/// <summary>
		/// Picking a favorite takes its size and unit.
		/// </summary>
		public ChartSizeItem? SelectedFavorite
		{
			get => m_selectedFavorite;
			set
			{
				if (!UpdateProperty(ref m_selectedFavorite, value) || value == null || m_isUpdating)
					return;
				m_isUpdating = true;
				try
				{
					SelectedChartUnit = value.Unit;
					FixedWidthInUnit = value.Size.Width;
					FixedHeightInUnit = value.Size.Height;
				}
				finally
				{
					m_isUpdating = false;
				}
				SizeChanged();
			}
		}

		/// <summary>
		/// Takes the size of the presentation.
		/// </summary>
		public void Initialize(IPresentationSizeProvider provider)
		{
			m_provider = provider;
			m_isUpdating = true;
			try
			{
				SizeMode = provider.IsFixedSize ? ChartSizeMode.ChartFixed : ChartSizeMode.Dynamic;
				SelectedChartUnit = provider.Unit;
				FixedWidthInUnit = provider.PresentationSizeInUnit.Width;
				FixedHeightInUnit = provider.PresentationSizeInUnit.Height;
			}
			finally
			{
				m_isUpdating = false;
			}
			UpdateSelectedFavorite(new Size(FixedWidthInUnit, FixedHeightInUnit), SelectedChartUnit);
		}

		/// <summary>
		/// Takes the size of the presentation, with the given size first among the favorites
		/// (selected when <paramref name="selectCurrent"/>).
		/// </summary>
		public void Initialize(IPresentationSizeProvider provider, ChartSizeItem current, bool selectCurrent)
		{
			Favorites.Insert(0, current);
			Initialize(provider);
			if (selectCurrent)
				SelectedFavorite = current;
		}

		public void Initialize(IEnumerable<ChartSizeItem> favorites)
		{
			Favorites.Clear();
			foreach (var favorite in favorites)
				Favorites.Add(favorite);
		}

		/// <summary>
		/// Selects the favorite of that size, or none.
		/// </summary>
		public void UpdateSelectedFavorite(Size sizeInUnit, ChartSizeUnit unit)
		{
			m_isUpdating = true;
			try
			{
				SelectedFavorite = Favorites.FirstOrDefault(f => f.Unit == unit && f.Size == sizeInUnit);
			}
			finally
			{
				m_isUpdating = false;
			}
		}

		private void AddFavorite()
		{
			var name = $"{FixedWidthInUnit:0.##} x {FixedHeightInUnit:0.##} {ChartSizeUnitConverter.ToStringShorthand(SelectedChartUnit)}";
			var favorite = new ChartSizeItem(name, new Size(FixedWidthInUnit, FixedHeightInUnit), SelectedChartUnit, "Local", allowDelete: true);
			Favorites.Add(favorite);
			SelectedFavorite = favorite;
		}

		private void SizeChanged()
		{
			if (m_selectedFavorite != null && (m_selectedFavorite.Unit != SelectedChartUnit || m_selectedFavorite.Size != new Size(FixedWidthInUnit, FixedHeightInUnit)))
			{
				m_selectedFavorite = null;
				OnPropertyChanged(nameof(SelectedFavorite));
			}
			if (m_provider != null && SizeMode == ChartSizeMode.ChartFixed)
				WriteToProvider(true);
		}

		private void WriteToProvider(bool isFixedSize)
		{
			var provider = m_provider!;
			using var transaction = provider.BeginUndoTransaction("Chart size");
			provider.IsFixedSize = isFixedSize;
			if (isFixedSize && FixedWidthInUnit > 0 && FixedHeightInUnit > 0)
			{
				provider.Unit = SelectedChartUnit;
				provider.PresentationSizeInUnit = new Size(FixedWidthInUnit, FixedHeightInUnit);
			}
			transaction?.Commit();
		}
	}
}
