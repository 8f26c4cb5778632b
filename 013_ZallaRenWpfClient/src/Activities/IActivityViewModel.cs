/*
 * Links an activity to the view model that shows it and supplies its header, exposing the main
 * menu and toolbar as untyped objects.
 */
using ZallaRen.WpfClient.Infrastructure;
using Prism.Regions;
using Prism.Unity;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace ZallaRen.WpfClient.Activities
{
    public interface IActivityViewModel : IHeaderInfoProvider<ExtendedHeader> {

        IActivity Activity { get; }

        object MainMenu { get; }

        object ToolBar { get; }
    }
}
