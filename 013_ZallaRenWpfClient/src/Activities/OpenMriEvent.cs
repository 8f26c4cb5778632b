using Prism.Events;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Activities;

/// <summary>
/// A link to open by the activity that takes its kind of file (the releases route calendar
/// documents and watchlists).
/// </summary>
public sealed class OpenMriEvent : PubSubEvent<Mri>
{
}
