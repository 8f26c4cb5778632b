/*
 * Renders an event definition into calendar file content, returned as a string.
 */
namespace ZallaRen.WpfClient.Modules.CalendarRelease.CalendarExport {
	public interface IICalFormatter {
		string CreateCalendarContent(ICalendarEventDefinition definition);
	}
}
