using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Common;
using ZallaRen.Common.Dtos;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;

namespace ZallaRen.FileStorage.Remote
{
    /// <summary>
    /// The server's file store ("ClientsFile?a=get|put|del|list&amp;path=/private/filestore/..."),
    /// through the web connector: a path's server path names the file; the directories of a
    /// storage group are those of the provider configuration. A directory is a path ending in '/'.
    /// </summary>
    public sealed class RemoteStorageProvider : IQuanovelStorageProvider
    {
        public const string RecycleBinName = "Recycle bin";

        private readonly IWebConnector m_webConnector;
        private readonly IProviderConfigurationSource m_configurationSource;

        public RemoteStorageProvider(IWebConnector webConnector, IProviderConfigurationSource configurationSource)
        {
            m_webConnector = webConnector;
            m_configurationSource = configurationSource;
        }

        public ProviderKind Kind => ProviderKind.QuanovelRemote;

        private static string Request(string action, string serverPath) => "ClientsFile?a=" + action + "&path=" + Uri.EscapeDataString(serverPath);

        private async Task<IWebConnectorResponse> Send(string action, string serverPath, object content, CancellationToken token)
        {
            var response = await m_webConnector.DownloadAsync(Request(action, serverPath), new RequestData(null, content), token).ConfigureAwait(false);
            if ((int)response.StatusCode >= 400)
            {
                var status = response.StatusCode;
                var text = response.ErrorText;
                response.Dispose();
                throw status == System.Net.HttpStatusCode.NotFound
                    ? new FileNotFoundException(string.Format(ErrorFormatStrings.CouldNotFindPartOfPath, serverPath))
                    : new DownloadException(text ?? status.ToString());
            }
            return response;
        }

        /// <summary>
        /// Every file under the directory, with its time of change.
        /// </summary>
        private async Task<IReadOnlyList<(string Path, DateTimeOffset Modified)>> ListAll(Mri directory, CancellationToken token)
        {
            using var response = await Send("list", directory.ServerPath, null, token).ConfigureAwait(false);
            return XDocument.Load(response.ResponseStream()).Root.Elements("item")
                .Select(e => ((string)e.Attribute("path"), (DateTimeOffset?)e.Attribute("modified") ?? DateTimeOffset.MinValue)).ToList();
        }

        private static Mri Child(Mri directory, string serverPath) =>
            new Mri(directory.Scheme + Uri.SchemeDelimiter + directory.Host + Mri.EscapePath(serverPath));

        public async Task<IEnumerable<IItem>> ListItems(Mri path, CachePreference cachePreference, CancellationToken token)
        {
            var prefix = path.ServerPath.TrimEnd('/') + "/";
            var definition = (await m_configurationSource.LoadConfiguration().ConfigureAwait(false)).DefinitionFromPath(path);
            var items = new List<IItem>();
            foreach (var group in (await ListAll(path, token).ConfigureAwait(false))
                         .Where(f => f.Path.Length > prefix.Length)
                         .GroupBy(f => f.Path.Substring(prefix.Length).Split('/')[0]))
            {
                // A name with more below it is a directory; the rest are the files of this one.
                var file = group.FirstOrDefault(f => f.Path == prefix + group.Key);
                items.Add(file.Path != null
                    ? new RemoteFileItem(this, Child(path, file.Path), file.Modified)
                    : new RemoteDirectory(this, Child(path, prefix + group.Key + "/"), definition));
            }
            return items;
        }

        public async Task<IEnumerable<IDirectoryItem>> ListDirectories(StorageGroup group, CachePreference cachePreference)
        {
            var configuration = await m_configurationSource.LoadConfiguration().ConfigureAwait(false);
            return configuration.ListDefinitions(group).Select(d => new RemoteDirectory(this, d.Path, d)).ToList();
        }

        public async Task<IEnumerable<IDirectoryItem>> ListDirectories(Mri path, CachePreference cachePreference) =>
            (await ListItems(path, cachePreference, CancellationToken.None).ConfigureAwait(false)).OfType<IDirectoryItem>().ToList();

        public async Task<IEnumerable<IFileItem>> ListFiles(Mri path, bool skipThumbnails, CachePreference cachePreference, CancellationToken token) =>
            (await ListItems(path, cachePreference, token).ConfigureAwait(false)).OfType<IFileItem>().ToList();

        public async Task<IFileItem> ReadFileItem(Mri path, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            var file = (await ListFiles(path.ParentPath(), true, cachePreference, cancellationToken).ConfigureAwait(false)).FirstOrDefault(f => f.Path == path);
            return file ?? throw new FileNotFoundException(string.Format(ErrorFormatStrings.CouldNotFindPartOfPath, path.ServerPath));
        }

