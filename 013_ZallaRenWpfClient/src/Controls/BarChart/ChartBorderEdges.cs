using System;

using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Controls.BarChart;

/// <summary>
/// Flags: combine edges with OR; All sets the lowest eight bits.
/// </summary>
[Flags]
public enum ChartBorderEdges
{
	/// <summary>
	/// Do not draw any borders
	/// </summary>
	None = 0,
	/// <summary>
	/// Draws vertical border around the left edge
	/// </summary>
	Left = 0x00000001,
	/// <summary>
	/// Draws horizontal border around the left edge (also uses <see cref="Left"/>)
	/// </summary>
	HeaderLeft = 0x00000002,
	/// <summary>
	/// Draws horizontal border around the upper edge
	/// </summary>
	Top = 0x00000004,
	/// <summary>
	/// Draws horizontal border around the righ edge (also uses <see cref="Right"/>)
	/// </summary>
	HeaderRight = 0x00000008,
	/// <summary>
	///  Draws vertical border around the right edge
	/// </summary>
	Right = 0x00000010,
	/// <summary>
	/// Draws horizontal border around the footer part of the right edge.
	/// </summary>
	FooterRight = 0x00000020, // Needs Right
	/// <summary>
	/// Draws horizontal border around edge.
	/// </summary>
	Bottom = 0x00000040,
	/// <summary>
	/// Draws horizontal border around the footer part of the left edge.
	/// </summary>
	FooterLeft = 0x00000080, // Needs Left
	/// <summary>
	/// Draws every border.
	/// </summary>
	All = 0x000000FF, // (0xFF)
	/// <summary>
	/// The Left, HeaderLeft and FooterLeft flags together, 0x83.
	/// </summary>
	LeftEdge = Left | FooterLeft | HeaderLeft,
	/// <summary>
	/// The Right, HeaderRight and FooterRight flags together, 0x38.
	/// </summary>
	RightEdge = Right | FooterRight | HeaderRight
}
