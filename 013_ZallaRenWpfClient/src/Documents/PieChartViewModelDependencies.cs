/*
 * Bundles the chart sizing, sharing, temporary file, usage counting, copy-special, help,
 * clipboard, export settings and image generation collaborators into one immutable value so they
 * can be handed over together.
 */
using ZallaRen.Common.Utilities;
using ZallaRen.Logging;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Extensions;
using ZallaRen.WpfClient.ChartRendering;
using ZallaRen.WpfClient.Modules.ExportChart;
using ZallaRen.WpfClient.Modules.Sharing;
using ZallaRen.WpfClient.Modules.TimeChartCopySpecial;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Documents;

/// <summary>
/// As a positional sealed record it gets init-only properties, a deconstructor and member-wise
/// value equality; nothing here checks any of the ten members for null.
/// </summary>
public sealed record PieChartViewModelDependencies(
    ChartSizeViewModel ChartSizeViewModel,
    IShareData ShareData,
    ITemporaryFileManager TemporaryFileManager,
    IUsageCounter UsageCounter,
    ITimeChartCopySpecialController CopySpecialController,
    IShowHelpTopic ShowHelp,
    IClipboardAccessor Clipboard,
    TimeChartCopySpecialTemplateProvider CopySpecialTemplateProvider,
    ExportFavoriteSettings ExportFavoriteSettings,
    ImageGenerator ImageGenerator);
