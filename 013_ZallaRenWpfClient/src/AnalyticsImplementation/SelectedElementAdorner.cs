using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace ZallaRen.AnalyticsImplementation
{
    /// <summary>
    /// Dashed outline drawn over a selected element in its adorner layer, until Detach. An
    /// element that is not shown yet has no adorner layer and gets no outline.
    /// </summary>
    public sealed class SelectedElementAdorner : Adorner
    {
        private static readonly Pen OutlinePen = CreatePen();
        private readonly AdornerLayer m_layer;

        public SelectedElementAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            IsHitTestVisible = false;
            m_layer = AdornerLayer.GetAdornerLayer(adornedElement);
            m_layer?.Add(this);
        }

        public void Detach()
        {
            m_layer?.Remove(this);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(null, OutlinePen, new Rect(AdornedElement.RenderSize));
        }

        private static Pen CreatePen()
        {
            var pen = new Pen(SystemColors.HighlightBrush, 1) { DashStyle = DashStyles.Dash };
            pen.Freeze();
            return pen;
        }
    }
}
