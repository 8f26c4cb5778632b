/*
 * Start page activity, which the constructor marks as the primary activity. The Help command shows
 * the start page help topic, and the open-preview command publishes an event carrying the document
 * reference. Menu and toolbar views come from view models resolved on each call.
 */
using System.Windows.Input;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;
using Belnetor.MainApp.Modules.StartPageActivity.ViewModels;
using Prism.Events;

namespace Belnetor.MainApp.Modules.StartPageActivity
{
  public sealed class Activity : ActivityBase, IForegroundAware
  {
    private readonly IEventAggregator m_eventAggregator;
    private bool m_isInForeground;

    public Activity(IResolver resolver, IEventAggregator eventAggregator, IShowHelpTopic showHelpTopic) : base(resolver, "StartPage", null)
    {
      IsPrimary = true;
      AddHandler(ApplicationCommands.Help, (object _) => showHelpTopic.Show("startpageactivity"));
      AddHandler(CommonCommands.OpenPreview, OpenPreview);
      m_eventAggregator = eventAggregator;
    }

    /// <summary>
    /// Any command parameter that is not a PinnableMri, including null, is ignored, so nothing is
    /// published for it.
    /// </summary>
    private void OpenPreview(object obj)
    {
      if (obj is not PinnableMri pinnableMri)
        return;
      
      m_eventAggregator.GetEvent<OpenDocumentAsPreviewEvent>().Publish(pinnableMri.Mri);
    }

    public override object CreateMenu()
    {
      return Resolver.Resolve<MainMenuViewModel>().View;
    }

    public override object CreateToolBar()
    {
      return Resolver.Resolve<ToolBarViewModel>().View;
    }

    /// <summary>
    /// Plain storage with no side effects; whatever sets it decides what foreground means.
    /// </summary>
    public bool IsInForeground
    {
      get => m_isInForeground;
      set => m_isInForeground = value;
    }
  }
}
