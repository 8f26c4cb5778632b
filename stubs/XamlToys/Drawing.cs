// Stand-in for XamlToys' XAML-to-drawing conversion (BCDev.XamlToys.Utility.GetDrawingFromXaml): the
// element is rendered to a bitmap, and the drawing holds that bitmap as its one image.
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BCDev.XamlToys
{
    public static partial class Utility
    {
        /// <summary>
        /// The drawing of the element as it stands (or, when <paramref name="realize"/>, after laying
        /// it out at its own size); the callback sees the element and the drawing made of it.
        /// </summary>
        public static Drawing GetDrawingFromXaml(FrameworkElement element, bool realize, Action<Visual, Drawing>? visualCallback)
        {
            if (realize)
                element.RealizeFrameworkElement();
            int width = Math.Max(1, (int)Math.Ceiling(element.ActualWidth));
            int height = Math.Max(1, (int)Math.Ceiling(element.ActualHeight));
            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(element);
            var drawing = new ImageDrawing(bitmap, new Rect(0, 0, width, height));
            visualCallback?.Invoke(element, drawing);
            return drawing;
        }
    }
}
