/*
 * PublishedAsset pairs a slide layout with its interactivity settings and a publisher email, and
 * AssetLayout holds the ordered slide pages; both are ObservableObjects, but these plain
 * auto-properties raise no change notifications when set.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;

namespace ZallaRen.AnalyticsProperties.PublishedAssets
{
    public class PublishedAsset : ObservableObject
    {
        public PublishedAsset(AssetLayout layout,AssetInteractivity interactivity)
        {
            Layout = layout;
            Interactivity = interactivity;
        }
        public AssetLayout Layout { get; set; }
        public AssetInteractivity Interactivity { get; set; }
        /// <summary>
        /// Not set by the constructor, so it stays null until assigned.
        /// </summary>
        public string PublisherEmail { get; set; }
    }

    public class AssetLayout : ObservableObject
    {
        public AssetLayout(ObservableCollection<AssetPage> pages)
        {
            // A null argument becomes an empty collection, so Pages is never null.
            Pages = pages??new ObservableCollection<AssetPage>();
        }
        /// <param name="pages">Each page is a slide with the charts to show in that slide.</param>
        public ObservableCollection<AssetPage> Pages { get; }
    }
}
