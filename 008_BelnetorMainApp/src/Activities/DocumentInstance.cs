using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common;
using ZallaRen.WpfClient.Documents;

namespace Belnetor.MainApp.Activities
{
    /// <summary>
    /// Finds an open document: by its instance id where one is given (an embedded presentation
    /// takes the id of its caller), otherwise by the path it was loaded from. Closed documents are
    /// skipped.
    /// </summary>
    public static class DocumentInstance
    {
        public static IFileDocument? FindDocument(IEnumerable<IFileDocument> documents, string? instanceId, Mri? path)
        {
            var open = documents.Where(d => !d.Disposed);
            if (instanceId != null)
            {
                return open.FirstOrDefault(d => d.Id == instanceId);
            }

            return path == null ? null : open.FirstOrDefault(d => d.IsLoadedFromPath(path));
        }
    }
}
