namespace Belnetor.MainApp.Modules.PublishWebActivity.ViewModels
{
    using ZallaRen.WpfClient;
    using ZallaRen.WpfClient.Activities;
    using ZallaRen.WpfClient.Infrastructure;
    using ZallaRen.WpfClient.ViewModels;

    /// <summary>
    /// The publish web view model.
    /// </summary>
    public sealed class PublishWebViewModel : ViewModel<IView<PublishWebViewModel>>, IActivityViewModel, IHeaderInfoProvider<ExtendedHeader>
    {
        /// <summary>
        /// Gets the header information.
        /// </summary>
        public ExtendedHeader HeaderInfo { get; } = new ()
        {
            Title = "Web publish",
            ToolTip = "Publish a document to web",
            IconicBrushId = "PublishWebIconicBrush",
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="PublishWebViewModel"/> class.
        /// </summary>
        /// <param name="view">View</param>
        /// <param name="activity">Activity</param>
        /// <param name="documentsViewModel">PublishedDocuments viewmodel.</param>
        public PublishWebViewModel(IView<PublishWebViewModel> view, IActivity activity, PublishedDocumentsViewModel documentsViewModel) : base(view)
        {
            Activity = activity;
            // The documents view model is injected rather than created here, so the container
            // decides whether it is shared.
            PublishedDocuments = documentsViewModel;
            // The view reads PublishedDocuments when it gets its model, so it gets it last.
            view.Model = this;
        }

        /// <summary>
        /// Gets the publish web.
        /// </summary>
        public PublishedDocumentsViewModel PublishedDocuments { get; }

        /// <summary>
        /// Gets the activity related to this model.
        /// </summary>
        public IActivity Activity { get; }

        /// <summary>
        /// Gets the MainMenu for this object
        /// </summary>
        public object? MainMenu => null;

        /// <summary>
        /// Gets the ToolBar for this object
        /// </summary>
        public object? ToolBar => null;
    }
}
