/*
 * View settings an axis annotation exposes: layer, orientation, pane, label styling and read-only
 * state. Only Pane is settable.
 */
using System.Windows.Controls;

namespace ZallaRen.WpfClient.Chart.Annotations;

public interface IAxisAnnotationViewProperties
{
	bool IsForeground { get; }
	
	Orientation Orientation { get; }
	
	IPaneViewProperties Pane { get; set; }
	
	TextBoxOrnamentViewProperties LabelView { get; }

	bool IsReadOnly { get; }
}
