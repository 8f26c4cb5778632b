using System.Collections.Generic;
using ZallaRen.FileStorage;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

/// <summary>
/// The templates of one group, by file.
/// </summary>
public sealed record TemplateGroup(string Name, List<IFileItem> Templates);
