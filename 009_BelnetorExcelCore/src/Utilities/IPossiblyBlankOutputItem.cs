/*
 * Marks an output item that may be blank, through IsBlank.
 */
namespace Belnetor.Excel.Core.Utilities
{
    public interface IPossiblyBlankOutputItem
    {
        bool IsBlank { get; }
    }
}
