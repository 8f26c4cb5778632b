namespace ZallaRen.Settings2
{
  /// <summary>
  /// An entry of the help menu or of the start page's help list, as the server configuration
  /// supplies it: its caption, what it does and the topic, internal command or link it opens.
  /// </summary>
  public sealed class HelpMenuItem
  {
    public string Header { get; set; }

    public HelpMenuItemCommand Command { get; set; }

    public string Argument { get; set; }
  }
}
