/*
 * A Prism event for editing in-house series, carrying the primary names involved and a Delete
 * flag.
 */
using Prism.Events;
using System;
using System.Collections.Generic;

namespace Belnetor.MainApp.Modules.MySeriesActivity
{
    public sealed class EditInHouseSeriesEvent : PubSubEvent<InHouseSeriesEventPayload>
    {
    }

    public sealed class InHouseSeriesEventPayload
    {
        public InHouseSeriesEventPayload(IEnumerable<string> primaryNames, bool delete)
        {
            // A null list of names is rejected here, so subscribers never need to check for it.
            PrimaryNames = primaryNames ?? throw new ArgumentNullException(nameof(primaryNames));
            Delete = delete;
        }

        public bool Delete { get; }
        public IEnumerable<string> PrimaryNames { get; }
    }
}
