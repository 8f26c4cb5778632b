/*
 * Main menu view model for the My Lists activity, with all behaviour inherited from its base.
 */
using Belnetor.MainApp.Activities;

namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels
{
   public sealed class MainMenuViewModel : SimpleMainMenuViewModelBase<MainMenuViewModel>
   {
      public MainMenuViewModel(SimpleMainMenuViewModelDependencies<MainMenuViewModel> dependencies) : base(dependencies)
      {
      }
   }
}
