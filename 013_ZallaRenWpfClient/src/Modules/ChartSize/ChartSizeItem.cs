using System.Windows;
using ZallaRen.Common.Enums;

namespace ZallaRen.WpfClient.Modules.ChartSize
{
	/// <summary>
	/// A named chart size that can be picked as a favorite: the size in its unit, and the group it
	/// comes from ("Application", "Local", ...).
	/// </summary>
	public sealed class ChartSizeItem
	{
		public ChartSizeItem(string name, Size size, ChartSizeUnit unit, string category, bool allowDelete = false, bool isBuiltin = false)
		{
			Name = name;
			Size = size;
			Unit = unit;
			Category = category;
			AllowDelete = allowDelete;
			IsBuiltin = isBuiltin;
		}

		/// <summary>
		/// A size in pixels.
		/// </summary>
		public ChartSizeItem(string name, Size size, string category, bool allowDelete, bool isBuiltin)
			: this(name, size, ChartSizeUnit.Pixel, category, allowDelete, isBuiltin)
		{
		}

		public string Name { get; }

		public Size Size { get; }

		public ChartSizeUnit Unit { get; }

		public string Category { get; }

		public bool AllowDelete { get; }

		public bool IsBuiltin { get; }

		public override string ToString() => Name;
	}
}
