using ZallaRen.WpfClient.Documents;
using Prism.Events;

namespace Belnetor.MainApp.Modules.MyTemplatesActivity
{
    /// <summary>
    /// Event which is fired to ask active template to save itself.
    /// </summary>
    public class SaveTemplateEvent : PubSubEvent<IFileDocument>
    {
    }
}
