/*
 * Represents an item with unsaved changes. Its title is fetched asynchronously, and reloading or
 * saving it returns a cancel result.
 */
using System.Windows;
using ZallaRen.Common;
using ZallaRen.WpfClient.Infrastructure;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Activities
{
    public interface IDirtyItem
    {
        Task<string> Title();

        bool HasSource { get; }
        CancelResult Reload(bool createUndoAction);
        CancelResult Save();
    }
}
