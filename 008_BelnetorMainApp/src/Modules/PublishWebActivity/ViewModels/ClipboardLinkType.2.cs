/*
 * Formats for a link copied to the clipboard: text or HTML.
 */
namespace Belnetor.MainApp.Modules.PublishWebActivity.ViewModels
{
    public enum ClipboardLinkType
    {
        Text,
        Html
    }
}
