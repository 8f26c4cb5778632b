using ZallaRen.Common.Enums;

namespace ZallaRen.WpfClient.Modules.ChartWidth
{
	/// <summary>
	/// A named chart width that can be picked as a favorite: the width in pixels and in its unit, and
	/// the group it comes from.
	/// </summary>
	public sealed class ChartWidth
	{
		public ChartWidth(string name, double width, double widthInUnits, ChartSizeUnit unit, string category, bool allowDelete = false, bool isBuiltin = false)
		{
			Name = name;
			Width = width;
			WidthInUnits = widthInUnits;
			Unit = unit;
			Category = category;
			AllowDelete = allowDelete;
			IsBuiltin = isBuiltin;
		}

		public string Name { get; }

		public double Width { get; }

		public double WidthInUnits { get; }

		public ChartSizeUnit Unit { get; }

		public string Category { get; }

		public bool AllowDelete { get; }

		public bool IsBuiltin { get; }

		public override string ToString() => Name;
	}
}
