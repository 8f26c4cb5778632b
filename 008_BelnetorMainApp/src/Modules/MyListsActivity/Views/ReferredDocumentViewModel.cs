using System.Collections.Generic;
using ZallaRen.FileStorage;

namespace Belnetor.MainApp.Modules.MyListsActivity.Views
{
    /// <summary>
    /// A document that refers to the list being renamed or moved: its description and the
    /// references it holds.
    /// </summary>
    public sealed record ReferredDocumentViewModel(string Description, IReadOnlyCollection<ReferringFileItem> Referrers);
}
