/*
 * Imports a custom weight definition from a file and may return null.
 */
using System.Diagnostics.CodeAnalysis;

namespace Belnetor.MainApp.Documents;

public interface IIndexBuilderImportFileHandler
{
    [return: MaybeNull]
    IndexBuilderCustomWeightImportDefinition ImportFile();
}
