/*
 * View model contract that pairs a channel id and an editable cross-section function with its base
 * operation.
 */
using ZallaRen.AnalyticsProperties.Analyses.CrossSection;

namespace Belnetor.MainApp.Documents
{
    public interface ICrossSectionOperationViewModel
    {
        string ChannelId { get; set; }
        CrossSectionFunction CrossSectionFunction { get; set; }
        string FunctionDescription { get; }
        CrossSectionOperation BaseOperation { get; }
    }
}
