/*
 * A style sheet is just an ordered Channels collection of StyleProperties, created once and
 * exposed get-only.
 */
using ZallaRen.Common.Collections;
namespace ZallaRen.Analytics.Analyses.Binder
{
    using ZallaRen.Analytics.Document;
    using ZallaRen.Collections;
    using ZallaRen.Utilities;

    public class StyleSheetProperties : PropertyChangedBase
    {
        [ManuscriptChannelsProperty]
        public ObservableItemCollection<StyleProperties> Channels { get; } = new ObservableItemCollection<StyleProperties>();
    }
}
