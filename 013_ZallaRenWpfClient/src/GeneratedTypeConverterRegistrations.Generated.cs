using System;
using System.Runtime.CompilerServices;
[System.CodeDom.Compiler.GeneratedCode("TypeConverterRegistrationGenerator", "1.0")]
static class WpfClientGeneratedTypeConverterRegistrations
{
    [ModuleInitializer]
    internal static void Register()
    {
ZallaRen.Common.Converter.RegisterTypeConverter(typeof(ZallaRen.Common.Mri),                                         new ZallaRen.Common.Utilities.MriTypeConverter());
ZallaRen.Common.Converter.RegisterTypeConverter(typeof(ZallaRen.AnalyticsProperties.Analyses.FavoriteBrush),          new ZallaRen.AnalyticsProperties.Analyses.FavoriteBrushTypeConverter());
ZallaRen.Common.Converter.RegisterTypeConverter(typeof(ZallaRen.WpfClient.Modules.PublishedAsset.PublishProfileSetting), new ZallaRen.WpfClient.Modules.PublishedAsset.PublishProfileSettingTypeConverter());
ZallaRen.Common.Converter.RegisterTypeConverter(typeof(ZallaRen.WpfClient.Modules.EntityBookmarks.Folder),                          new ZallaRen.WpfClient.Modules.EntityBookmarks.FolderConverter());
ZallaRen.Common.Converter.RegisterTypeConverter(typeof(ZallaRen.WpfClient.Modules.EntityBookmarks.Bookmark),                          new ZallaRen.WpfClient.Modules.EntityBookmarks.BookmarkConverter());
ZallaRen.Common.Converter.RegisterTypeConverter(typeof(ZallaRen.WpfClient.Modules.EntityFavorites.EntityFavoriteFolder),          new ZallaRen.WpfClient.Modules.EntityFavorites.EntityFavoriteFolderTypeConverter());
ZallaRen.Common.Converter.RegisterTypeConverter(typeof(ZallaRen.WpfClient.Modules.EventSubscriptions.EventSubscription),               new ZallaRen.WpfClient.Modules.EventSubscriptions.EventSubscriptionTypeConverter());
ZallaRen.Common.Converter.RegisterTypeConverter(typeof(ZallaRen.WpfClient.Modules.ExportChart.ViewModel.ExportFavorite),             new ZallaRen.WpfClient.Modules.ExportChart.ViewModel.ExportFavoriteTypeConverter());
ZallaRen.Common.Converter.RegisterTypeConverter(typeof(ZallaRen.WpfClient.Modules.EntityFavorites.EntityFavorite),                      new ZallaRen.WpfClient.Modules.EntityFavorites.EntityFavoriteTypeConverter());
ZallaRen.Common.Converter.RegisterTypeConverter(typeof(ZallaRen.Communication.ProfileManagement.CommunicationProfile),            new ZallaRen.Communication.ProfileManagement.CommunicationProfileConverter());
        // The WPF types are registered apart, where WPF loads: not on Linux, nor in the Windows test host (no WindowsDesktop: FileNotFoundException).
        if(OperatingSystem.IsWindows()) try { RegisterWpf(); } catch (System.IO.FileNotFoundException) { }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void RegisterWpf()
    {
ZallaRen.Common.Converter.RegisterTypeConverter(typeof(System.Windows.GridLength),                                     new System.Windows.GridLengthConverter());
ZallaRen.Common.Converter.RegisterTypeConverter(typeof(ZallaRen.WpfClient.Modules.ChartSize.ChartSizeOptionsFavorite),                new ZallaRen.WpfClient.Modules.ChartSize.ChartSizeOptionFavoriteTypeConverter());
ZallaRen.Common.Converter.RegisterTypeConverter(typeof(System.Windows.Size),                                           new System.Windows.SizeConverter());
ZallaRen.Common.Converter.RegisterTypeConverter(typeof(System.Windows.Media.Brush),                                   new System.Windows.Media.BrushConverter());
    }
}
