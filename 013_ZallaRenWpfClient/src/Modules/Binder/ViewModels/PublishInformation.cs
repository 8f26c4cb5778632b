/*
 * View model for one publishable item in a tree. It holds the item's title, thumbnail, error text,
 * child items and export restrictions, and derives display flags from them. The generated
 * observable properties raise change notifications, and the NotifyPropertyChangedFor attributes
 * also re-raise the computed flags that depend on them. ImageSize merges the chart size and chart
 * width selections into one requested size.
 */
#nullable enable

using CommunityToolkit.Mvvm.ComponentModel;

using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media.Imaging;

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Modules.ChartWidth.ViewModel;

namespace ZallaRen.WpfClient.Modules.Binder.ViewModels
{
  public partial class PublishInformation: ObservableObject, ISelectImageSizeTemplateViewModel
  {
    [ObservableProperty]
    private string title = null!;

    /// <summary>
    /// A child list makes the item expandable, even when that list is empty.
    /// </summary>
    public bool Expandable => Children != null;

    [ObservableProperty]
    private BitmapSource? thumbnail;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasError))]
    private string? errorMessage;

    public bool HasError => !string.IsNullOrEmpty(ErrorMessage);
    
    [ObservableProperty]
    private List<PublishInformation>? children;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ShowInfoBanner))]
    private PublishInfoRestrictions? restrictions = new () { AllSourcesAvailableToQuanovel = true };

    /// <summary>
    /// A size favorite wins. Otherwise a width favorite of 600 gives (600, NaN). With neither
    /// selected, both dimensions are NaN.
    /// </summary>
    public Size? ImageSize => ChartSizes?.SelectedFavorite?.Size ?? (ChartWidths?.SelectedFavorite is { } chartWidth ? new Size(chartWidth.Width, double.NaN) : new Size(double.NaN, double.NaN));

    public string CurrentSize { get; } = string.Empty;

    [ObservableProperty]
    private bool canSetSizeProfile;

    [ObservableProperty]
    private bool canSetWidthProfile;

    [ObservableProperty]
    private PublishProfile publishProfile = PublishProfile.Internal;

    public DataDocumentBase? Document { get; set; }

    /// <summary>
    /// A null Restrictions hides the banner.
    /// </summary>
    public bool ShowInfoBanner => Restrictions?.ShowInformationBanner ?? false;

    public bool ShowSaveFavorites => IsSizeFavoritesEnabled || IsWidthFavoritesEnabled;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsSizeFavoritesEnabled))]
    [NotifyPropertyChangedFor(nameof(ShowSaveFavorites))]
    private ChartSizeViewModel? chartSizes;

    public bool IsSizeFavoritesEnabled => ChartSizes != null;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsWidthFavoritesEnabled))]
    [NotifyPropertyChangedFor(nameof(ShowSaveFavorites))]
    private ChartWidthViewModel? chartWidths;

    public bool IsWidthFavoritesEnabled => ChartWidths != null;
  }

  public partial class PublishInfoRestrictions: ObservableObject
  {
    /// <summary>
    /// The init-only flags are fixed at construction. Only ExportAsImage can change later and
    /// notify.
    /// </summary>
    public bool MustExportAsImage { get; init; }

    [ObservableProperty]
    private bool exportAsImage;

    public bool AllSourcesAvailableToQuanovel { get; init; }

    public bool ShowLicensedDataBanner { get; init; }

    public bool ShowInformationBanner { get; init; }
  }
}
