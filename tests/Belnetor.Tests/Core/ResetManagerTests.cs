/*
 * Wires two fake caches to the reset manager's clear and reload events and checks which handlers
 * run during a reset that excludes one type.
 */
using System;
using Xunit;
using ZallaRen;
using ZallaRen.Utilities;

namespace Belnetor.Tests.Core
{
    /// <summary>
    /// The framework's reset manager, as the main application's "Clear caches" runs it: the type
    /// handed to Reset keeps its data, the others clear, and everything reloads.
    /// </summary>
    public class ResetManagerTests
    {
        [Fact]
        public void ResetClearsEveryCacheButTheExcludedTypesAndReloadsTheConfiguration()
        {
            var manager = new ResetManager();
            var database = new DictionaryDatabase();
            var cache = new SeriesCache();
            manager.ClearCachedData += database.OnClear;
            manager.ClearCachedData += cache.OnClear;
            manager.ReloadConfiguration += database.OnReload;

            // DictionaryDatabase is excluded, so its clear handler is skipped while SeriesCache's
            // runs; the reload event still reaches the database.
            manager.Reset(true, true, typeof(DictionaryDatabase));

            Assert.Equal(0, database.Cleared);
            Assert.Equal(1, cache.Cleared);
            Assert.Equal(1, database.Reloaded);
        }

        /// <summary>
        /// Counts its clear and reload calls separately, so the test can tell a skipped handler
        /// from one that ran.
        /// </summary>
        private sealed class DictionaryDatabase
        {
            public int Cleared { get; private set; }
            public int Reloaded { get; private set; }
            public void OnClear(object sender, DataEventArgs<ClearCacheReason> e) => Cleared++;
            public void OnReload(object sender, EventArgs e) => Reloaded++;
        }

        /// <summary>
        /// Subscribes only to clearing, standing for a cache that the reset does not exclude.
        /// </summary>
        private sealed class SeriesCache
        {
            public int Cleared { get; private set; }
            public void OnClear(object sender, DataEventArgs<ClearCacheReason> e) => Cleared++;
        }
    }
}
