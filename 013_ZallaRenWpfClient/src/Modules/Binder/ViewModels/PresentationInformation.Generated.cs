/*
 * Holds a presentation's title, which the binder dialog shows as its heading.
 */
namespace ZallaRen.WpfClient.Modules.Binder.ViewModels
{
    public record struct PresentationInformation(string Title);
}
