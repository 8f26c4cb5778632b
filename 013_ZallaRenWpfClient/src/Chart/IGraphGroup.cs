/*
 * A graph group is a series that takes a series host, carries a DataContext object, and wires its
 * bindings through SetupBindings.
 */
using ZallaRen.Common.Infrastructure;
using ZallaRen.WpfClient.Controls.Chart;

using ZallaRen.WpfClient.Resources;

namespace ZallaRen.WpfClient.Chart;

public interface IGraphGroup : ISeries, IRequireSeriesHost
{
	System.Object DataContext { get; set; }

	void SetupBindings();
}
