using System;
using System.IO;
using ZallaRen.Common.Logging;

namespace ZallaRen.Utilities
{
	/// <summary>
	/// Temporary files and folders of the client, in one folder under the system's temporary path;
	/// scavenging removes those older than a day (or the age given).
	/// </summary>
	public sealed class TemporaryFileManager : ITemporaryFileManager
	{
		private static readonly TimeSpan DefaultAge = TimeSpan.FromDays(1);
		private readonly ILogger m_logger;

		public TemporaryFileManager(ILogger logger)
		{
			m_logger = logger;
		}

		public static string BaseDirectory { get; } = Path.Combine(Path.GetTempPath(), "Quanovel Financial");

		public string GenerateTemporaryFilePath(string extension)
		{
			Directory.CreateDirectory(BaseDirectory);
			var name = Guid.NewGuid().ToString("N");
			return Path.Combine(BaseDirectory, string.IsNullOrEmpty(extension) ? name : name + "." + extension.TrimStart('.'));
		}

		public string GenerateTemporaryDirectoryPath()
		{
			var path = Path.Combine(BaseDirectory, Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(path);
			return path;
		}

		public void ScavengeCache() => ScavengeCache(DefaultAge);

		public void ScavengeCache(TimeSpan age)
		{
			if (!Directory.Exists(BaseDirectory))
				return;

			var limit = DateTime.UtcNow - age;
			foreach (var entry in new DirectoryInfo(BaseDirectory).EnumerateFileSystemInfos())
			{
				if (entry.LastWriteTimeUtc >= limit)
					continue;
				try
				{
					if (entry is DirectoryInfo directory)
						directory.Delete(true);
					else
						entry.Delete();
				}
				catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
				{
					// Still in use: it goes in a later scavenge.
					m_logger.LogDebug(ex, $"Temporary item {entry.FullName} not removed.");
				}
			}
		}
	}
}
