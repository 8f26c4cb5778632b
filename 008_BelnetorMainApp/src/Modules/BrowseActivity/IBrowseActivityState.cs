/*
 * Holds browse layout state: splitter position, tree visibility, active tree.
 */
namespace Belnetor.MainApp.Modules.BrowseActivity;

public interface IBrowseActivityState
{
    double SplitterPosition { get; set; }
    bool ShowBrowseTree { get; set; }
    string? ActiveTree { get; set; }
}
