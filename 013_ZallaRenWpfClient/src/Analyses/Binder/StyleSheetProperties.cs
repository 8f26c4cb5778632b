using ZallaRen.Analytics.Document;
using ZallaRen.Collections;
using ZallaRen.Utilities;
using ZallaRen.Common.Collections;

namespace ZallaRen.WpfClient.Analyses.Binder
{
    /// <summary>
    /// StyleSheetProperties
    /// </summary>
    public class StyleSheetProperties : PropertyChangedBase
    {
        /// <summary>
        /// Channels
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableItemCollection<StyleProperties> Channels { get; } = new ObservableItemCollection<StyleProperties>();
    }
}
