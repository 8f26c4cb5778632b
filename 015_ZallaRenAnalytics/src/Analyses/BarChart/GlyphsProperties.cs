/*
 * Groups per-channel glyph settings. The constructor creates an empty GlyphProperties collection,
 * so Channels is never null unless a subclass replaces it through the protected setter.
 */
namespace ZallaRen.Analytics.Analyses.BarChart
{
    using System.Collections.ObjectModel;
    using ZallaRen.Analytics.Document;
    using ZallaRen.Utilities;

    public class GlyphsProperties : PropertyChangedBase
    {
        public GlyphsProperties()
        {
            this.Channels = new ObservableCollection<GlyphProperties>();
        }

        #region channel properties

        [ManuscriptChannelsProperty]
        public ObservableCollection<GlyphProperties> Channels { get; protected set; }

        #endregion channel properties
    }
}
