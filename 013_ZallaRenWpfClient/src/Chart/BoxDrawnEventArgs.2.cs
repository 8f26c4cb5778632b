/*
 * Routed event arguments carrying the left, top, width and height of a drawn box, all fixed at
 * construction.
 */
using System.Windows;

namespace ZallaRen.WpfClient.Chart
{
	public sealed class BoxDrawnEventArgs : RoutedEventArgs
	{
		public BoxDrawnEventArgs(RoutedEvent routedEvent, object source, double left, double top, double width, double height) : base(routedEvent, source)
		{
			Left = left;
			Top = top;
			Width = width;
			Height = height;
		}

		public double Left { get; }
		public double Top { get; }
		public double Width { get; }
		public double Height { get; }
	}
}
