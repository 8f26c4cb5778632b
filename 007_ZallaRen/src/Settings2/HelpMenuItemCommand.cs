/*
 * Enumerates three kinds of help menu command; HelpTopic is the default value.
 */
namespace ZallaRen.Settings2
{
  public enum HelpMenuItemCommand
  {
    HelpTopic,
    Internal,
    Link
  }
}
