/*
 * Bit flags, one per border edge; All (255) sets all eight.
 */
using System;
namespace ZallaRen.Common.Enums;

/// <summary>
/// Enum for selecting border edges
/// </summary>
[Flags]
public enum ChartBorderEdges
{
  None = 0,
  Left = 1,
  HeaderLeft = 2,
  Top = 4,
  HeaderRight = 8,
  Right = 16,
  FooterRight = 32,
  Bottom = 64,
  FooterLeft = 128,
  All = 255,
  /// <summary>
  /// Side groups join three bits each: LeftEdge is 131, RightEdge 56.
  /// </summary>
  LeftEdge = Left | HeaderLeft | FooterLeft,
  RightEdge = HeaderRight | Right | FooterRight
}
