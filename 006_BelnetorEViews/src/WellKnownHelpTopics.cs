/*
 * Constant help topic keys for the main content and the series browser.
 */
namespace Belnetor.EViews
{
    public static class WellKnownHelpTopics
    {
        public const string Content = "content";
        public const string SeriesBrowser = "seriesbrowser";
    }
}
