/*
 * Stores and retrieves macro files through an IStorageRepository. Save serializes the macro text
 * into an XML document in memory and writes it with FileMetadata carrying the macro's metadata;
 * Load and LoadContent parse the stored XML back, with Load also returning the metadata. The macro
 * directory list is fetched lazily and cached, and a ReloadConfiguration event from the reset
 * manager replaces the cache so the next ListDirectories call lists again. GetWasteBin builds a
 * read-only view that gathers recycled files from each given directory's waste bin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using Unity;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.FileStorage;

namespace ZallaRen.Analytics.Providers.Macro {
	public class MacroFileRepository:IMacroFileRepository {
		private readonly IStorageRepository m_storageRepository;
		private IResetManager? m_resetManager;
		private LazyTask<IEnumerable<IMacroDirectory>> m_directories;

		public MacroFileRepository(
			IResetManager? resetManager,
			IStorageRepository storageRepository) {
			// The constructor stores the manager in the field directly, bypassing the property, so
			// no ReloadConfiguration handler is attached until ResetManager is assigned.
			m_resetManager = resetManager;
			m_storageRepository = storageRepository;
			SetupDirectories();
		}
		/// <summary>
		/// Unity may inject this after construction; the setter detaches Reset from the previous
		/// manager before attaching it to the new one, so reassigning leaves no stale or duplicate
		/// handler.
		/// </summary>
		[OptionalDependency]
		public IResetManager? ResetManager {
			get => m_resetManager;
			set {
				if (m_resetManager != null) {
					m_resetManager.ReloadConfiguration -= Reset;
				}
				m_resetManager = value;
				if (m_resetManager != null) {
					m_resetManager.ReloadConfiguration += Reset;
				}
			}
		}

		/// <summary>
		/// Returns the same cached task until Reset swaps in a new LazyTask; callers holding an
		/// older task keep the old listing.
		/// </summary>
		public Task<IEnumerable<IMacroDirectory>> ListDirectories() => m_directories.Value;

		public Task Save(Mri path, MacroDataModel dataModel, CancellationToken cancellationToken) {
			using var stream = new System.IO.MemoryStream();

			// Save the Macro to stream.
			using (var writer = XmlWriter.Create(stream)) {
				var macroElement = new XElement(MacroDataModel.XmlNamespace + "Document");
				dataModel.SaveToXml(macroElement);
				new XDocument(macroElement).WriteTo(writer);
			}
			// Title comes from the file name without its extension, and the current MacroVersion
			// is stored alongside the model's own version range.
			var meta = new FileMetadata() { Title = path.FileNameWithoutExtension, Comment = dataModel.Comment, MacroFileMeta = new MacroFileMeta(
				dataModel.EntryPoints,
				dataModel.Group,
				dataModel.RegionFilter,
				dataModel.MetaMatcher,
				dataModel.Version,
				MacroDataModel.MacroVersion,
				dataModel.IsValid,
				dataModel.IsAvailableForEntities) };
			// GetBuffer returns the whole underlying array, which may be longer than the written
			// data, so stream.Length bounds the bytes passed on.
			return m_storageRepository.WriteFile(path, stream.GetBuffer(), (int)stream.Length, meta, false, CancellationToken.None);
			}

		public Task Delete(Mri path, CancellationToken cancellationToken) => m_storageRepository.Delete(path, cancellationToken);

		public async Task<(XDocument, FileMetadata)> Load(Mri path, CancellationToken cancellationToken) {
			var fileItem = await m_storageRepository.ReadFileItem(path, cancellationToken).ConfigureAwait(false);
			using var reader = XmlReader.Create((await fileItem.Read(CachePreference.DownloadIfExpired, cancellationToken).ConfigureAwait(false)).Data);
			var document = XDocument.Load(reader);
			return (document, fileItem.Metadata);
		}
		public async Task<XDocument> LoadContent(Mri path, CancellationToken cancellationToken) {
			using var reader = XmlReader.Create((await m_storageRepository.ReadFile(path, CachePreference.DownloadIfExpired, cancellationToken).ConfigureAwait(false)).Data);
			return XDocument.Load(reader);
		}

		private void Reset(object? sender, EventArgs e) => SetupDirectories();
		private void SetupDirectories() {
			// ToList materializes the wrapped directories once, so enumerating the cached result
			// repeatedly does not rerun the projection.
			m_directories = LazyTask.Create<IEnumerable<IMacroDirectory>>(async () => (await m_storageRepository.ListDirectories(StorageGroup.Macro, CachePreference.DownloadIfExpired)
				.ConfigureAwait(false)).Select(
					d => new MacroDirectory(d)).ToList());
		}

		public IMacroDirectory GetWasteBin(IEnumerable<IMacroDirectory> paths) {
			return new MacroRecycleBin(m_storageRepository, paths);
		}
		private class MacroRecycleBin : IMacroDirectory {
			private readonly IStorageRepository m_storageRepository;
			private readonly IEnumerable<IMacroDirectory> m_directories;

			public MacroRecycleBin(IStorageRepository storageRepository, IEnumerable<IMacroDirectory> directories) {
				m_storageRepository = storageRepository;
				m_directories = directories;
			}
			#region MacroDirectory implementation
			public string Description => "The Unified Macro Recycle Bin";

			public Mri? Path => null;

			public bool IsReadOnly => true;

			public async Task<IEnumerable<IMacroFile>> ListFiles() {
				var files = new List<IMacroFile>();
				foreach (var directory in m_directories) {
					// Each directory's waste bin is its own path combined with "-Waste.Bin";
					// directories whose bin does not exist are skipped.
					var wasteBin = directory.Path.Combine("-Waste.Bin");
					if (await m_storageRepository.Exists(wasteBin, default).ConfigureAwait(false)) {
						var contents = await m_storageRepository.ListItems(wasteBin).ConfigureAwait(false);
						foreach (var item in contents) {
							// Only entries flagged as in the recycle bin that are also files are
							// wrapped; other items are left out.
							if (item.IsInRecycleBin && item is IFileItem file) {
								var macroFile = new MacroFile(file);
								files.Add(macroFile);
							}
						}
					}
				}
				return files;
			}
			#endregion
		}
	}
}
