/*
 * Event data that hands a finished list validation's properties to subscribers.
 */
using ZallaRen.AnalyticsProperties.Lists;

using System;

namespace Belnetor.MainApp.Modules.MyListsActivity;

public sealed class ListValidationCompletedEventArgs : EventArgs
{
    public MyListProperties Data { get; set; } = null!;
}
