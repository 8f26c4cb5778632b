/*
 * Saves an activity's recovery documents as numbered XML files in a folder read anew from its
 * named settings on every call, and reads them back in file-name order. Store rewrites the whole
 * set each time.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Settings2;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Modules.AutoRecovery
{
	/// <summary>
	/// Keeps an activity's auto-recovery files, one per document, in the folder that the
	/// activity's <see cref="IAutoRecoverySettings"/> (registered under its name) give.
	/// </summary>
	public sealed class AutoRecoveryPersistence : IAutoRecoveryPersistence
	{
		private const string FilePattern = "*.xml";

		private readonly string m_name;
		private readonly ISettingsRepository m_settings;

		public AutoRecoveryPersistence(string name, ISettingsRepository settings)
		{
			m_name = name;
			m_settings = settings;
		}

		public async Task<XDocument[]> Load()
		{
			var folder = await GetFolder().ConfigureAwait(false);
			if (!Directory.Exists(folder))
				return [];

			// Ordering by path returns the documents in the order Store numbered them.
			return Directory.GetFiles(folder, FilePattern).OrderBy(f => f).Select(XDocument.Load).ToArray();
		}

		public async Task Store(XDocument[] documents)
		{
			var folder = await GetFolder().ConfigureAwait(false);
			Directory.CreateDirectory(folder);

			var names = documents.Select((document, index) =>
			{
				// Names come from the index: the third document becomes 0002.xml, overwriting
				// whatever that file held before.
				var file = Path.Combine(folder, $"{index:D4}.xml");
				document.Save(file);
				return file;
			}).ToHashSet();

			// Removes files left from earlier, larger sets; storing two documents after three
			// deletes 0002.xml.
			foreach (var file in Directory.GetFiles(folder, FilePattern).Where(f => !names.Contains(f)))
				File.Delete(file);
		}

		public void Clear()
		{
			var folder = GetFolder().GetAwaiter().GetResult();
			if (Directory.Exists(folder))
			{
				foreach (var file in Directory.GetFiles(folder, FilePattern))
					File.Delete(file);
			}
		}

		private async Task<string> GetFolder()
		{
			var settings = await m_settings.Load<IAutoRecoverySettings>(m_name).ConfigureAwait(false);
			// Expands tokens such as ${LocalApplicationData} in the stored path.
			return PathUtilities.ExpandSpecialFolders(settings.Path)!;
		}
	}
}
