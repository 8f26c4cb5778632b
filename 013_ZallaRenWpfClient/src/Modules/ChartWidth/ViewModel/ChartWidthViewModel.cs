using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ZallaRen.Common.Enums;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Documents;
using Prism.Commands;

namespace ZallaRen.WpfClient.Modules.ChartWidth.ViewModel
{
	/// <summary>
	/// A width for an image of a presentation whose height follows from its content: the width in a
	/// unit and the favorite widths to pick from.
	/// </summary>
	public sealed class ChartWidthViewModel : PropertyChangedBase
	{
		private ChartSizeUnit m_selectedChartUnit;
		private double m_fixedWidthInUnit;
		private ChartWidth? m_selectedFavorite;

		public ChartWidthViewModel()
		{
			AddFavoriteChartWidthCommand = new DelegateCommand(AddFavorite);
		}

		public ObservableCollection<ChartWidth> Favorites { get; } = new();

		public DelegateCommand AddFavoriteChartWidthCommand { get; }

		public ChartSizeUnit SelectedChartUnit
		{
			get => m_selectedChartUnit;
			set
			{
				var old = m_selectedChartUnit;
				if (UpdateProperty(ref m_selectedChartUnit, value))
					FixedWidthInUnit = ChartSizeUnitConverter.TransformPixelToUnit(ChartSizeUnitConverter.TransformUnitToPixel(m_fixedWidthInUnit, old), value);
			}
		}

		public double FixedWidthInUnit
		{
			get => m_fixedWidthInUnit;
			set
			{
				if (UpdateProperty(ref m_fixedWidthInUnit, value) && m_selectedFavorite != null && (m_selectedFavorite.Unit != SelectedChartUnit || m_selectedFavorite.WidthInUnits != value))
				{
					m_selectedFavorite = null;
					OnPropertyChanged(nameof(SelectedFavorite));
				}
			}
		}

		/// <summary>
		/// Picking a favorite takes its width and unit.
		/// </summary>
		public ChartWidth? SelectedFavorite
		{
			get => m_selectedFavorite;
			set
			{
				if (!UpdateProperty(ref m_selectedFavorite, value) || value == null)
					return;
				m_selectedChartUnit = value.Unit;
				m_fixedWidthInUnit = value.WidthInUnits;
				OnPropertyChanged(nameof(SelectedChartUnit));
				OnPropertyChanged(nameof(FixedWidthInUnit));
			}
		}

		/// <summary>
		/// Takes the width of the presentation, with the given width first among the favorites
		/// (selected when <paramref name="selectCurrent"/>).
		/// </summary>
		public void Initialize(IPresentationSizeProvider provider, ChartWidth current, bool selectCurrent)
		{
			Favorites.Insert(0, current);
			SelectedChartUnit = provider.Unit;
			FixedWidthInUnit = provider.PresentationSizeInUnit.Width;
			if (selectCurrent)
				SelectedFavorite = current;
			else
				UpdateSelectedChartSize(FixedWidthInUnit, SelectedChartUnit);
		}

		public void Initialize(IEnumerable<ChartWidth> favorites)
		{
			Favorites.Clear();
			foreach (var favorite in favorites)
				Favorites.Add(favorite);
		}

		/// <summary>
		/// Selects the favorite of that width, or none.
		/// </summary>
		public void UpdateSelectedChartSize(double widthInUnit, ChartSizeUnit unit)
		{
			SelectedFavorite = Favorites.FirstOrDefault(f => f.Unit == unit && f.WidthInUnits == widthInUnit);
			if (SelectedFavorite == null)
			{
				SelectedChartUnit = unit;
				FixedWidthInUnit = widthInUnit;
			}
		}

		private void AddFavorite()
		{
			var name = $"{FixedWidthInUnit:0.##} {ChartSizeUnitConverter.ToStringShorthand(SelectedChartUnit)}";
			var favorite = new ChartWidth(name, ChartSizeUnitConverter.TransformUnitToPixel(FixedWidthInUnit, SelectedChartUnit), FixedWidthInUnit, SelectedChartUnit, "Local", allowDelete: true);
			Favorites.Add(favorite);
			SelectedFavorite = favorite;
		}
	}
}
