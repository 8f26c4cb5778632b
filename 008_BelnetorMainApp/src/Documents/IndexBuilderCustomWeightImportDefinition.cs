/*
 * Wraps the rows read from an import file; HasContent is true only when there is at least one row.
 */
using System.Collections.Generic;

namespace Belnetor.MainApp.Documents
{
    public sealed class IndexBuilderCustomWeightImportDefinition
    {
        public IndexBuilderCustomWeightImportDefinition(IList<IList<string>> data)
        {
            Data = data;
            HasContent = data != null && data.Count > 0;
        }

        public IList<IList<string>> Data { get; }

        public bool HasContent { get; }
    }
}
