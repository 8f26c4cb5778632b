/*
 * View model for the templates activity. It exposes the activity it was built with and a fixed
 * header with icon brush id, title and tooltip, and it hands routed command preview, execute and
 * can-execute calls to a private helper.
 */
using System.Windows.Input;
using ZallaRen.Analytics;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Events;

namespace Belnetor.MainApp.Modules.MyTemplatesActivity.ViewModels
{
    public sealed class MyTemplatesActivityViewModel : ViewModel2<MyTemplatesActivityViewModel>, IActivityViewModel, IHeaderInfoProvider<ExtendedHeader>, ICommandTarget
    {
        /// <summary>
        /// One helper per instance; PreviewExecute, Execute and CanExecute all delegate to it.
        /// </summary>
        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();

        public MyTemplatesActivityViewModel(IView<MyTemplatesActivityViewModel> view, MyTemplateActivity activity)
            : base(view)
        {
            Activity = activity;
        }

        public IActivity Activity { get; }

        /// <summary>
        /// MainMenu and ToolBar are never assigned here, so both stay null.
        /// </summary>
        public object? MainMenu { get; }

        public object? ToolBar { get; }

        /// <summary>
        /// A new header object is built on every read, so the values stay the same but the instance
        /// differs each time.
        /// </summary>
        public ExtendedHeader HeaderInfo =>
            new ExtendedHeader()
            {
                IconicBrushId = "MyListsIconicBrush",
                Title = "My templates",
                ToolTip = "Manage private and shared templates.",
            };

        public void PreviewExecute(ExecutedRoutedEventArgs e)
        {
            m_routedCommandHelper.PreviewExecute(e);
        }

        public void Execute(ExecutedRoutedEventArgs e)
        {
            m_routedCommandHelper.Execute(e);
        }

        public void CanExecute(CanExecuteRoutedEventArgs e)
        {
            m_routedCommandHelper.CanExecute(e);
        }
    }
}
