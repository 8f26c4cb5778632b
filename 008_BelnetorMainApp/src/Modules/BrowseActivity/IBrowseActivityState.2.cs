/*
 * Persisted browse activity layout: the splitter position, whether the browse tree is shown, and
 * the name of the active tree.
 */
namespace Belnetor.MainApp.Modules.BrowseActivity
{
    public interface IBrowseActivityState
    {
        double SplitterPosition
        {
            get;
            set;
        }

        bool ShowBrowseTree
        {
            get;
            set;
        }

        string ActiveTree
        {
            get;
            set;
        }
    }
}
