/*
 * Reports, as a ResetType, which kind of reset a setting requires.
 */
namespace ZallaRen.WpfClient.Modules.SettingsDialog
{
	public interface IResetRequired
	{
		ResetType ResetType { get; }
	}
}
