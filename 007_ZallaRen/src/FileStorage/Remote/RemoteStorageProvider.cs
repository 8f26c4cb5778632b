/*
 * Implements a storage provider over the server's file store by turning each operation into a
 * ClientsFile request through the web connector and reading the XML replies. Listings come from
 * one flat list call that returns every path at any depth under a directory; ListItems groups
 * those paths by their first segment to build the immediate children. Metadata arrives as XML
 * elements on reads and leaves as multipart form fields on writes, with the typed parts carried as
 * JSON under shared options. Copy, Move and MoveToRecycleBin are composed from get, get_metadata,
 * put and del requests. The nested item classes delegate every action back to the provider.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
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
    /// The store gives each file an id and its metadata (in its directory's list), and gives the
    /// metadata by id too ("ClientsFile?a=get_metadata&amp;ids=..."), with which a copy is put.
    /// </summary>
    public sealed class RemoteStorageProvider : IQuanovelStorageProvider
    {
        /// <summary>
        /// IsInRecycleBin matches this name case-insensitively anywhere in a path. A directory
        /// counts as the bin itself only when its last segment equals the name exactly.
        /// </summary>
        public const string RecycleBinName = "Recycle bin";

        /// <summary>
        /// The JSON form of the template's, list's and macro's own parts of the metadata (a macro's
        /// version is a tuple, kept by its fields; its entry points a set, kept as an array).
        /// </summary>
        private static readonly JsonSerializerOptions FileMetaOptions = new() { IncludeFields = true, DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull, Converters = { new SetConverter() } };

        private readonly IWebConnector m_webConnector;
        private readonly IProviderConfigurationSource m_configurationSource;

        public RemoteStorageProvider(IWebConnector webConnector, IProviderConfigurationSource configurationSource)
        {
            m_webConnector = webConnector;
            m_configurationSource = configurationSource;
        }

        public ProviderKind Kind => ProviderKind.QuanovelRemote;

        /// <summary>
        /// Only the path is percent-encoded, so '/', spaces and '&amp;' cannot split the query;
        /// list on /private/filestore/a b/ gives
        /// ClientsFile?a=list&amp;path=%2Fprivate%2Ffilestore%2Fa%20b%2F.
        /// </summary>
        private static string Request(string action, string serverPath) => "ClientsFile?a=" + action + "&path=" + Uri.EscapeDataString(serverPath);

        /// <summary>
        /// The server path doubles as the name shown in a not-found error.
        /// </summary>
        private Task<IWebConnectorResponse> Send(string action, string serverPath, object content, CancellationToken token) =>
            SendRequest(Request(action, serverPath), serverPath, new RequestData(null, content), token);

        private async Task<IWebConnectorResponse> SendRequest(string request, string name, RequestData requestData, CancellationToken token)
        {
            var response = await m_webConnector.DownloadAsync(request, requestData, token).ConfigureAwait(false);
            // Any status of 400 or above is an error. Status and error text are read before the
            // response is disposed, so the caller never receives a failed response.
            if ((int)response.StatusCode >= 400)
            {
                var status = response.StatusCode;
                var text = response.ErrorText;
                response.Dispose();
                // A 404 becomes FileNotFoundException naming the path or id. Other errors become
                // DownloadException with the server's text, or the status name when there is none.
                throw status == System.Net.HttpStatusCode.NotFound
                    ? new FileNotFoundException(string.Format(ErrorFormatStrings.CouldNotFindPartOfPath, name))
                    : new DownloadException(text ?? status.ToString());
            }
            // On success the caller owns the response and must dispose it; every caller here does
            // so with using.
            return response;
        }

        /// <summary>
        /// The store's entry for the file with the id: its path, title, comment, keywords,
        /// thumbnail (base64), file_meta, a published asset's resources and resource references, and
        /// time of change.
        /// </summary>
        private async Task<XElement> LoadEntry(string id)
        {
            // Runs with no cancellation token, so a metadata lookup cannot be cancelled.
            using var response = await SendRequest("ClientsFile?a=get_metadata&ids=" + Uri.EscapeDataString(id), id, new RequestData(null), CancellationToken.None).ConfigureAwait(false);
            // A failed id comes back as an entry with an error attribute and becomes
            // FileNotFoundException; a reply without any entry element returns null.
            var entry = XDocument.Load(response.ResponseStream()).Root.Element("entry");
            return entry?.Attribute("error") == null
                ? entry
                : throw new FileNotFoundException(string.Format(ErrorFormatStrings.CouldNotFindPartOfPath, id));
        }

        /// <summary>
        /// Every file under the directory, with its time of change and metadata.
        /// </summary>
        private async Task<IReadOnlyList<(string Path, DateTimeOffset Modified, FileMetadata Metadata)>> ListAll(Mri directory, CancellationToken token, bool skipThumbnails = true)
        {
            // skip_thumbnails=1 is appended only when skipThumbnails is true, which is the
            // default.
            using var response = await SendRequest(Request("list", directory.ServerPath) + (skipThumbnails ? "&skip_thumbnails=1" : string.Empty), directory.ServerPath, new RequestData(null), token).ConfigureAwait(false);
            return XDocument.Load(response.ResponseStream()).Root.Elements("item")
                .Select(e => ((string)e.Attribute("path"), (DateTimeOffset?)e.Attribute("modified") ?? DateTimeOffset.MinValue, Metadata(e, (DateTimeOffset?)e.Attribute("modified")))).ToList();
        }

        /// <summary>
        /// The metadata of a store's entry (a list item or a get_metadata entry); the time of
        /// change stands for the file's times.
        /// </summary>
        private static FileMetadata Metadata(XElement entry, DateTimeOffset? modified)
        {
            // file_meta is a JSON text holding only the macro, list and template parts. It is
            // deserialized into a FileMetadata just to lift those three properties; an entry
            // without it leaves them null.
            var parts = (string)entry.Element("file_meta") is { } fileMeta ? JsonSerializer.Deserialize<FileMetadata>(fileMeta, FileMetaOptions) : null;
            // Keywords is null, not empty, when the entry has no keywords element.
            return new FileMetadata(modified, modified, entry.Element("keywords")?.Elements("keyword").Select(k => k.Value).ToList())
            {
                Title = (string)entry.Element("title"),
                Comment = (string)entry.Element("comment"),
                Thumbnail = entry.Element("thumbnail") is { } thumbnail ? Convert.FromBase64String(thumbnail.Value) : null,
                Created = modified,
                LastModified = modified,
                MacroFileMeta = parts?.MacroFileMeta,
                ListFileMeta = parts?.ListFileMeta,
                TemplateFileMeta = parts?.TemplateFileMeta,
            };
        }

        /// <summary>
        /// Rebuilds a full path from the directory's scheme and host plus the escaped server path,
        /// so a child keeps the host of the directory it was listed from.
        /// </summary>
        private static Mri Child(Mri directory, string serverPath) =>
            new Mri(directory.Scheme + Uri.SchemeDelimiter + directory.Host + Mri.EscapePath(serverPath));

        /// <summary>
        /// Public listings always include thumbnails.
        /// </summary>
        public Task<IEnumerable<IItem>> ListItems(Mri path, CachePreference cachePreference, CancellationToken token) => ListItems(path, false, token);

        private async Task<IEnumerable<IItem>> ListItems(Mri path, bool skipThumbnails, CancellationToken token)
        {
            // Normalizes to exactly one trailing slash so the prefix strip works either way; /a/b
            // and /a/b/ both give /a/b/.
            var prefix = path.ServerPath.TrimEnd('/') + "/";
            // The definition is handed to every subdirectory item, where it only supplies
            // SeriesPrefix if the subdirectory is the configured directory itself.
            var definition = (await m_configurationSource.LoadConfiguration().ConfigureAwait(false)).DefinitionFromPath(path);
            var items = new List<IItem>();
            // The directory's own entry is no longer than the prefix and is dropped by the length
            // filter. Grouping by the first segment folds deeper paths into one child: for prefix
            // /d/, the paths /d/a.xml, /d/s/ and /d/s/t.xml give the groups a.xml and s.
            foreach (var group in (await ListAll(path, token, skipThumbnails).ConfigureAwait(false))
                         .Where(f => f.Path.Length > prefix.Length)
                         .GroupBy(f => f.Path.Substring(prefix.Length).Split('/')[0]))
            {
                // A name with more below it is a directory; the rest are the files of this one.
                var file = group.FirstOrDefault(f => f.Path == prefix + group.Key);
                // FirstOrDefault on a value tuple yields a default tuple, so a null Path marks no
                // exact match. For group s, neither /d/s/ nor /d/s/t.xml equals /d/s, so s becomes
                // a directory with path /d/s/.
                items.Add(file.Path != null
                    ? new RemoteFileItem(this, Child(path, file.Path), file.Modified, file.Metadata)
                    : new RemoteDirectory(this, Child(path, prefix + group.Key + "/"), definition));
            }
            return items;
        }

        public async Task<IEnumerable<IDirectoryItem>> ListDirectories(StorageGroup group, CachePreference cachePreference)
        {
            var configuration = await m_configurationSource.LoadConfiguration().ConfigureAwait(false);
            // Roots come from the configuration alone, with no request to the store. Each root is
            // its own definition, so its SeriesPrefix applies.
            return configuration.ListDefinitions(group).Select(d => new RemoteDirectory(this, d.Path, d)).ToList();
        }

        /// <summary>
        /// Directories come from the same grouped listing as files; there is no separate directory
        /// request.
        /// </summary>
        public async Task<IEnumerable<IDirectoryItem>> ListDirectories(Mri path, CachePreference cachePreference) =>
            (await ListItems(path, cachePreference, CancellationToken.None).ConfigureAwait(false)).OfType<IDirectoryItem>().ToList();

        public async Task<IEnumerable<IFileItem>> ListFiles(Mri path, bool skipThumbnails, CachePreference cachePreference, CancellationToken token) =>
            (await ListItems(path, skipThumbnails, token).ConfigureAwait(false)).OfType<IFileItem>().ToList();

        public async Task<IFileItem> ReadFileItem(Mri path, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            // Finds the item by listing the parent with thumbnails skipped and comparing paths; no
            // match gives FileNotFoundException.
            var file = (await ListFiles(path.ParentPath(), true, cachePreference, cancellationToken).ConfigureAwait(false)).FirstOrDefault(f => f.Path == path);
            return file ?? throw new FileNotFoundException(string.Format(ErrorFormatStrings.CouldNotFindPartOfPath, path.ServerPath));
        }

        public async Task<DownloadData<Stream>> ReadFile(Mri path, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            using var response = await Send("get", path.ServerPath, null, cancellationToken).ConfigureAwait(false);
            // The whole body is copied into memory before the response is disposed, so the
            // returned stream stays readable. Position is reset so readers start at byte zero.
            var content = new MemoryStream();
            await response.ResponseStream().CopyToAsync(content, cancellationToken).ConfigureAwait(false);
            content.Position = 0;
            // The status is always FromServer, and the time is the response's LastModified.
            return new DownloadData<Stream>(content, DownloadItemCacheStatus.FromServer, response.LastModified);
        }

        public async Task<DownloadData<T>> ReadFile<T>(Mri path, CachePreference cachePreference, CancellationToken cancellationToken) where T : class, IXmlLoadSave
        {
            // The stream download is disposed once the XML is parsed. Activator needs T to have a
            // public parameterless constructor and throws at run time if it has none.
            using var file = await ReadFile(path, cachePreference, cancellationToken).ConfigureAwait(false);
            var result = Activator.CreateInstance<T>();
            result.LoadFromXml(XDocument.Load(file.Data).Root);
            return new DownloadData<T>(result, file.CacheStatus, file.LastModified);
        }

        /// <summary>
        /// The metadata that the store keeps with each file, asked for by the file's id (that of an
        /// asset link, or the one the store gave the path).
        /// </summary>
        public IEnumerable<Task<FileMetadata>> LoadMetadata(IReadOnlyCollection<Mri> paths, CachePreference cachePreference) =>
            paths.Select(async path =>
            {
                // A path that is already an id skips the list request; any other path costs a
                // parent listing plus a metadata request. Each path gets its own task, all started
                // by ToList.
                var entry = await LoadEntry(path.IsId ? path.Id : await GetId(path).ConfigureAwait(false)).ConfigureAwait(false);
                return Metadata(entry, (DateTimeOffset?)entry.Element("modified"));
            }).ToList();

        /// <summary>
        /// The content alone, or with its metadata (title, comment, keywords, thumbnail and the
        /// template's, list's or macro's part) as a form that the store keeps with the file.
        /// </summary>
        public async Task WriteFile(Mri path, byte[] content, int length, FileMetadata metadata, bool createDirectories, CancellationToken cancellationToken)
        {
            // Only the first length bytes are sent, so an oversized buffer can be passed; a length
            // beyond the array throws ArgumentOutOfRangeException.
            var bytes = content.AsSpan(0, length).ToArray();
            // Without metadata the raw bytes are the body. With metadata a multipart form is sent,
            // carrying no resources or references.
            using var _ = await SendRequest(Request("put", path.ServerPath), path.ServerPath,
                metadata == null ? new RequestData(null, bytes) : new FilePut(path.FileName, bytes, metadata, null, null), cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The parts as the published asset service passes them: the content, its length, the
        /// asset's resources (one base64 text, or null) and its resource references (ids separated
        /// by ',', or null), put as a form with the metadata.
        /// </summary>
        public async Task WriteFile(Mri path, object[] content, FileMetadata metadata, bool createDirectories, CancellationToken cancellationToken)
        {
            // The array layout is fixed: [0] the byte[] content, [1] the int length, [2] the
            // resources string or null, [3] the references string or null. Any other types throw
            // InvalidCastException.
            var bytes = ((byte[])content[0]).AsSpan(0, (int)content[1]).ToArray();
            using var _ = await SendRequest(Request("put", path.ServerPath), path.ServerPath,
                new FilePut(path.FileName, bytes, metadata, (string)content[2], (string)content[3]), cancellationToken).ConfigureAwait(false);
        }

        public async Task Delete(Mri path, bool isDirectory, bool recursive, CancellationToken cancellationToken)
        {
            // Only a non-recursive directory delete checks for content, by listing the directory.
            // Any path other than the directory's own entry counts as content, so the given path
            // needs its trailing slash to exclude itself.
            if (isDirectory && !recursive && (await ListAll(path, cancellationToken).ConfigureAwait(false)).Any(f => f.Path != path.ServerPath))
            {
                throw new IOException(string.Format(ErrorFormatStrings.DeleteNotEmptyDirectory, path.ServerPath));
            }
            // A recursive delete sends this same single del request, with no per-file loop.
            using var _ = await Send("del", path.ServerPath, null, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Joins the formatted segments with '/'.
        /// </summary>
        public async Task<string> FormatPath(Mri path) => string.Join("/", await FormatSegments(path).ConfigureAwait(false));

        /// <summary>
        /// The segments below the directory of the configuration that holds the path, after that
        /// directory's description.
        /// </summary>
        public async Task<string[]> FormatSegments(Mri path)
        {
            var definition = (await m_configurationSource.LoadConfiguration().ConfigureAwait(false)).DefinitionFromPath(path);
            var segments = path.UnescapeSegmentNames().ToList();
            // Without a matching definition, or with one that has no description, every segment is
            // returned unchanged.
            if (definition?.Description == null)
            {
                return segments.ToArray();
            }
            // With /private/filestore configured and described as Shared, the path
            // /private/filestore/x/y skips two segments and gives Shared, x, y.
            return segments.Skip(definition.Path.EscapedSegmentNames.Count).Prepend(definition.Description).ToArray();
        }

        /// <summary>
        /// The id that the store gave the file, from its directory's list.
        /// </summary>
        public async Task<string> GetId(Mri path)
        {
            // Lists the whole parent to find one item and matches the exact server path, so a
            // directory path must carry its trailing slash. This call cannot be cancelled.
            using var response = await Send("list", path.ParentPath().ServerPath, null, CancellationToken.None).ConfigureAwait(false);
            return (string)XDocument.Load(response.ResponseStream()).Root.Elements("item").FirstOrDefault(e => (string)e.Attribute("path") == path.ServerPath)?.Attribute("id")
                ?? throw new FileNotFoundException(string.Format(ErrorFormatStrings.CouldNotFindPartOfPath, path.ServerPath));
        }

        /// <summary>
        /// The path of the file that the store gave the id, from its metadata.
        /// </summary>
        public async Task<Mri> GetPath(string id) => await ResolvePath((string)(await LoadEntry(id).ConfigureAwait(false)).Element("path")).ConfigureAwait(false);

        /// <summary>
        /// The expression body throws when the method is called, rather than returning a faulted
        /// task.
        /// </summary>
        public Task<IEnumerable<IFileItem>> GetAssets(AssetSearchQuery searchQuery) =>
            throw new NotSupportedException("The file store lists no published assets.");

        public bool TryResolveLocalPath(Mri path, out Mri localPath)
        {
            // A remote file never maps to a local path.
            localPath = null;
            return false;
        }

        public async Task CreateDirectory(Mri path)
        {
            // A directory is created by putting an empty body at the path with exactly one
            // trailing slash.
            using var _ = await Send("put", path.ServerPath.TrimEnd('/') + "/", Array.Empty<byte>(), CancellationToken.None).ConfigureAwait(false);
        }

        /// <summary>
        /// The file put anew with the metadata and a published asset's parts that get_metadata gives
        /// for the source; a directory file by file.
        /// </summary>
        public async Task Copy(Mri source, Mri target, bool isDirectory, CancellationToken token)
        {
            if (!isDirectory)
            {
                // ReadFile always returns a MemoryStream, so this cast holds.
                using var file = await ReadFile(source, CachePreference.AvoidCache, token).ConfigureAwait(false);
                var bytes = ((MemoryStream)file.Data).ToArray();
                // The id lookup and metadata load cost two more requests. The metadata is rebuilt
                // with null times, so the copy carries no change time from the source.
                var entry = await LoadEntry(await GetId(source).ConfigureAwait(false)).ConfigureAwait(false);
                // The collection expression builds the object array in the layout the four-part
                // WriteFile reads.
                await WriteFile(target, [bytes, bytes.Length, (string)entry.Element("resources"), (string)entry.Element("resource_references")], Metadata(entry, null), true, token).ConfigureAwait(false);
                return;
            }
            // Both prefixes get one trailing slash so the source prefix can be cut and the rest
            // appended; source /a, target /b and listed /a/s/f.xml give /b/s/f.xml.
            var prefix = source.ServerPath.TrimEnd('/') + "/";
            var targetPrefix = target.ServerPath.TrimEnd('/') + "/";
            // The flat listing covers every depth, so the loop copies the whole tree without
            // recursing into directories. The source's own entry maps to the target directory
            // itself, which is then created.
            foreach (var (path, _, _) in await ListAll(source, token).ConfigureAwait(false))
            {
                var to = Child(target, targetPrefix + path.Substring(prefix.Length));
                if (path.EndsWith('/'))
                {
                    await CreateDirectory(to).ConfigureAwait(false);
                }
                else
                {
                    // This recursive call always takes the single-file branch, which reads the
                    // file again and makes its own id and metadata lookups.
                    await Copy(Child(source, path), to, false, token).ConfigureAwait(false);
                }
            }
        }

        public async Task Move(Mri source, Mri target, bool isDirectory, bool failIfTargetExists, bool abortOnReferenced, CancellationToken token)
        {
            // The existence check runs only when asked; MoveToRecycleBin and a rename differ here,
            // passing false and true.
            if (failIfTargetExists && await Exists(target, token).ConfigureAwait(false))
            {
                throw new IOException(string.Format(ErrorFormatStrings.TargetAlreadyExists, target.ServerPath));
            }
            // The copy finishes before the delete, and the delete is always recursive; if the copy
            // throws, the source stays where it is.
            await Copy(source, target, isDirectory, token).ConfigureAwait(false);
            await Delete(source, isDirectory, true, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Into the recycle bin at the root of the configured directory that holds the source.
        /// </summary>
        public async Task<Mri> MoveToRecycleBin(Mri source, CancellationToken token)
        {
            // A source outside every configured directory throws InvalidOperationException with
            // the not-found message.
            var definition = (await m_configurationSource.LoadConfiguration().ConfigureAwait(false)).DefinitionFromPath(source)
                ?? throw new InvalidOperationException(string.Format(ErrorFormatStrings.CouldNotFindPartOfPath, source.ServerPath));
            // Only the last segment is kept, so /d/sub/f.xml under a configured /d goes to Recycle
            // bin/f.xml under /d, without its original subfolders.
            var name = source.UnescapeSegmentNames().Last();
            var target = definition.Path.Combine(RecycleBinName + "/" + name + (source.IsDirectory ? "/" : string.Empty));
            await Move(source, target, source.IsDirectory, false, false, token).ConfigureAwait(false);
            return target;
        }

        /// <summary>
        /// Anything already inside a recycle bin at any depth cannot be moved there again.
        /// </summary>
        public bool CanMoveToRecycleBin(Mri source) => !IsInRecycleBin(source);

        public bool IsInRecycleBin(Mri source) => source.UnescapeSegmentNames().Contains(RecycleBinName, StringComparer.OrdinalIgnoreCase);

        public async Task<bool> Exists(Mri path, CancellationToken cancellationToken)
        {
            // A path with no parent is reported as not existing.
            var parent = path.ParentPath();
            var serverPath = path.ServerPath.TrimEnd('/');
            // Matches the exact path or anything below it, so /d/s matches both /d/s/ and
            // /d/s/t.xml. The appended slash keeps /d/sx from matching.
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
            // Searches the whole subtree from one flat listing and drops directory entries by
            // their trailing slash. A null or empty extension set passes every file, and
            // extensions compare case-insensitively. A null query matches every name once either
            // field flag is set; with neither flag, nothing matches.
            return (await ListAll(path, token, skipThumbnails).ConfigureAwait(false))
                .Where(f => !f.Path.EndsWith('/'))
                .Select(f => new RemoteFileItem(this, Child(path, f.Path), f.Modified, f.Metadata))
                .Where(f => fileExtensions == null || fileExtensions.Count == 0 || fileExtensions.Contains(f.Path.FileExtension, StringComparer.OrdinalIgnoreCase))
                .Where(f => (fieldsToSearch.HasFlag(FieldsToSearch.FileName) || fieldsToSearch.HasFlag(FieldsToSearch.Title))
                            && f.Path.FileName.Contains(query ?? string.Empty, StringComparison.OrdinalIgnoreCase))
                .ToList();
        }

        public async Task<Mri> ResolvePath(string relativePath)
        {
            // The configuration picks the host from the relative path; a path no definition covers
            // gives FileNotFoundException.
            var host = (await m_configurationSource.LoadConfiguration().ConfigureAwait(false)).HostFromRelativePath(relativePath)
                ?? throw new FileNotFoundException(string.Format(ErrorFormatStrings.CouldNotFindPartOfPath, relativePath));
            // A leading slash is forced, so a/b and /a/b both give /a/b under the resolved host.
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
            // Root is the configured directory holding the document; without one, every reference
            // is reported.
            var root = configuration.DefinitionFromPath(path)?.Path;
            // A reference inside that directory, or equal to it, is visible and left out of the
            // result.
            return referenced.Where(r => root == null || !root.IsParentOfOrSame(r)).ToList();
        }

        /// <summary>
        /// A put of a file with its metadata and a published asset's parts, as the fields of a
        /// form: the content as the file, the title, comment, keywords (one field each), the
        /// thumbnail in base64, the JSON of the template's, list's and macro's parts (file_meta),
        /// the resources and the resource references; made anew for each send.
        /// </summary>
        private sealed class FilePut : RequestData
        {
            private readonly string m_fileName;
            private readonly FileMetadata m_metadata;
            private readonly string m_resources;
            private readonly string m_resourceReferences;

            /// <summary>
            /// The content goes to the base as post data, and CreateContent reads it back from
            /// there.
            /// </summary>
            public FilePut(string fileName, byte[] content, FileMetadata metadata, string resources, string resourceReferences) : base(null, content)
            {
                m_fileName = fileName;
                m_metadata = metadata;
                m_resources = resources;
                m_resourceReferences = resourceReferences;
            }

            public override HttpContent CreateContent()
            {
                // The file part is named file and carries the file name and an octet-stream
                // content type.
                var form = new MultipartFormDataContent
                {
                    { new ByteArrayContent((byte[])PostData) { Headers = { { "Content-Type", "application/octet-stream" } } }, "file", m_fileName },
                };
                // Null values are listed and filtered out below, so a null metadata sends no
                // title, comment, thumbnail or file_meta. file_meta is sent whenever metadata
                // exists, as {} when all three parts are null, since the options drop only null
                // properties.
                var fields = new List<(string Name, string Value)>
                {
                    ("title", m_metadata?.Title),
                    ("comment", m_metadata?.Comment),
                    ("thumbnail", m_metadata?.Thumbnail == null ? null : Convert.ToBase64String(m_metadata.Thumbnail)),
                    ("file_meta", m_metadata == null ? null : JsonSerializer.Serialize(new { m_metadata.MacroFileMeta, m_metadata.ListFileMeta, m_metadata.TemplateFileMeta }, FileMetaOptions)),
                    ("resources", m_resources),
                    ("resource_references", m_resourceReferences),
                };
                // Each keyword becomes its own field named keywords, so three keywords add three
                // fields.
                fields.AddRange((m_metadata?.Keywords ?? Array.Empty<string>()).Select(keyword => ("keywords", keyword)));
                foreach (var (name, value) in fields.Where(f => f.Value != null))
                {
                    // Fields go out in list order: title, comment, thumbnail, file_meta,
                    // resources, references, then the keywords.
                    form.Add(new StringContent(value), name);
                }
                return form;
            }
        }

        /// <summary>
        /// Reads a set as a HashSet and writes it as a plain JSON array, so duplicate entries
        /// collapse on read.
        /// </summary>
        private sealed class SetConverter : JsonConverter<IReadOnlySet<string>>
        {
            public override IReadOnlySet<string> Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
                JsonSerializer.Deserialize<HashSet<string>>(ref reader, options);

            public override void Write(Utf8JsonWriter writer, IReadOnlySet<string> value, JsonSerializerOptions options) =>
                JsonSerializer.Serialize<IEnumerable<string>>(writer, value, options);
        }

        /// <summary>
        /// Every operation delegates to the provider, so an item holds no state beyond its provider
        /// and path.
        /// </summary>
        private abstract class RemoteItem : IItem
        {
            protected RemoteItem(RemoteStorageProvider provider, Mri path)
            {
                Provider = provider;
                Path = path;
            }

            protected RemoteStorageProvider Provider { get; }
            public abstract bool IsFile { get; }
            /// <summary>
            /// A file shows its name without extension; a directory shows its last unescaped
            /// segment.
            /// </summary>
            public string Description => IsFile ? Path.FileNameWithoutExtension : Path.UnescapeSegmentNames().LastOrDefault();
            public Mri Path { get; }
            public bool IsReadOnly => false;
            public bool AllowsPublish => true;
            /// <summary>
            /// Deleting through an item is always recursive, so a directory goes with all its
            /// content.
            /// </summary>
            public Task Delete(CancellationToken token) => Provider.Delete(Path, !IsFile, true, token);
            public Task MoveToRecycleBin(CancellationToken token) => Provider.MoveToRecycleBin(Path, token);
            public bool CanBeMovedToRecycleBin => Provider.CanMoveToRecycleBin(Path);
            public bool IsInRecycleBin => Provider.IsInRecycleBin(Path);
            /// <summary>
            /// Moves within the same parent and fails if the target exists. A directory keeps its
            /// trailing slash: renaming /d/s/ to t targets /d/t/.
            /// </summary>
            public Task Rename(string name, CancellationToken token) =>
                Provider.Move(Path, Path.ParentPath().Combine(name + (IsFile ? string.Empty : "/")), !IsFile, true, false, token);
        }

        private sealed class RemoteFileItem : RemoteItem, IFileItem
        {
            public RemoteFileItem(RemoteStorageProvider provider, Mri path, DateTimeOffset modified, FileMetadata metadata) : base(provider, path)
            {
                LastModified = modified;
                // The metadata is copied with the file name as fallback title, so report.xml with
                // no title gets the title report.
                Metadata = metadata with { Title = metadata.Title ?? path.FileNameWithoutExtension };
            }

            public override bool IsFile => true;
            /// <summary>
            /// Created repeats LastModified, which is MinValue for an entry listed without a time.
            /// </summary>
            public DateTimeOffset Created => LastModified;
            public DateTimeOffset LastModified { get; }
            public string Title => Metadata.Title;
            public bool IsPublished => false;
            public bool AlwaysOpenAsNew => false;
            public bool IsUnreachable => false;
            public FileMetadata Metadata { get; }
            public bool CanHaveHistoricalVersion => false;
            public Mri FilePath => Path;

            /// <summary>
            /// Writes through the three-part overload and never asks for directories to be created.
            /// </summary>
            public Task Write(byte[] content, int length, FileMetadata metadata, CancellationToken cancellationToken) =>
                Provider.WriteFile(Path, content, length, metadata, false, cancellationToken);

            public Task<DownloadData<Stream>> Read(CachePreference cachePreference, CancellationToken cancellationToken) =>
                Provider.ReadFile(Path, cachePreference, cancellationToken);

            public Task<DownloadData<T>> Read<T>(CachePreference cachePreference, CancellationToken cancellationToken) where T : class, IXmlLoadSave =>
                Provider.ReadFile<T>(Path, cachePreference, cancellationToken);

            /// <summary>
            /// Always empty, matching CanHaveHistoricalVersion being false.
            /// </summary>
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
            /// <summary>
            /// Always true, with no request made to check.
            /// </summary>
            public bool HasChildDirectories => true;
            /// <summary>
            /// The server path serves as the id.
            /// </summary>
            public string Id => Path.ServerPath;
            public string RootDirectory => Path.UnescapeSegmentNames().FirstOrDefault();
            /// <summary>
            /// Only the configured directory itself carries the series prefix; its subdirectories
            /// get null.
            /// </summary>
            public string SeriesPrefix => m_definition?.Path == Path ? m_definition.SeriesPrefix : null;
            public ShareLevel? ShareLevel => null;
            public DirectoryItemCapabilities Capabilities => DirectoryItemCapabilities.None;
            /// <summary>
            /// An exact, case-sensitive match on the last segment, unlike the provider's
            /// case-insensitive check anywhere in the path.
            /// </summary>
            bool IDirectoryItem.IsRecycleBin => Path.UnescapeSegmentNames().LastOrDefault() == RecycleBinName;

            public Task<IEnumerable<IFileItem>> ListFiles(CachePreference cachePreference = default, CancellationToken token = default) =>
                Provider.ListFiles(Path, false, cachePreference, token);

            public Task<IEnumerable<IFileItem>> ListFiles(bool skipThumbnails, CachePreference cachePreference, CancellationToken token) =>
                Provider.ListFiles(Path, skipThumbnails, cachePreference, token);

            public Task<IEnumerable<IDirectoryItem>> ListDirectories(CachePreference cachePreference) => Provider.ListDirectories(Path, cachePreference);

            /// <summary>
            /// The trailing slash makes the combined path a directory path.
            /// </summary>
            public Task CreateDirectory(string name) => Provider.CreateDirectory(Path.Combine(name + "/"));

            public Task<IReadOnlyList<ReferringFileItem>> ContainsReferencedDocuments(bool onlyExternalReferences) =>
                Provider.ContainsReferencedDocuments(Path, onlyExternalReferences);
        }
    }
}
