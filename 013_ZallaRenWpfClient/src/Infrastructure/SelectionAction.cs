using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ZallaRen.Browse.Actions;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;

namespace ZallaRen.WpfClient.Infrastructure;

/// <summary>
/// An action offered for the selected entities, as a command that runs it on the current target.
/// </summary>
public sealed class SelectionAction : ICommand
{
    public SelectionAction(IActionCommand action)
    {
        Action = action;
    }

    public IActionCommand Action { get; }

    public string ActionText => Action.ActionText;

    public string ActionDescription => Action.ActionDescription;

    event EventHandler? ICommand.CanExecuteChanged
    {
        add { }
        remove { }
    }

    public bool CanExecute(object? parameter) => Action.CanExecute(ActionTarget.Current);

    public void Execute(object? parameter) => Action.Execute(ActionTarget.Current);

    /// <summary>
    /// The actions that the action source which the resolver gives (none if it gives none) offers
    /// for the selection and the metadata of its entities; a group's actions stand together, the
    /// most important first.
    /// </summary>
    public static async Task<IReadOnlyList<SelectionAction>> FindAsync(IResolver resolver, EntitySelectedPayload selection, CancellationToken cancellationToken)
    {
        if (!resolver.TryResolve<IActionSource>(out var source))
            return Array.Empty<SelectionAction>();

        var names = selection.Entities.Select(e => e.PrimaryName).Where(n => !string.IsNullOrEmpty(n)).Distinct().ToList();
        var loaded = await Task.WhenAll(resolver.Resolve<IEntityCatalog>().LoadEntitiesAsync(names, cancellationToken)).ConfigureAwait(true);
        var metaCollections = loaded.Select(r => r.Data).Where(e => e != null).Select(e => e!.MetaAttributes).ToList();
        var actions = await source.FindActions(metaCollections, selection, cancellationToken).ConfigureAwait(true);
        return actions.Where(a => a != null)
            .GroupBy(a => a.GroupId)
            .SelectMany(group => group.OrderByDescending(a => a.Importance))
            .Select(a => new SelectionAction(a))
            .ToList();
    }
}
