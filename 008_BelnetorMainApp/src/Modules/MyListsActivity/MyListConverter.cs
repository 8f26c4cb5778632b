using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.Lists;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.FileStorage;
using ZallaRen.WpfClient;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;
using Belnetor.MainApp.Modules.MyListsActivity.Views;

namespace Belnetor.MainApp.Modules.MyListsActivity;

/// <summary>
/// Moves a list of an analytics document into My lists: in the convert dialog the user names the
/// list (and each of its child lists) and picks the folder. The list becomes a list file there with
/// its keys, descriptions and expressions; each of its child lists a child list file of it, with
/// the list's keys and its own expressions; a child list of a list from My lists a child list file
/// of that list. Returns the document's names of the lists with the identifiers of their files,
/// or null when the user cancels.
/// </summary>
public sealed class MyListConverter : IMyListConverter
{
    private const string Extension = ".mbndl";

    private readonly Func<ConvertListDialogViewModel> m_dialog;
    private readonly Func<MyListDataModel> m_dataModel;
    private readonly IModalDialogHost m_dialogHost;
    private readonly IStorageRepository m_storage;
    private readonly MyListTranslator m_translator;
    private readonly IConverter m_converter;

    public MyListConverter(Func<ConvertListDialogViewModel> dialog, Func<MyListDataModel> dataModel, IModalDialogHost dialogHost,
        IStorageRepository storage, MyListTranslator translator, IConverter converter)
    {
        m_dialog = dialog;
        m_dataModel = dataModel;
        m_dialogHost = dialogHost;
        m_storage = storage;
        m_translator = translator;
        m_converter = converter;
    }

    public async Task<Dictionary<string, string>> Convert(ListPropertiesBase list)
    {
        var dialog = m_dialog();
        dialog.Initialize(list.Name, (list as ChildListProperties)?.Parent, ChildLists(list).Select(c => c.Name));
        if (m_dialogHost.ShowDialog(dialog) != true)
            return null;
        return await Move(list, dialog.Result.Name, dialog.Result.Children, dialog.SaveListsViewModel.SelectedRepository!).ConfigureAwait(true);
    }

    /// <summary>
    /// Writes the list under the name, and its child lists under theirs, into the folder.
    /// </summary>
    internal async Task<Dictionary<string, string>> Move(ListPropertiesBase list, string name, IEnumerable<string> childNames, MyListsDirectoryViewModel folder)
    {
        var keys = list as ListProperties ?? ((ChildListProperties)list).Parent;
        var lists = new Dictionary<string, string>();
        var parent = list is ChildListProperties ? new SourceAwareMri(keys.Source, keys.SourceId) : null;
        var path = await Save(list, keys, name, parent, folder, lists).ConfigureAwait(true);
        foreach (var (child, childName) in ChildLists(list).Zip(childNames))
            await Save(child, keys, childName, new SourceAwareMri(path, folder.Root.Id), folder, lists).ConfigureAwait(true);
        return lists;
    }

    private static IEnumerable<ChildListProperties> ChildLists(ListPropertiesBase list) =>
        (list as ListProperties)?.ChildLists.Items ?? Enumerable.Empty<ChildListProperties>();

    private async Task<Mri> Save(ListPropertiesBase list, ListProperties keys, string name, SourceAwareMri? parent, MyListsDirectoryViewModel folder, Dictionary<string, string> lists)
    {
        var record = new ListProperties();
        record.Channels.AddRange(list is ChildListProperties child
            ? keys.Channels.Zip(child.Channels, (key, channel) => Channel(key, channel.Expression))
            : keys.Channels.Select(channel => Channel(channel, channel.Expression)));
        var channels = new AnalysisProperties(Guid.Empty);
        channels.StoreNestedRecord(record, m_converter);

        var dataModel = m_dataModel();
        dataModel.InitializeWithChannels(name, keys.KeyType, list.RegionKey, parent, channels, false, list.Description);
        var path = folder.Root.Path.Combine(name + Extension);
        await MyListDocument.Write(m_storage, dataModel, path, folder.Path.Combine(name + Extension), CancellationToken.None).ConfigureAwait(true);
        lists[list.FullName ?? Identifier.DocumentListPrefix + list.Name.ToLowerInvariant()] = await m_translator.GetIdentifierFromPath(path).ConfigureAwait(true);
        return path;
    }

    private static ListChannelProperties Channel(ListChannelProperties key, string expression) => new()
    {
        AnalysisChannelId = Manuscript.CreateChannelId(),
        Key = key.Key,
        KeyDescription = key.KeyDescription,
        Index = key.Index,
        Expression = expression,
    };
}
