/*
 * Main menu view model for the macro activity; all of its behavior comes from the simple main menu
 * base.
 */
using Belnetor.MainApp.Activities;

namespace Belnetor.MainApp.Modules.MacroActivity.ViewModels
{
    public sealed class MainMenuViewModel : SimpleMainMenuViewModelBase<MainMenuViewModel>
    {
        public MainMenuViewModel(SimpleMainMenuViewModelDependencies<MainMenuViewModel> dependencies) : base(dependencies)
        {
        }
    }
}
