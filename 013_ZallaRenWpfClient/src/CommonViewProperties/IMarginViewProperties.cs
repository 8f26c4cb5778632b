using System.Windows;

namespace ZallaRen.WpfClient.CommonViewProperties;

/// <summary>
/// Determines the distances between the well defined border and the actual graph.
/// The text is only resticted by the graph margins, regardless of the graph scale mode.
/// </summary>
public interface IMarginViewProperties
{
	/// <summary>
	/// When true, a single margin value is used on every side.
	/// </summary>
	bool ActualUniformMargin { get; set; }

	Thickness ActualMargin { get; set; }

	/// <summary>
	/// The template supplies default margins.
	/// </summary>
	IMarginViewProperties Template { get; }
}
