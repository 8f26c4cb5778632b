using System.Windows.Input;

namespace ZallaRen.WpfClient.Controls
{
    /// <summary>
    /// The commands that a program's shell window binds to the handlers of ClientShellWindow: the
    /// debug menu and the screenshot are the common commands of those names.
    /// </summary>
    public static class ShellCommands
    {
        public static readonly RoutedCommand UpdateSourceText = new RoutedUICommand(
            "Update source text",
            "UpdateSourceText",
            typeof(ShellCommands));

        public static readonly RoutedCommand SpecialDebugAction = CommonCommands.Debug;

        public static readonly RoutedCommand ShowHelpTarget = new RoutedUICommand(
            "Show help for the target",
            "ShowHelpTarget",
            typeof(ShellCommands));

        public static readonly RoutedCommand SaveScreenshot = CommonCommands.SaveScreenshot;
    }
}
