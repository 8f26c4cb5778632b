namespace ZallaRen.Analytics.Analyses.Report;

/// <summary>
/// Represents a generator of partial HTML reports.
/// </summary>
public interface IPartialHtmlReport : IDisposable
{
    /// <summary>
    /// Gets the H1 tag title.
    /// </summary>
    string Path { get; }

    /// <summary>
    /// Gets the H2 tag title.
    /// </summary>
    string Title { get; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance has errors.
    /// </summary>
    bool HasErrors { get; set; }

    /// <summary>
    /// Gets or sets the error message.
    /// </summary>
    string? ErrorMessage { get; set; }

    /// <summary>
    /// Configures for architype.
    /// </summary>
    /// <param name="indexFile">The index file.</param>
    void Configure(string indexFile);
}
