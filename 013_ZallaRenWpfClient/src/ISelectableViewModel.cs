/*
 * Marks a view model as selectable, with text that describes the selection.
 */
namespace ZallaRen.WpfClient {
    public interface ISelectableViewModel {
        string SelectionDescription { get; }

        bool IsSelected { get; set; }
    }
}
