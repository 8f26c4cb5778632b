using System.Windows;

namespace ZallaRen.WpfClient.Controls.Chart;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZallaRen.WpfClient.Chart.Annotations;
using ZallaRen.WpfClient.Metadata.Style.Chart;


public enum AxisLocation
{
	Auto,
	Left,
	Top,
	Right,
	Bottom
}

public enum AxisOrientation
{
	/// <summary>
	/// The <see cref="IAxis"/> has no meaning for the <see cref="ISeries"/>, usually this is part of an initial invalid state
	/// </summary>
	None,
	/// <summary>
	/// The <see cref="ISeries"/> are dependent on this axis part of a <see cref="ISeriesLayout"/>
	/// </summary>
	X,
	/// <summary>
	/// The series are independent from this axis part of a <see cref="ISeriesLayout"/>
	/// </summary>
	Y
}

/// <summary>
/// A chart axis is used to layout chart <see cref="ISeries"/>. Not every chart is required to have or visually present an <see cref="IAxis"/> but axes can be used to
/// translate between pixel coordinates of a chart and the underlying <see cref="ISeries"/>.
/// </summary>
public interface IAxis
{
	/// <summary>
	/// None marks an axis that does not yet apply to any series.
	/// </summary>
	AxisOrientation Orientation { get; set; }

	/// <summary>
	/// Raised when Orientation changes, carrying the old and new values.
	/// </summary>
	event RoutedPropertyChangedEventHandler<AxisOrientation> OrientationChanged;

	/// <summary>
	/// Listeners here receive AxisInvalidated when this axis changes.
	/// </summary>
	ObservableCollection<IAxisListener> RegisteredListeners { get; }

	/// <summary>
	/// Axes that follow this axis.
	/// </summary>
	ObservableCollection<IAxis> DependentAxes { get; }
}

public interface IAxisListener
{
	void AxisInvalidated(IAxis axis);
}

/// <summary>
/// Receives the series index across the whole chart; null means no index is assigned.
/// </summary>
public interface IRequireGlobalSeriesIndex
{
	void GlobalSeriesIndexChanged(int? globalIndex);
}

public interface IRequireSeriesHost
{
	ISeriesHost SeriesHost { get; set; }
}

/// <summary>
///    Interface that describes a <see cref="ISeries"/> that hosts other <see cref="ISeries"/>.
/// </summary>
public interface ISeriesHost : IRequireSeriesHost
{
	IReadOnlyList<IAxis> Axes { get; }

	IReadOnlyList<ISeries> Series { get; }

	ObservableCollection<UIElement> ForegroundElements { get; }

	ObservableCollection<UIElement> BackgroundElements { get; }
}

public interface ISeries : IRequireSeriesHost
{
	IReadOnlyList<LegendItem> LegendItems { get; }

	ObservableCollection<ValueLabelViewModel> ValueLabels { get; }

	ZallaRen.Common.Entities.PointInTime FindSelectedDate();

	bool SelectFirstGraph(ZallaRen.Common.Entities.PointInTime pointInTime);

	bool SelectLastGraph(ZallaRen.Common.Entities.PointInTime pointInTime);
}
