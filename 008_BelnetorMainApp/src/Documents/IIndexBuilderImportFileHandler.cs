using System.Diagnostics.CodeAnalysis;

namespace Belnetor.MainApp.Documents;

/// <summary>
/// Retrieves the data that needs to be imported and shows any additional dialogs required
/// </summary>
public interface IIndexBuilderImportFileHandler
{
    /// <summary>
    /// Returns the comment and custom weight dictionary that needs to be imported,
    /// or null if no files can be imported
    /// </summary>
    [return: MaybeNull]
    IndexBuilderCustomWeightImportDefinition ImportFile();
}
