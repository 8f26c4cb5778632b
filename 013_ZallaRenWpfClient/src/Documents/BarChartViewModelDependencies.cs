using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Documents;

/// <summary>
/// The bar chart view model's services beside those of its view properties.
/// </summary>
public sealed record BarChartViewModelDependencies(IShowHelpTopic ShowHelp);
