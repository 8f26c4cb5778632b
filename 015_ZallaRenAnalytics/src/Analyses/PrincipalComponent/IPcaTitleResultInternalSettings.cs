namespace ZallaRen.Analytics.Analyses.PrincipalComponent;

/// <summary>
/// An interface to retrieve calculated titles.
/// </summary>
public interface IPcaTitleResultInternalSettings
{
    /// <summary>
    /// Gets the title of the model calculated from the title generator service.
    /// </summary>
    /// <param name="modelId">The model ID to get the title for.</param>
    /// <returns>The model title.</returns>
    string GetModelTitle(string modelId);
}
