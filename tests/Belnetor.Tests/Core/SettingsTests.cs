/*
 * Tests SettingsRepository over two in-memory registries registered under the user and machine
 * names the repository resolves. A settings type is registered against the "AnalysisCache" subkey
 * with a default for IsEnabled. The tests load, change and save it, and check the registry
 * dictionaries directly. They cover defaults, removal of values equal to a default, machine values
 * overriding the user's, notification of subscribers, and loading a type that was never
 * registered.
 */
using System.Collections.Generic;
using System.Linq;
using Unity;
using Xunit;
using ZallaRen;
using ZallaRen.Analytics.Analyses.AnalysisCache;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.Utilities;

namespace Belnetor.Tests.Core
{
    /// <summary>
    /// Typed settings in the registry as the bootstrappers register them: the user's key (HKCU)
    /// holds what is saved, the machine's key (HKLM) fixes values.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>
        /// Each test gets new registries, since xUnit builds a new instance for every test.
        /// </summary>
        private readonly MemoryRegistry m_user = new("HKCU");
        private readonly MemoryRegistry m_machine = new("HKLM");
        private readonly ISettingsRepository m_repository;

        public SettingsTests()
        {
            var container = new UnityContainer();
            container.RegisterInstance<IRegistryAccessor>(SettingsUtilities.UserRegistryName, m_user);
            container.RegisterInstance<IRegistryAccessor>(SettingsUtilities.MachineRegistryName, m_machine);
            m_repository = new SettingsRepository(new UnityContainerAdapter(container), NullLogger.Instance);
            // Gives IsEnabled a default of false for this registration.
            m_repository.RegisterRegistrySetting<IAnalysisCacheConfiguration, AnalysisCacheConfiguration>(true, "AnalysisCache",
                new Dictionary<string, object> { { "IsEnabled", false } });
        }

        [Fact]
        public void SavedValueIsReadBackAndDefaultsComeFromAttributeAndRegistration()
        {
            var settings = (AnalysisCacheConfiguration)m_repository.Load<IAnalysisCacheConfiguration>().Result;
            // 100000000 comes from the type's own default, while IsEnabled comes from the
            // registration's dictionary.
            Assert.Equal(100000000, settings.MaxCacheSize);
            Assert.False(settings.IsEnabled);

            settings.MaxCacheSize = 5000;
            m_repository.Save<IAnalysisCacheConfiguration>(settings).Wait();

            // The saved value's text is "5000", and a later Load returns it as 5000.
            Assert.Equal("5000", m_user.Keys["AnalysisCache"]["MaxCacheSize"].ToString());
            Assert.Equal(5000, m_repository.Load<IAnalysisCacheConfiguration>().Result.MaxCacheSize);
        }

        [Fact]
        public void ValueEqualToItsDefaultIsRemovedFromTheUsersKey()
        {
            m_user.Keys["AnalysisCache"] = new Dictionary<string, object> { { "MaxCacheSize", 7 } };
            var settings = (AnalysisCacheConfiguration)m_repository.Load<IAnalysisCacheConfiguration>().Result;
            Assert.Equal(7, settings.MaxCacheSize);

            // 100000000 is the default, so saving it deletes the value instead of writing it.
            settings.MaxCacheSize = 100000000;
            m_repository.Save<IAnalysisCacheConfiguration>(settings).Wait();

            Assert.False(m_user.Keys["AnalysisCache"].ContainsKey("MaxCacheSize"));
        }

