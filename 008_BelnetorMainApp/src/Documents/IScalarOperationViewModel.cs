using ZallaRen.AnalyticsProperties.Analyses.Scalar.Operations;

namespace Belnetor.MainApp.Documents;

/// <summary>
/// Defines information about a scalar operation
/// </summary>
public interface IScalarOperationViewModel
{
    /// <summary>
    /// The series amongst others that is operated on
    /// </summary>
    string? ChannelId { get; set; }

    /// <summary>
    /// The function that is performed
    /// </summary>
    ScalarFunction ScalarFunction { get; set; }

    /// <summary>
    /// A description of the function
    /// </summary>
    string FunctionDescription { get; }

    /// <summary>
    /// Returns an abstract pure base operation definition
    /// </summary>
    ScalarOperation BaseOperation { get; }

    /// <summary>
    /// Label has no setter, so unlike ChannelId and ScalarFunction it can change only inside the
    /// implementing class.
    /// </summary>
    string Label { get;  }
}
