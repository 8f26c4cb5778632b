/*
 * Splitter panel enums for sizing behaviour, with Normal as default, and for the layout side, with
 * Top as default.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using ZallaRen.Common;
using ZallaRen.WpfClient.Settings;

namespace ZallaRen.WpfClient.Controls;

public enum SplitterPanelBehaviorMode
{
	Normal,
	AutoSize,
	SmartAutoSize
}

public enum SplitterPanelLayoutMode
{
	Top,
	Left,
	Bottom,
	Right
}
