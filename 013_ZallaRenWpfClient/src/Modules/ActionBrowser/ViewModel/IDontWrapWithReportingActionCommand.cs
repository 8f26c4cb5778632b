namespace ZallaRen.WpfClient.Modules.ActionBrowser.ViewModel;

/// <summary>
/// Marks an action command that counts its own use, so that it is offered as it is and not wrapped
/// in a command that reports it.
/// </summary>
public interface IDontWrapWithReportingActionCommand
{
}
