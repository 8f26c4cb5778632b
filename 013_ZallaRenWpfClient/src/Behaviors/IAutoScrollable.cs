using System.Windows;

namespace ZallaRen.WpfClient.Behaviors
{
    /// <summary>
    /// Implemented by auto-scroll providers to enable dragging items over a container.
    /// </summary>
    public interface IAutoScrollable
    {
        /// <summary>
        /// Maps a point from drop target coordinates into the viewport, for checking how near a
        /// drag is to an edge.
        /// </summary>
        Point TransformFromDropTargetToViewport(Point point);

        double ViewportPixelWidth { get; }

        double ViewportPixelHeight { get; }

        bool CanContentScroll { get; }

        /// <summary>
        /// The sign of length gives the direction to scroll.
        /// </summary>
        void ScrollHorizontal(double length);

        void ScrollVertical(double length);
    }
}
