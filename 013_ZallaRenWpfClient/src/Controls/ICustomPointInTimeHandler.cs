/*
 * Named, described handler that tests whether a sample string is a custom point in time.
 */
namespace ZallaRen.WpfClient.Controls;

public interface ICustomPointInTimeHandler
{
	string Name { get; }
	string Description { get; }
	bool IsCustomPointInTime(string sample);
}
