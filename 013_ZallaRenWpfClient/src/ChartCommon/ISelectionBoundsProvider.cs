/*
 * Returns selection bounds as a nullable Rect, so no bounds can be reported, and states whether
 * the adorner is clipped.
 */
using System.Windows;
namespace ZallaRen.WpfClient.ChartCommon;

public interface ISelectionBoundsProvider
{
	Rect? CalculateBounds();
	bool ClipSelectionAdorner { get; }
}
