/*
 * Configures movie generation whose frames are RenderTargetBitmap images of a WPF
 * FrameworkElement. GetNewJob hands the builder itself to each new WpfMovieJob. The size methods
 * hide the base versions so chained calls keep the WpfMovieBuilder type, and validation adds a
 * missing-element check to the base checks.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace ZallaRen.MovieMaker
{
    public sealed class WpfMovieBuilder : MovieBuilderBase<WpfMovieJob, RenderTargetBitmap>
    {
        /// <summary>
        /// The UIElement to move.
        /// </summary>
        public FrameworkElement FrameworkElement { get; set; }

        public Action<RenderTargetBitmap, FrameInfo> OnNewFrameCallback { get; set; }

        protected override WpfMovieJob GetNewJob()
        {
            return new WpfMovieJob(this);
        }

        public new WpfMovieBuilder SetSize(double widthInDIU, double heightInDIU)
        {
            // The cast succeeds only when the base call returns a WpfMovieBuilder, such as this
            // instance.
            return (WpfMovieBuilder)base.SetSize(widthInDIU, heightInDIU);
        }

        public new WpfMovieBuilder SetSizeWithDip(double widthInDIU, double heightInDIU, double dpi)
        {
            return (WpfMovieBuilder)base.SetSizeWithDip(widthInDIU, heightInDIU, dpi);
        }

        /// <summary>
        /// Errors are yielded lazily, with base errors first and then the null element error.
        /// </summary>
        public override IEnumerable<string> GetConfigurationErrors()
        {
            foreach (string errorString in base.GetConfigurationErrors())
            {
                yield return errorString;
            }

            if (this.FrameworkElement == null)
            {
                yield return $"{nameof(FrameworkElement)} is null";
            }
        }
    }
}
