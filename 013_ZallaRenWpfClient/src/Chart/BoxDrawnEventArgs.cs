/*
 * Routed event data that carries the position and size of a drawn box as left, top, width and
 * height, all set once in the constructor and read-only after.
 */
using System.Windows;

using ZallaRen.WpfClient.Controls.Chart;

namespace ZallaRen.WpfClient.Chart;

public sealed class BoxDrawnEventArgs : RoutedEventArgs
{
    #region Constructors & Destructors

    public BoxDrawnEventArgs(RoutedEvent routedEvent, object source, double left, double top, double width, double height)
        : base(routedEvent, source)
    {
        Left = left;
        Top = top;
        Width = width;
        Height = height;
    }

    #endregion

    #region Public Properties

    public double Left { get; }

    public double Top { get; }

    public double Width { get; }

    public double Height { get; }

    #endregion
}
