  /*
   * Activity tab view model: supplies the header title, tooltip and icon brush id, exposes the
   * activity, and binds itself to its view.
   */
  using ZallaRen.WpfClient;
  using ZallaRen.WpfClient.Activities;
  using ZallaRen.WpfClient.Infrastructure;
  using ZallaRen.WpfClient.ViewModels;

  namespace Belnetor.MainApp.Modules.StyleSheetActivity.ViewModels
  {
    public class StyleSheetActivityViewModel : ViewModel<IView<StyleSheetActivityViewModel>>, IActivityViewModel, IHeaderInfoProvider<ExtendedHeader>
    {
      public ExtendedHeader HeaderInfo { get; } = new ExtendedHeader
      {
        Title = "Style sheets",
        ToolTip = "Edit style sheets",
        IconicBrushId = "StyleSheetIconicBrush"
      };

      public StyleSheetActivityViewModel(IView<StyleSheetActivityViewModel> view, IActivity activity)
        : base(view)
      {
        Activity = activity;
        View.Model = this;
      }

      public IActivity Activity { get; }

      /// <summary>
      /// Both are null; the activity itself supplies menu and toolbar through its Create methods.
      /// </summary>
      public object MainMenu => null;

      public object ToolBar => null;
    }
  }
