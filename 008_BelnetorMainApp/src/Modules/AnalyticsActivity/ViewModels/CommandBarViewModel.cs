/*
 * Wraps another ICommandBar and forwards its identifier, command group and description, so the
 * wrapper can appear in its place while optionally carrying a manuscript view model alongside it.
 */
using System;

using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

public sealed class CommandBarViewModel : ViewModelBase, ICommandBar
{
    public CommandBarViewModel(ICommandBar inner)
    {
        Content = inner;
        IsEnabled = true;
    }

    /// <summary>
    /// Manuscript is set only by this overload; with the other constructor it stays null.
    /// </summary>
    public CommandBarViewModel(ICommandBar inner, IManuscriptViewModel manuscript)
    {
        Content = inner;
        Manuscript = manuscript;
    }

    public IManuscriptViewModel Manuscript { get; }

    public ICommandBar Content { get; }

    public Guid Identifier => Content.Identifier;

    public string CommandGroup => Content.CommandGroup;

    public string Description => Content.Description;

    public bool IsEnabled { get; }
}
