/*
 * Lists the rebase choices for a slice: none, normal, additive.
 */
namespace Belnetor.MainApp.Documents;

public enum SliceRebaseOption
{
    None,
    Normal,
    Additive
}
