/*
 * Drives auto-recovery for an activity named Macro against a temporary folder. The constructor
 * registers the activity's settings with that folder as Path, and the persistence and the
 * implementation both take the same activity name, so they read that registration. Changes are
 * recorded per item object, and PersistAndFlush writes one file per open item with its latest
 * state, which Load returns as documents. Closing drops an item at the next persist, Clear empties
 * the store, and Terminate stops later changes from being recorded.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Linq;
using Unity;
using Xunit;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.Logging;
using ZallaRen.WpfClient.Modules.AutoRecovery;

namespace Belnetor.Tests.WpfClient;

/// <summary>
/// An activity's auto-recovery as its module registers it: the folder comes from the settings
/// registered under the activity's name, each item's latest state is one file.
/// </summary>
public class AutoRecoveryTests : System.IDisposable
{
    /// <summary>
    /// A new GUID per test instance keeps the tests' folders apart; Dispose removes the folder.
    /// </summary>
    private readonly string m_folder = Path.Combine(Path.GetTempPath(), "autorecovery-" + System.Guid.NewGuid().ToString("N"));
    private readonly AutoRecoveryPersistence m_persistence;
    private readonly AutoRecoveryImplementation m_autoRecovery;

    private sealed class Saver(string text) : IAutoSaver
    {
        /// <summary>
        /// Generate puts the text as the root value, which the assertions read back.
        /// </summary>
        public XDocument Generate() => new(new XElement(AutoSaveXmlInfo.XmlNamespace + "Document", text));
        public Task LoadAutoSaveXml(XContainer document) => Task.CompletedTask;
    }

    public AutoRecoveryTests()
    {
        var settings = new SettingsRepository(new UnityContainerAdapter(new UnityContainer()), NullLogger.Instance);
        settings.RegisterSetting<IAutoRecoverySettings, AutoRecoverySettings>("Macro", [], new Dictionary<string, object> { { "Path", m_folder } });
        m_persistence = new AutoRecoveryPersistence("Macro", settings);
        m_autoRecovery = new AutoRecoveryImplementation("Macro", m_persistence, new ErrorsServiceSink(new NullErrorService()));
    }

    public void Dispose()
    {
        if (Directory.Exists(m_folder))
            Directory.Delete(m_folder, true);
    }

    [Fact]
    public async Task PersistWritesTheLatestStateOfEachOpenItemAndDropsClosedOnes()
    {
        object first = new(), second = new();
        m_autoRecovery.DocumentChanged(first, new Saver("a1"));
        m_autoRecovery.DocumentChanged(second, new Saver("b1"));
        // The second change for the same item replaces its first, so a1 is never written.
        m_autoRecovery.DocumentChanged(first, new Saver("a2"));
        await m_autoRecovery.PersistAndFlush();

        Assert.Equal(["a2", "b1"], System.Array.ConvertAll(await m_persistence.Load(), d => d.Root!.Value));

        m_autoRecovery.DocumentClosed(first);
        await m_autoRecovery.PersistAndFlush();
        Assert.Equal(["b1"], System.Array.ConvertAll(await m_persistence.Load(), d => d.Root!.Value));

        // Clear removes the stored files without a persist.
        m_autoRecovery.Clear();
        Assert.Empty(await m_persistence.Load());
    }

    [Fact]
    public async Task NothingChangesAfterTerminate()
    {
        m_autoRecovery.DocumentChanged(new object(), new Saver("a"));
        m_autoRecovery.Terminate();
        // Made after Terminate, so it is ignored.
        m_autoRecovery.DocumentChanged(new object(), new Saver("b"));
        await m_autoRecovery.PersistAndFlush();

        Assert.Equal(["a"], System.Array.ConvertAll(await m_persistence.Load(), d => d.Root!.Value));
    }
}
