namespace ZallaRen.WpfClient.Utilities
{
  using System.Windows;
  using System.Windows.Input;
  using ZallaRen.Common.Logging;
  using ZallaRen.Utilities;

  public class ShowHelpTopic : IShowHelpTopic
  {
    private readonly IDefaultBrowser m_defaultBrowser;

    private readonly IHelpUriProvider m_helpUriProvider;

    private readonly ILogger m_logger;
    private readonly IMessageBoxFacade m_messageBoxFacade;

    public ShowHelpTopic(
        IDefaultBrowser defaultBrowser,
        IHelpUriProvider helpUriProvider,
        ILogger logger,
        IMessageBoxFacade messageBoxFacade)
    {
      m_messageBoxFacade = messageBoxFacade;
      m_defaultBrowser = defaultBrowser;
      m_helpUriProvider = helpUriProvider;
      m_logger = logger;
    }

    /// <summary>
    /// Always opens the browser. Holding either Shift key first shows the URL, so the resolved
    /// address for a topic can be checked.
    /// </summary>
    public void Show(string topic)
    {
      var helpUri = m_helpUriProvider.ConstructUri(topic);

      // Technically this is not a unit tested behavior. However, it was considered valuable enough
      // to not be regressed. Every so often one of these gets so obfuscated that we wind up
      // not having true context of what we are looking for.
      if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
      {
        this.m_messageBoxFacade.ShowDialog(helpUri.AbsoluteUri, "Help page URL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
      }

      // The topic is logged as passed in, before the browser call.
      this.m_logger.LogDebug($"Showing help for topic '{topic}'");
      this.m_defaultBrowser.BrowseTo(helpUri);
    }
  }
}
