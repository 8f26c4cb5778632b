/*
 * Carries an optional name plus nullable folder and page start/length pairs.
 */
namespace ZallaRen.WpfClient.Modules.Binder.ViewModels;

/// <summary>
/// Being a record, instances with equal values compare equal.
/// </summary>
public record PaginationInfo(
    string? Name,
    int?    FolderStart,
    int?    FolderLength,
    int?    PageStart,
    int?    PageLength
);
