using System.Xml.Linq;

using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Settings;

namespace Belnetor.MainApp.Modules.MyListsActivity;

/// <summary>
/// Holds region keys used when showing hierarchical lists's starting points.
/// </summary>
/// <seealso cref="ZallaRen.WpfClient.Settings.SettingsViewModel" />
/// <seealso cref="ZallaRen.WpfClient.Controls.IAttributeMruList" />
public sealed class MruRegionKeys : SettingsViewModel, IAttributeMruList
{
  private const int MaxItems = 20;
  private const string FileId = "/client/config/CuratedRegionKeys.xml";

  private readonly IForeground m_foreground;
  private readonly LazyTask<RegionKeys> m_task;

  /// <summary>
  /// Initializes a new instance of the <see cref="MruRegionKeys"/> class.
  /// </summary>
  /// <param name="foreground">The foreground.</param>
  /// <param name="logger">The logger.</param>
  /// <param name="metadata">The metadata.</param>
  /// <param name="settingsSource">The settings source.</param>
  /// <param name="loader">The loader.</param>
  public MruRegionKeys(
    IForeground foreground,
    ILogger logger, ISettingsMetadata metadata, ISettingsSource settingsSource, IFileLoader loader)
    : base(logger, metadata, settingsSource, true)
  {
    m_foreground = foreground;
    // The curated list is downloaded only on first access to m_task.Value, then reused; the cache
    // copy is used unless it has expired.
    m_task = new LazyTask<RegionKeys>(async () =>
      (await loader.DownloadXmlFileAndDeserializeAsync<RegionKeys>(FileId, CachePreference.DownloadIfExpired, null, "config.general", CancellationToken.None).ConfigureAwait(false)).Result("Failed to load curated region keys"));
  }

  /// <summary>
  /// Loads the MRU list
  /// </summary>
  public Task Load() => Task.WhenAll(m_task.Value, LoadCore()).IgnoreExceptions(Logger);

  [Setting(UseDefault = false)]
  private IList<string> InternalKeys => (IList<string>)GetValue(nameof(InternalKeys))!;

  /// <summary>
  /// Until the curated download completes successfully, only the user's keys are returned. Afterwards curated
  /// keys are merged in and the hash set drops keys present in both.
  /// </summary>
  public IEnumerable<string> Keys => !m_task.Value.IsCompletedSuccessfully
    ? InternalKeys
    : m_task.Value.Result.Concat(InternalKeys).ToHashSet();

  /// <summary>
  /// Adds the specified item to the mru collections
  /// </summary>
  public void Add(string key)
  {
    // Keys added before the stored settings are loaded are dropped.
    if (!IsLoaded)
    {
      return;
    }

    // Remove then Add moves an existing key to the end, so each key appears once, most recent
    // last.
    InternalKeys.Remove(key);
    InternalKeys.Add(key);

    // The oldest key at index 0 is evicted, so at most MaxItems remain: a 21st distinct key drops
    // the first.
    if (InternalKeys.Count > MaxItems)
    {
      InternalKeys.RemoveAt(0);
    }

    // The continuation runs whether or not the save succeeded, so the merged Keys are refreshed on
    // the foreground scheduler either way.
    _ = SaveCore().IgnoreExceptions()
      .ContinueWith(t => OnPropertyChanged(nameof(Keys)), m_foreground.TaskScheduler);
  }

  /// <summary>
  /// Curated keys are only read; each child of RegionKeys becomes one key from its text.
  /// </summary>
  private sealed class RegionKeys : List<string>, IXmlLoadSave
  {
    private static readonly XNamespace XmlNamespace = "http://schemas.garderen.eu/2021/configuration/curatedregionkeys";

    public void LoadFromXml(XElement document) =>
      AddRange(document.ElementOrThrow(XmlNamespace + "RegionKeys").Elements()
        .Select(e => (string)e));

    public void SaveToXml(XElement document) => throw new NotSupportedException();
  }
}
