/*
 * Gives a fresh temporary directory three files of known size and last-access age, scavenges it
 * against a 1000-byte limit, and checks what is deleted and what remains. It then checks that a
 * second pass, now under the limit, deletes nothing.
 */
using System;
using System.IO;
using Xunit;
using ZallaRen.Analytics.Analyses.AnalysisCache;
using ZallaRen.Common.Logging;
using ZallaRen.Utilities;

namespace Belnetor.Tests.Analytics
{
    // The analysis result cache keeps its directory under the configured size by deleting the least recently used files.
    public class AnalysisResultCacheTests
    {
        [Fact]
        public void ScavengingDeletesLeastRecentlyUsedFilesUntilBelowTheLimit()
        {
            // The GUID makes the directory unique to this run, and the finally block deletes it
            // with everything left inside.
            var directory = Path.Combine(Path.GetTempPath(), "belnetor-cache-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            try
            {
                var files = new FileOnDisk();
                void Write(string name, int size, int daysAgo)
                {
                    var path = Path.Combine(directory, name);
                    File.WriteAllBytes(path, new byte[size]);
                    // The access times go through the same FileOnDisk object the scavenger is
                    // given, so the order is set by these ages and not by the order of writing.
                    files.SetLastAccessTime(path, DateTime.Now.AddDays(-daysAgo));
                }

                Write("oldest", 400, 3);
                Write("middle", 300, 2);
                Write("newest", 500, 1);

                // Traced: 400 + 300 + 500 = 1200 bytes is over 1000. Dropping "oldest" (400)
                // leaves 800, which is under the limit. So the result is (400 deleted, 800
                // current), and "middle" survives.
                var (deleted, current) = AnalysisResultCache.ScavengeCache(1000, directory, files, NullLogger.Instance);

                Assert.Equal((400L, 800L), (deleted, current));
                Assert.False(File.Exists(Path.Combine(directory, "oldest")));
                Assert.True(File.Exists(Path.Combine(directory, "middle")));

                // Below the limit nothing is deleted.
                Assert.Equal((0L, 800L), AnalysisResultCache.ScavengeCache(1000, directory, files, NullLogger.Instance));
            }
            finally
            {
                Directory.Delete(directory, true);
            }
        }
    }
}