        [Fact]
        public void MachineValueWinsOverTheUsersAndMakesTheSettingsReadOnlyWhenItFixesAll()
        {
            m_user.Keys["AnalysisCache"] = new Dictionary<string, object> { { "MaxCacheSize", 7 } };
            // The machine value is text and is read as the int 42, replacing the user's 7.
            m_machine.Keys["AnalysisCache"] = new Dictionary<string, object> { { "MaxCacheSize", "42" } };
            var settings = (AnalysisCacheConfiguration)m_repository.Load<IAnalysisCacheConfiguration>().Result;
            Assert.Equal(42, settings.MaxCacheSize);
            // Only MaxCacheSize is fixed, so the other values can still be changed.
            Assert.False(settings.HasAllReadOnlyValues);

            m_machine.Keys["AnalysisCache"]["BaseDirectory"] = "/data/cache";
            // With all three values fixed by the machine, the settings count as read-only, and 1
            // is read as true for IsEnabled.
            m_machine.Keys["AnalysisCache"]["IsEnabled"] = 1;
            settings = (AnalysisCacheConfiguration)m_repository.Load<IAnalysisCacheConfiguration>().Result;
            Assert.True(settings.HasAllReadOnlyValues);
            Assert.True(settings.IsReadOnly);
            Assert.True(settings.IsEnabled);
        }

        [Fact]
        public void SubscriberIsToldOfASave()
        {
            var seen = new List<int>();
            // The subscriber gets a function that returns the current settings and must hand back
            // a task.
            m_repository.Subscribe<IAnalysisCacheConfiguration>(current =>
            {
                seen.Add(current().MaxCacheSize);
                return System.Threading.Tasks.Task.CompletedTask;
            });

            var settings = (AnalysisCacheConfiguration)m_repository.Load<IAnalysisCacheConfiguration>().Result;
            settings.MaxCacheSize = 12;
            m_repository.Save<IAnalysisCacheConfiguration>(settings).Wait();

            // One entry with 12 shows that the save notified the subscriber once and the earlier
            // Load did not notify it at all.
            Assert.Equal(new[] { 12 }, seen);
        }

        [Fact]
        public void UnregisteredSettingsFailToLoad()
        {
            // Assert.Throws matches the exact type, and Wait would wrap a faulted task's exception
            // in AggregateException, so Load must throw before it returns a task.
            Assert.Throws<System.InvalidOperationException>(() => m_repository.Load<IWhatever>().Wait());
        }

        /// <summary>
        /// Never registered with the repository.
        /// </summary>
        public interface IWhatever
        {
        }

        /// <summary>
        /// The registry of the test: keys of values in memory.
        /// </summary>
        internal sealed class MemoryRegistry : IRegistryAccessor
        {
            public MemoryRegistry(string name) => Name = name;

            public string Name { get; }

            /// <summary>
            /// Maps each subkey name to its values; the tests seed and read it directly.
            /// </summary>
            public Dictionary<string, Dictionary<string, object>> Keys { get; } = new();

            public IRegistryKey OpenSubkey(string name) => OpenSubkey(name, false);

            /// <summary>
            /// A missing subkey gives null, and writable makes no difference.
            /// </summary>
            public IRegistryKey OpenSubkey(string name, bool writable) => Keys.TryGetValue(name, out var values) ? new Key(values) : null;

            /// <summary>
            /// Creates an empty subkey only when the name is absent, otherwise wraps the one that
            /// exists.
            /// </summary>
            public IRegistryKey CreateSubkey(string name)
            {
                if (!Keys.TryGetValue(name, out var values))
                    Keys.Add(name, values = new Dictionary<string, object>());
                return new Key(values);
            }

            public void DeleteSubkeyTree(string name) => Keys.Remove(name);

            /// <summary>
            /// The dictionary indexer throws KeyNotFoundException for a subkey that does not exist.
            /// </summary>
            public void ClearSubkey(string name) => Keys[name].Clear();

            /// <summary>
            /// Wraps the live dictionary, so writes through a key show up in Keys at once.
            /// </summary>
            private sealed class Key : IRegistryKey
            {
                private readonly Dictionary<string, object> m_values;

                public Key(Dictionary<string, object> values) => m_values = values;

                public object GetValue(string name) => m_values.TryGetValue(name, out var value) ? value : null;
                public void SetValue(string name, object value) => m_values[name] = value;
                public void DeleteValue(string name) => m_values.Remove(name);
                /// <summary>
                /// Copying the names into a list lets a caller delete values while going through
                /// them.
                /// </summary>
                public IEnumerable<string> ValueNames => m_values.Keys.ToList();
                public void ClearValues() => m_values.Clear();
                public void Dispose() { }
            }
        }
    }
}
