using System.Collections.ObjectModel;
using Prism.Events;

namespace Belnetor.MainApp.Documents;

/// <summary>
/// Published when the series information columns kept for the session change, so that the other
/// open series lists show the same columns.
/// </summary>
public sealed class SeriesInfoColumnsChangedEvent : PubSubEvent<SeriesInfoColumnsChangedPayload>
{
}

/// <summary>
/// The view properties that changed their columns, and the names of the columns now shown.
/// </summary>
public sealed record SeriesInfoColumnsChangedPayload(object Sender, ReadOnlyCollection<string> Columns);
