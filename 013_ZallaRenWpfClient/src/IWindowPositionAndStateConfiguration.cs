/*
 * Stores a window's bounds as top, left, height and width, and extends them with the WPF window
 * state for windows that also restore maximized or minimized state.
 */
using System.Windows;

namespace ZallaRen.WpfClient
{
	public interface IWindowPositionConfiguration {

		double Top { get; set; }

		double Left { get; set; }

		double Height { get; set; }

		double Width { get; set; }

	}

	public interface IWindowPositionAndStateConfiguration : IWindowPositionConfiguration {

		WindowState WindowState { get; set; }

	}
}
