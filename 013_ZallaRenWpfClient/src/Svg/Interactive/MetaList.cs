/*
 * Keeps a per-transform list of chart metadata objects and hands it down the WPF element tree
 * through an inheritable attached property. Each call to AddMeta appends one entry and returns a
 * MetaPoint carrying that entry's list position, so a mark drawn later can be matched back to its
 * data by index. Get and TryGet read the value an element holds or inherits.
 */
using ZallaRen.WpfClient.Svg.Interactive;
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Svg.Interactive
{
    public sealed class MetaList
    {
        /// <summary>
        /// Registered with Inherits, so a MetaList set on one element is also returned by Get for
        /// its descendants unless they set their own.
        /// </summary>
        internal static readonly System.Windows.DependencyProperty Property =
            System.Windows.DependencyProperty.RegisterAttached(
                "MetaList",
                typeof(MetaList),
                typeof(System.Windows.UIElement),
                new System.Windows.FrameworkPropertyMetadata(null, System.Windows.FrameworkPropertyMetadataOptions.Inherits));

        internal List<IMetaPointData> Data { get; } = new List<IMetaPointData>();

        internal MetaList(SvgTransformer svgTransformer)
        {
            SvgTransformer = svgTransformer;
        }

        internal SvgTransformer SvgTransformer { get; }

        internal MetaPoint AddMeta(IMetaPointData data)
        {
            return AddMeta(data, new System.Windows.Point(0d, 0d));
        }

        /// <summary>
        /// The index is read before Add, so it equals the new entry's position: with two entries
        /// already stored, the third gets index 2.
        /// </summary>
        internal MetaPoint AddMeta(IMetaPointData data, System.Windows.Point point)
        {
            var index = Data.Count;
            Data.Add(data);
            return new MetaPoint(index, point);
        }

        /// <summary>
        /// Draws at the origin, since the mark only has to carry the index.
        /// </summary>
        internal void AddMetaAndDraw(IMetaPointData data, System.Windows.Media.DrawingContext context)
        {
            AddMeta(data).Draw(context);
        }

        internal static MetaList Get(System.Windows.UIElement element)
        {
            return element.GetValue(Property) as MetaList;
        }

        internal static bool TryGet(System.Windows.UIElement element, [System.Diagnostics.CodeAnalysis.NotNullWhenAttribute(true)] out MetaList value)
        {
            value = Get(element);
            return value != null;
        }

        public static void Set(System.Windows.UIElement element, MetaList value)
        {
            element.SetValue(Property, value);
        }
    }
}
