using ZallaRen.Common;

namespace ZallaRen.WpfClient;

/// <summary>
/// Record equality compares Path, so messages with equal locations are equal.
/// </summary>
public record DocumentBrowserLocateInTreeEvent(Mri Path);

public record DocumentBrowserNavigateToDirectoryEvent(Mri Path);

/// <summary>
/// Asks the document browser to show its open documents.
/// </summary>
public record DocumentBrowserExpandOpenDocumentEvent;
