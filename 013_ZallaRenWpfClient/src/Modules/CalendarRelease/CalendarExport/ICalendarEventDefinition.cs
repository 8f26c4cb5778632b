/*
 * Read-only description of one calendar event: its type, class, creation time, start and end,
 * timestamp, sequence, summary and unique identifier.
 */
using System;

namespace ZallaRen.WpfClient.Modules.CalendarRelease.CalendarExport {
	public interface ICalendarEventDefinition {
		string Type { get; }

		string CalendarClass { get; }

		DateTime Created { get; }

		int Sequence { get; }

		DateTime EndDate { get; }

		DateTime StartDate { get; }

		DateTime Timestamp { get; }

		string Summary { get; }

		string UniqueIdentifier { get; }
	}
}
