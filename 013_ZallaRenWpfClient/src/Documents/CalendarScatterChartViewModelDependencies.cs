using ZallaRen.WpfClient.ChartRendering;
using ZallaRen.WpfClient.Modules.ExportChart;
using ZallaRen.WpfClient.Modules.TimeChartCopySpecial;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Documents;

/// <summary>
/// Passing this one value stands in for nine constructor arguments. Being a record, its properties
/// are init-only and equality compares all nine members.
/// </summary>
public sealed record CalendarScatterChartViewModelDependencies(
    ITemporaryFileManager TemporaryFileManager,
    IShowHelpTopic ShowHelp,
    ITimeChartCopySpecialController CopySpecialController,
    ChartSizeViewModel ChartSizeViewModel,
    IClipboardAccessor Clipboard,
    TimeChartCopySpecialTemplateProvider CopySpecialTemplateProvider,
    ExportFavoriteSettings ExportFavoriteSettings,
    IApplicationInformation ApplicationInformation,
    ImageGenerator ImageGenerator
    );