        public async Task<DownloadData<Stream>> ReadFile(Mri path, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            using var response = await Send("get", path.ServerPath, null, cancellationToken).ConfigureAwait(false);
            var content = new MemoryStream();
            await response.ResponseStream().CopyToAsync(content, cancellationToken).ConfigureAwait(false);
            content.Position = 0;
            return new DownloadData<Stream>(content, DownloadItemCacheStatus.FromServer, response.LastModified);
        }

        public async Task<DownloadData<T>> ReadFile<T>(Mri path, CachePreference cachePreference, CancellationToken cancellationToken) where T : class, IXmlLoadSave
        {
            using var file = await ReadFile(path, cachePreference, cancellationToken).ConfigureAwait(false);
            var result = Activator.CreateInstance<T>();
            result.LoadFromXml(XDocument.Load(file.Data).Root);
            return new DownloadData<T>(result, file.CacheStatus, file.LastModified);
        }

        public IEnumerable<Task<FileMetadata>> LoadMetadata(IReadOnlyCollection<Mri> paths, CachePreference cachePreference) =>
            paths.Select(async path => (await ReadFileItem(path, cachePreference, CancellationToken.None).ConfigureAwait(false)).Metadata).ToList();

        /// <summary>
        /// The server keeps the content; its times stand for the metadata.
        /// </summary>
        public async Task WriteFile(Mri path, byte[] content, int length, FileMetadata metadata, bool createDirectories, CancellationToken cancellationToken)
        {
            using var _ = await Send("put", path.ServerPath, content.AsSpan(0, length).ToArray(), cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The parts as the published asset service passes them: the content and its length; the
        /// server's file store takes no further parts.
        /// </summary>
        public Task WriteFile(Mri path, object[] content, FileMetadata metadata, bool createDirectories, CancellationToken cancellationToken)
        {
            if (content.Skip(2).Any(part => part != null))
            {
                throw new NotSupportedException("The file store keeps one content per file.");
            }
            return WriteFile(path, (byte[])content[0], (int)content[1], metadata, createDirectories, cancellationToken);
        }

        public async Task Delete(Mri path, bool isDirectory, bool recursive, CancellationToken cancellationToken)
        {
            if (isDirectory && !recursive && (await ListAll(path, cancellationToken).ConfigureAwait(false)).Any(f => f.Path != path.ServerPath))
            {
                throw new IOException(string.Format(ErrorFormatStrings.DeleteNotEmptyDirectory, path.ServerPath));
            }
            using var _ = await Send("del", path.ServerPath, null, cancellationToken).ConfigureAwait(false);
        }

        public async Task<string> FormatPath(Mri path) => string.Join("/", await FormatSegments(path).ConfigureAwait(false));

        /// <summary>
        /// The segments below the directory of the configuration that holds the path, after that
        /// directory's description.
        /// </summary>
        public async Task<string[]> FormatSegments(Mri path)
        {
            var definition = (await m_configurationSource.LoadConfiguration().ConfigureAwait(false)).DefinitionFromPath(path);
            var segments = path.UnescapeSegmentNames().ToList();
            if (definition?.Description == null)
            {
                return segments.ToArray();
            }
            return segments.Skip(definition.Path.EscapedSegmentNames.Count).Prepend(definition.Description).ToArray();
        }

        public Task<string> GetId(Mri path) => Task.FromResult(path.ServerPath);

        public Task<Mri> GetPath(string id) => ResolvePath(id);

        public Task<IEnumerable<IFileItem>> GetAssets(AssetSearchQuery searchQuery) =>
            throw new NotSupportedException("The file store lists no published assets.");

        public bool TryResolveLocalPath(Mri path, out Mri localPath)
        {
            localPath = null;
            return false;
        }

        public async Task CreateDirectory(Mri path)
        {
            using var _ = await Send("put", path.ServerPath.TrimEnd('/') + "/", Array.Empty<byte>(), CancellationToken.None).ConfigureAwait(false);
        }

        public async Task Copy(Mri source, Mri target, bool isDirectory, CancellationToken token)
        {
            if (!isDirectory)
            {
                using var file = await ReadFile(source, CachePreference.AvoidCache, token).ConfigureAwait(false);
                var bytes = ((MemoryStream)file.Data).ToArray();
                await WriteFile(target, bytes, bytes.Length, null, true, token).ConfigureAwait(false);
                return;
            }
            var prefix = source.ServerPath.TrimEnd('/') + "/";
            var targetPrefix = target.ServerPath.TrimEnd('/') + "/";
            foreach (var (path, _) in await ListAll(source, token).ConfigureAwait(false))
            {
                var to = Child(target, targetPrefix + path.Substring(prefix.Length));
                if (path.EndsWith('/'))
                {
                    await CreateDirectory(to).ConfigureAwait(false);
                }
                else
                {
                    await Copy(Child(source, path), to, false, token).ConfigureAwait(false);
                }
            }
        }

        public async Task Move(Mri source, Mri target, bool isDirectory, bool failIfTargetExists, bool abortOnReferenced, CancellationToken token)
        {
            if (failIfTargetExists && await Exists(target, token).ConfigureAwait(false))
            {
                throw new IOException(string.Format(ErrorFormatStrings.TargetAlreadyExists, target.ServerPath));
            }
            await Copy(source, target, isDirectory, token).ConfigureAwait(false);
            await Delete(source, isDirectory, true, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Into the recycle bin at the root of the configured directory that holds the source.
        /// </summary>
        public async Task<Mri> MoveToRecycleBin(Mri source, CancellationToken token)
        {
            var definition = (await m_configurationSource.LoadConfiguration().ConfigureAwait(false)).DefinitionFromPath(source)
                ?? throw new InvalidOperationException(string.Format(ErrorFormatStrings.CouldNotFindPartOfPath, source.ServerPath));
            var name = source.UnescapeSegmentNames().Last();
            var target = definition.Path.Combine(RecycleBinName + "/" + name + (source.IsDirectory ? "/" : string.Empty));
            await Move(source, target, source.IsDirectory, false, false, token).ConfigureAwait(false);
            return target;
        }

        public bool CanMoveToRecycleBin(Mri source) => !IsInRecycleBin(source);

        public bool IsInRecycleBin(Mri source) => source.UnescapeSegmentNames().Contains(RecycleBinName, StringComparer.OrdinalIgnoreCase);

        public async Task<bool> Exists(Mri path, CancellationToken cancellationToken)
        {
            var parent = path.ParentPath();
            var serverPath = path.ServerPath.TrimEnd('/');
            return parent != null && (await ListAll(parent, cancellationToken).ConfigureAwait(false))
                .Any(f => f.Path == serverPath || f.Path.StartsWith(serverPath + "/", StringComparison.Ordinal));
        }

        /// <summary>
        /// The files under the path with one of the extensions whose name (or, with Title, whose
        /// title) holds the query.
        /// </summary>
        public async Task<IEnumerable<IFileItem>> Search(Mri path, string query, IReadOnlyCollection<string> fileExtensions, FieldsToSearch fieldsToSearch, bool skipThumbnails, bool skipDetails, CancellationToken token)
        {
            var definition = (await m_configurationSource.LoadConfiguration().ConfigureAwait(false)).DefinitionFromPath(path);
            return (await ListAll(path, token).ConfigureAwait(false))
                .Where(f => !f.Path.EndsWith('/'))
                .Select(f => new RemoteFileItem(this, Child(path, f.Path), f.Modified))
                .Where(f => fileExtensions == null || fileExtensions.Count == 0 || fileExtensions.Contains(f.Path.FileExtension, StringComparer.OrdinalIgnoreCase))
                .Where(f => (fieldsToSearch.HasFlag(FieldsToSearch.FileName) || fieldsToSearch.HasFlag(FieldsToSearch.Title))
                            && f.Path.FileName.Contains(query ?? string.Empty, StringComparison.OrdinalIgnoreCase))
                .ToList();
        }

        public async Task<Mri> ResolvePath(string relativePath)
        {
            var host = (await m_configurationSource.LoadConfiguration().ConfigureAwait(false)).HostFromRelativePath(relativePath)
                ?? throw new FileNotFoundException(string.Format(ErrorFormatStrings.CouldNotFindPartOfPath, relativePath));
            return new Mri(Mri.MriSchemeQuanovel + Uri.SchemeDelimiter + host + Mri.EscapePath("/" + relativePath.TrimStart('/')));
        }

        /// <summary>
        /// The documents open from local storage are none of this provider's.
        /// </summary>
        public Task<IReadOnlyList<ReferringFileItem>> ContainsReferencedDocuments(Mri path, bool onlyExternalReferences) =>
            Task.FromResult<IReadOnlyList<ReferringFileItem>>(Array.Empty<ReferringFileItem>());

        /// <summary>
        /// The referenced files that the readers of the document cannot reach: those of another
        /// configured directory.
        /// </summary>
        public async Task<IEnumerable<Mri>> CheckReferenceVisibility(Mri path, IEnumerable<Mri> referenced, CancellationToken cancellationToken)
        {
            var configuration = await m_configurationSource.LoadConfiguration().ConfigureAwait(false);
            var root = configuration.DefinitionFromPath(path)?.Path;
            return referenced.Where(r => root == null || !root.IsParentOfOrSame(r)).ToList();
        }

        private abstract class RemoteItem : IItem
        {
            protected RemoteItem(RemoteStorageProvider provider, Mri path)
            {
                Provider = provider;
                Path = path;
            }

            protected RemoteStorageProvider Provider { get; }
            public abstract bool IsFile { get; }
            public string Description => Path.UnescapeSegmentNames().LastOrDefault();
            public Mri Path { get; }
            public bool IsReadOnly => false;
            public bool AllowsPublish => true;
            public Task Delete(CancellationToken token) => Provider.Delete(Path, !IsFile, true, token);
            public Task MoveToRecycleBin(CancellationToken token) => Provider.MoveToRecycleBin(Path, token);
            public bool CanBeMovedToRecycleBin => Provider.CanMoveToRecycleBin(Path);
            public bool IsInRecycleBin => Provider.IsInRecycleBin(Path);
            public Task Rename(string name, CancellationToken token) =>
                Provider.Move(Path, Path.ParentPath().Combine(name + (IsFile ? string.Empty : "/")), !IsFile, true, false, token);
        }

        private sealed class RemoteFileItem : RemoteItem, IFileItem
        {
            public RemoteFileItem(RemoteStorageProvider provider, Mri path, DateTimeOffset modified) : base(provider, path)
            {
                LastModified = modified;
                Metadata = new FileMetadata(modified, modified) { Title = path.FileNameWithoutExtension, Created = modified, LastModified = modified };
            }

            public override bool IsFile => true;
            public DateTimeOffset Created => LastModified;
            public DateTimeOffset LastModified { get; }
            public string Title => Metadata.Title;
            public bool IsPublished => false;
            public bool AlwaysOpenAsNew => false;
            public bool IsUnreachable => false;
            public FileMetadata Metadata { get; }
            public bool CanHaveHistoricalVersion => false;
            public Mri FilePath => Path;

            public Task Write(byte[] content, int length, FileMetadata metadata, CancellationToken cancellationToken) =>
                Provider.WriteFile(Path, content, length, metadata, false, cancellationToken);

            public Task<DownloadData<Stream>> Read(CachePreference cachePreference, CancellationToken cancellationToken) =>
                Provider.ReadFile(Path, cachePreference, cancellationToken);

            public Task<DownloadData<T>> Read<T>(CachePreference cachePreference, CancellationToken cancellationToken) where T : class, IXmlLoadSave =>
                Provider.ReadFile<T>(Path, cachePreference, cancellationToken);

            public Task<IReadOnlyList<IFileItem>> GetHistoricalVersions(CancellationToken cancellationToken) =>
                Task.FromResult<IReadOnlyList<IFileItem>>(Array.Empty<IFileItem>());

            public Task<IReadOnlyList<ReferringFileItem>> GetReferrers(CancellationToken cancellationToken) =>
                Task.FromResult<IReadOnlyList<ReferringFileItem>>(Array.Empty<ReferringFileItem>());
        }

        private sealed class RemoteDirectory : RemoteItem, IDirectoryItem
        {
            private readonly DirectoryDefinition m_definition;

            public RemoteDirectory(RemoteStorageProvider provider, Mri path, DirectoryDefinition definition) : base(provider, path)
            {
                m_definition = definition;
            }

            public override bool IsFile => false;
            public bool HasChildDirectories => true;
            public string Id => Path.ServerPath;
            public string RootDirectory => m_definition?.Path.ServerPath;
            public string SeriesPrefix => m_definition?.Path == Path ? m_definition.SeriesPrefix : null;
            public ShareLevel? ShareLevel => null;
            public DirectoryItemCapabilities Capabilities => DirectoryItemCapabilities.None;
            bool IDirectoryItem.IsRecycleBin => Path.UnescapeSegmentNames().LastOrDefault() == RecycleBinName;

            public Task<IEnumerable<IFileItem>> ListFiles(CachePreference cachePreference = default, CancellationToken token = default) =>
                Provider.ListFiles(Path, false, cachePreference, token);

            public Task<IEnumerable<IFileItem>> ListFiles(bool skipThumbnails, CachePreference cachePreference, CancellationToken token) =>
                Provider.ListFiles(Path, skipThumbnails, cachePreference, token);

            public Task<IEnumerable<IDirectoryItem>> ListDirectories(CachePreference cachePreference) => Provider.ListDirectories(Path, cachePreference);

            public Task CreateDirectory(string name) => Provider.CreateDirectory(Path.Combine(name + "/"));

            public Task<IReadOnlyList<ReferringFileItem>> ContainsReferencedDocuments(bool onlyExternalReferences) =>
                Provider.ContainsReferencedDocuments(Path, onlyExternalReferences);
        }
    }
}
