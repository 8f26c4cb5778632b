using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties.Stylesheet;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Modules.FileStore.ViewModels;

namespace ZallaRen.WpfClient.Modules.StyleSheet
{
	/// <summary>
	/// The style sheets (.mbndt) in the directories of the StyleSheet storage group, each stored as
	/// the document AnalysisStyleSheet writes; the default one is named by the settings.
	/// </summary>
	public sealed class StyleSheetRepository : IStyleSheetRepository
	{
		private readonly IStorageRepository m_storage;
		private readonly ISettingsRepository m_settingsRepository;
		private readonly IConverter m_converter;
		private readonly IDocumentUpgrade m_upgrade;
		private readonly IApplicationInformation m_applicationInformation;
		private readonly Func<IDocumentStringStore> m_stringStoreFactory;
		private IStyleSheetRepositorySettings m_settings;

		public StyleSheetRepository(IStorageRepository storage, ISettingsRepository settingsRepository,
			IConverter converter, IDocumentUpgrade upgrade, IApplicationInformation applicationInformation, Func<IDocumentStringStore> stringStoreFactory)
		{
			m_storage = storage;
			m_settingsRepository = settingsRepository;
			m_converter = converter;
			m_upgrade = upgrade;
			m_applicationInformation = applicationInformation;
			m_stringStoreFactory = stringStoreFactory;
		}

		private IStyleSheetRepositorySettings Settings => m_settings ??= m_settingsRepository.Load<IStyleSheetRepositorySettings>().Result;

		public Mri DefaultStyleSheet
		{
			get => Settings.DefaultStyleSheet;
			set
			{
				Settings.DefaultStyleSheet = value;
				m_settingsRepository.Save(Settings).Wait();
			}
		}

		public Mri SystemDefaultStyleSheet => Settings.SystemDefaultStyleSheet;

		public async Task<IEnumerable<IStyleSheetDirectory>> ListDirectories(bool includeReadOnly)
		{
			var directories = await m_storage.ListDirectories(StorageGroup.StyleSheet, CachePreference.DownloadIfExpired).ConfigureAwait(false);
			return directories.Where(d => includeReadOnly || !d.IsReadOnly).Select(d => new StyleSheetDirectory(d)).ToList();
		}

		public async Task Save(Mri path, AnalysisStyleSheet styleSheet, CancellationToken cancellationToken)
		{
			using var stream = new MemoryStream();
			Save(stream, styleSheet);
			await m_storage.WriteFile(path, stream.GetBuffer(), (int)stream.Length, new FileMetadata(), true, cancellationToken).ConfigureAwait(false);
		}

		public void Save(Stream stream, AnalysisStyleSheet styleSheet) => styleSheet.SaveToXmlDocument().Save(stream);

		public Task Delete(Mri path, CancellationToken cancellationToken) => m_storage.Delete(path, cancellationToken);

		public async Task<AnalysisStyleSheet> LoadStyleSheet(Mri path, CancellationToken cancellationToken)
		{
			using var file = await m_storage.ReadFile(path, CachePreference.DownloadIfExpired, cancellationToken).ConfigureAwait(false);
			return new AnalysisStyleSheet(XDocument.Load(file.Data), m_converter, m_upgrade, m_applicationInformation, m_stringStoreFactory);
		}

		/// <summary>
		/// The user's default, else the system's; null when neither is set.
		/// </summary>
		public Task<AnalysisStyleSheet> LoadDefaultStyleSheet(CancellationToken cancellationToken)
		{
			var path = DefaultStyleSheet ?? SystemDefaultStyleSheet;
			return path == null ? Task.FromResult<AnalysisStyleSheet>(null) : LoadStyleSheet(path, cancellationToken);
		}

		private sealed class StyleSheetDirectory : IStyleSheetDirectory
		{
			private readonly IDirectoryItem m_directory;

			public StyleSheetDirectory(IDirectoryItem directory)
			{
				m_directory = directory;
			}

			public string Description => m_directory.Description;

			public Mri Path => m_directory.Path;

			public bool IsReadOnly => m_directory.IsReadOnly;

			public async Task<IEnumerable<IStyleSheetFile>> ListStyleSheets(bool noCache)
			{
				var files = await m_directory.ListFiles(true, noCache ? CachePreference.AvoidCache : CachePreference.DownloadIfExpired, CancellationToken.None).ConfigureAwait(false);
				return files.Where(f => string.Equals(f.Path.FileExtension, WellKnownFileExtensions.StyleSheet, StringComparison.OrdinalIgnoreCase))
					.Select(f => new StyleSheetFile(f)).ToList();
			}
		}

		private sealed class StyleSheetFile : IStyleSheetFile
		{
			private readonly IFileItem m_file;

			public StyleSheetFile(IFileItem file)
			{
				m_file = file;
				NumericallyOrderableTitle = new NumericallyOrderedString(file.Title);
			}

			public string Name => m_file.Path.FileNameWithoutExtension;

			public NumericallyOrderedString NumericallyOrderableTitle { get; }

			public string Title => m_file.Title;

			public Mri Path => m_file.Path;

			public bool CanHaveHistoricalVersion => m_file.CanHaveHistoricalVersion;

			public Task<IReadOnlyList<IFileItem>> GetHistoricalVersions(CancellationToken cancellationToken) => m_file.GetHistoricalVersions(cancellationToken);
		}
	}
}
