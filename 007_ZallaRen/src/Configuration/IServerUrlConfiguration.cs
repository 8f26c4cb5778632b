using System.Threading.Tasks;

namespace ZallaRen.Configuration;

/// <summary>
/// The interface for the server url configuration
/// </summary>
public interface IServerUrlConfiguration
{
    #region Public methods

    /// <summary>
    /// Load should complete before the URL properties are read.
    /// </summary>
    Task Load();

    #endregion

    #region Public Property

    #region Public Property

    /// <summary>
    /// The url of a server that hosts the application that display the
    /// definition of one or more tag. url property implement by derived class
    /// to vary the url based on the current mode of operation.
    /// </summary>
    string HomepageUrl { get; }

    /// <summary>
    /// The url of the top HelpBase page
    /// </summary>
    string HelpBaseUrl { get; }

    /// <summary>
    /// The url of the support page
    /// </summary>
    string SupportUrl { get; }

    /// <summary>
    /// The url of the data policy
    /// </summary>
    string PolicyUrl { get; }

    /// <summary>
    /// TrialAgreementUrl
    /// </summary>
    string TrialAgreementUrl { get; }

    #endregion

    #endregion
}
