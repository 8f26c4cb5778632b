/*
 * Payload for the Prism open-template event: one settable template string.
 */
namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
    public sealed class OpenTemplateData
    {
        public string TemplateToOpen { get; set; }
    }
}
