/*
 * Two forms for a clipboard link: plain text or HTML.
 */
namespace Belnetor.MainApp.Modules.PublishWebActivity.ViewModels
{
    public enum ClipboardLinkType
    {
        Text,
        Html
    }
}
