/*
 * Creates a calendar file from an event definition, either on its own or followed by emailing it.
 */
namespace ZallaRen.WpfClient.Modules.CalendarRelease.CalendarExport {
	public interface ICreateCalendarFileController {
		void Create(ICalendarEventDefinition definition);

		void CreateAndEmail(ICalendarEventDefinition definition);
	}
}
