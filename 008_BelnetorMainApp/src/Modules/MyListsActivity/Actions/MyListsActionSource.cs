/*
 * Turns a selection into commands that open lists. Only an entity-selection payload produces
 * commands. Item identifiers flagged as lists give names, and the translator resolves each name to
 * a path concurrently. Selected My Lists file view models then add their own name and path. Each
 * name/path pair becomes a command built by the factory. The add-to-active and use-in-all hooks
 * always return null.
 */
using System.Threading;
using ZallaRen.Analytics.Lists;
using ZallaRen.Browse.Actions;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.Infrastructure;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;

namespace Belnetor.MainApp.Modules.MyListsActivity.Actions;

public sealed class MyListsActionSource : IActionSource
{
    private readonly Func<OpenListCommand> m_openListCommandFactory;
    private readonly MyListTranslator m_listTranslator;

    public MyListsActionSource(MyListTranslator listTranslator, Func<OpenListCommand> openListCommandFactory)
    {
        m_listTranslator = listTranslator;
        m_openListCommandFactory = openListCommandFactory;
    }

    public async Task<IEnumerable<IActionCommand>> FindActions(
        IReadOnlyCollection<MetaAttributeCollection> metaCollections,
        ISelectionContext context,
        CancellationToken cancellationToken)
    {
        if (context is not EntitySelectedPayload payload)
        {
            return Enumerable.Empty<IActionCommand>();
        }

        // A null Items collection gives an empty list rather than an exception, so the code below
        // always has a list to append to.
        var lists = payload.Items?.OfType<ItemIdentifier>()
                           .WhereNotNull()
                           .Where(n => n.IsList)
                           .Select(x => x.Name)
                           .ToList() ?? new List<string>();

        // Task.WhenAll keeps input order, so mries[i] is the path for lists[i]. The loop below
        // appends to both lists together to keep that pairing for the Zip.
        var mries = (await Task.WhenAll(lists.Select(n => m_listTranslator.GetPathFromIdentifier(n))).ConfigureAwait(false)).ToList();
        foreach (var identifier in payload.Entities.OfType<MyListsFileItemViewModelBase>().WhereNotNull())
        {
            mries.Add(identifier.Path);
            lists.Add(identifier.PrimaryName);
        }

        // Zip is lazy and stops at the shorter sequence. The factory runs once per pair only when
        // the result is enumerated, so every command is a fresh instance.
        return lists.Zip(mries, (name, mri) => m_openListCommandFactory.Invoke().Initialize(name, mri));
    }

    public IActionCommand? GetAddToActive(IReadOnlyCollection<MetaAttributeCollection> metaCollections)
    {
        return null;
    }

    public IActionCommand? GetUseInAll(IReadOnlyCollection<MetaAttributeCollection> metaCollections)
    {
        return null;
    }
}
