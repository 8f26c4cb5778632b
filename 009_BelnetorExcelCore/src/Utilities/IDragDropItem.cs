/*
 * Identifies a drag-and-drop item by Id and carries a settable display index.
 */
namespace Belnetor.Excel.Core.Utilities
{
    public interface IDragDropItem
    {
        int DisplayIndex { get; set; }

        string Id { get; }
    }
}
