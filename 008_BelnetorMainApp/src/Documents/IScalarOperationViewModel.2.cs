/*
 * View model contract that pairs a channel id and an editable scalar function with its base
 * operation, description and label.
 */
using ZallaRen.AnalyticsProperties.Analyses.Scalar.Operations;

namespace Belnetor.MainApp.Documents
{
    public interface IScalarOperationViewModel
    {
        string ChannelId { get; set; }
        ScalarFunction ScalarFunction { get; set; }
        string FunctionDescription { get; }
        ScalarOperation BaseOperation { get; }
        string Label { get; }
    }
}
