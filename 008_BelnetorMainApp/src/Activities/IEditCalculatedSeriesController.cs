namespace Belnetor.MainApp.Activities;

/// <summary>
/// Opens the user-defined calculated series of the given primary name for editing in the Analytics
/// activity.
/// </summary>
public interface IEditCalculatedSeriesController
{
	void Edit(string primaryName);
}
