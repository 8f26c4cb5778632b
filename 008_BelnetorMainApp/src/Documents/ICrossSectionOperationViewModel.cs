using ZallaRen.AnalyticsProperties.Analyses.CrossSection;

namespace Belnetor.MainApp.Documents;

/// <summary>
/// Defines information about an operation in a cross-section channel
/// </summary>
public interface ICrossSectionOperationViewModel
{
    /// <summary>
    /// The series amongst others that is operated on
    /// </summary>
    string? ChannelId { get; set; }

    /// <summary>
    /// The function that is performed
    /// </summary>
    CrossSectionFunction CrossSectionFunction { get; set; }

    /// <summary>
    /// A description of the function
    /// </summary>
    string FunctionDescription { get; }

    /// <summary>
    /// Returns an abstract pure base operation definition
    /// </summary>
    CrossSectionOperation BaseOperation { get; }
}
