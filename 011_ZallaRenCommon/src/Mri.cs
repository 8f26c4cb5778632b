using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Serialization;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Utilities;

namespace ZallaRen.Common;

/// <summary>
/// Immutable address for file and quanovel resources. Equality, hashing and ordering all work on
/// the normalized string, so differently escaped inputs for the same path are equal. Query values
/// are parsed once at construction, and malformed ones make construction throw.
/// </summary>
[Serializable]
[DebuggerDisplay("{" + nameof(ToString) + "()}")]
[JsonConverter(typeof(MriJsonConverter))]
[TypeConverter(typeof(MriTypeConverter))]
[SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes", Justification = "<Pending>")]
public sealed class Mri : IComparable<Mri>
{
    /// <summary>
    /// The "://" string used to separate scheme and rest of url
    /// </summary>
    public const string SchemeDelimiter = "://";
    /// <summary>
    /// in-system scheme
    /// </summary>
    // But Uri.Scheme is fairly slow for this comparison
    public const string MriSchemeQuanovel = "quanovel";

    /// <summary>
    /// URL to ordinary website
    /// </summary>
    public const string QuanovelExternalBase = "https://r.quanovel.example/";
    /// <summary>
    /// Uri.UriSchemeFile
    /// </summary>
    // But Uri.IsFile is fairly slow for this comparison
    public const string MriSchemeFile = "file";

    /// <summary>The name of the query parameter that forces a specific title for the chart</summary>
    public const string ChartTitleParameter = "charttitle";

    /// <summary>
    /// A platform-dependent set, read once and used both for segment validation and for
    /// ValidateName.
    /// </summary>
    private static readonly char[] InvalidFileNameChars = Path.GetInvalidFileNameChars();
    private readonly Uri m_uri;
    private readonly bool m_isQuanovelLocal;
    private readonly string m_originalValue;
    private readonly string m_historyId;
    private readonly string[] m_escapedSegmentNames;
    private readonly string m_normalizedValue;
    private readonly Guid? m_presentationId;
    private readonly Guid? m_chartId;
    private readonly ActionEnum m_action;
    private readonly Version m_version;
    private const string QuanovelLocalPrefix = "local";
    private const string HistoryIdParameter = "history_id";
    private const string PresentationIdParameter = "presentation";
    private const string ChartIdParameter = "chart";
    private const string ActionParameter = "action";
    private const string MinimumAnalysisVersionParameter = "min_version";

    /// <summary>
    /// Has no "//", so "quanovel:" followed by anything matches, ignoring case.
    /// </summary>
    private const string QuanovelSchemeWithSeparator = "quanovel:";
    /// <summary>
    /// Both separators count, whichever one the platform uses.
    /// </summary>
    private static readonly char[] PathSeparators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };

    /// <summary>
    /// <para>Creates an instance of <see cref="Mri"/> from a string.</para>
    /// <para>Strings that start with quanovel:// or file:// are tried to be used as is. Other strings are treated as local file system paths.</para>
    /// </summary>
    /// <param name="mriValue"></param>
    public Mri(string mriValue) : this(mriValue, true)
    {
    }

    /// <summary>
    /// <para>Creates an instance of <see cref="Mri"/> from a string.</para>
    /// <para>Strings that start with quanovel:// or file:// are tried to be used as is. Other strings are treated as local file system paths.</para>
    /// </summary>
    /// <param name="mriValue"></param>
    public Mri(string mriValue, bool validateAsPath)
    {
        ArgumentNullExceptionEx.ThrowIfNull(mriValue, nameof(mriValue));
        // Empty input is rejected here because the last-character check below needs at least one
        // character.
        if (string.IsNullOrEmpty(mriValue))
        {
            throw new UriFormatException("mriValue is empty");
        }

        int fragmentStart = mriValue.IndexOf('#');
        int fragmentOrEnd = (fragmentStart < 0) ? mriValue.Length : fragmentStart;
        int firstQuestionMark = mriValue.IndexOf('?');
        if ((firstQuestionMark >= 0) && (firstQuestionMark < fragmentOrEnd) && (mriValue.IndexOf('?', firstQuestionMark + 1, fragmentOrEnd - firstQuestionMark - 1) >= 0))
        {
            throw new UriFormatException("mriValue contains more than one question mark");
        }

        //Checks for valid scheme && well formed escapeness
        this.m_uri = new Uri(mriValue, UriKind.Absolute);

        this.m_originalValue = mriValue;
        // Taken from the last character of the raw text, either '/' or '\'. Empty input was
        // rejected above, so the index is valid.
        this.IsDirectory = PathSeparators.Contains(mriValue[mriValue.Length - 1]);

        // Segments must exist before the normalized string and before Validate, since both read
        // them. IsDirectory must also be set before CreateNormalizedString.
        this.m_escapedSegmentNames = CreateEscapedSegments(this.m_uri);
        this.m_normalizedValue = CreateNormalizedString();
        // Only the exact host "asset" marks an identifier; addresses made by DocumentId use
        // "document" and are not identifiers. IsId is set only by the constructors.
        if (this.m_uri.Host == "asset")
        {
            this.IsId = true;
        }

        // Validate reads m_uri through the query helpers, so it has to stay last. It throws for
        // any scheme other than file and quanovel.
        Validate(this.m_uri, validateAsPath, out this.m_isQuanovelLocal, out this.m_historyId, out this.m_presentationId, out this.m_chartId, out this.m_action, out this.m_version);
    }

    private Mri(Uri uriValue, bool validateAsPath)
    {
        ArgumentNullExceptionEx.ThrowIfNull(uriValue, nameof(uriValue));
        if (!uriValue.IsWellFormedOriginalString())
        {
            throw new UriFormatException("uriValue not well formed");
        }
        if (!uriValue.IsAbsoluteUri)
        {
            throw new UriFormatException("uriValue must be absolute");
        }

        this.m_uri = uriValue;

        this.m_originalValue = uriValue.ToString();
        this.IsDirectory = PathSeparators.Contains(this.m_originalValue[this.m_originalValue.Length - 1]);

        this.m_escapedSegmentNames = CreateEscapedSegments(this.m_uri);
        this.m_normalizedValue = this.CreateNormalizedString();
        this.IsId = this.m_uri.Host == "asset";

        Validate(this.m_uri, validateAsPath,
            out this.m_isQuanovelLocal, out this.m_historyId,
            out this.m_presentationId, out this.m_chartId,
            out this.m_action, out this.m_version);
    }

    /// <summary>
    /// Create from an abolute URI. (UriKind.Absolute)
    /// </summary>
    /// <param name="uriValue"></param>
    /// <param name="validateAsPath"></param>
    /// <returns></returns>
    public static Mri FromUriString(string uriValue, bool validateAsPath)
    {
        ArgumentNullExceptionEx.ThrowIfNull(uriValue, nameof(uriValue));
        var uri = new Uri(uriValue, UriKind.Absolute);
        // A relative string throws in the Uri constructor. A well-formed string reuses the parsed
        // Uri; anything else goes through the string constructor, which parses again and applies
        // its own checks.
        return uri.IsWellFormedOriginalString() ? new Mri(uri, validateAsPath) : new Mri(uriValue, validateAsPath);
    }

    /// <summary>
    /// <para>
    /// Creates a new <see cref="Mri"/> with a random id in with the correct path format for quanovel.
    /// </para>
    /// <para>
    /// Example: "asset/26AB02BA-7F82-4611-B074-09438e8d7baf.mbnda"
    /// </para>
    /// </summary>
    /// <returns></returns>
    public static Mri AssetId()
        => AssetId(Guid.NewGuid().ToString());

    /// <summary>
    /// <para>Creates a new <see cref="Mri"/> from the given id in with the correct path format for quanovel.</para>
    /// <para>
    /// Example: "asset/26AB02BA-7F82-4611-B074-09438e8d7baf.mbnda"
    /// </para>
    /// </summary>
    /// <param name="id">The id to use. E.g. '26AB02BA-7F82-4611-B074-09438e8d7baf.mbnda'. It is up to the caller to ensure the id is correct for general use as well as file format regarding ending with the correct file format suffix (extension).</param>
    /// <returns></returns>
    public static Mri AssetId(string id)
        => FromId($"asset/{id}.mbnda");

    /// <summary>
    /// <para>Creates a new <see cref="Mri"/> from the given id in with the correct path format for quanovel.</para>
    /// <para>
    /// Example: "asset/26AB02BA-7F82-4611-B074-09438e8d7baf.mbndc"
    /// </para>
    /// </summary>
    /// <param name="id">The id to use. E.g. '26AB02BA-7F82-4611-B074-09438e8d7baf.mbndc'. It is up to the caller to ensure the id is correct for general use as well as file format regarding ending with the correct file format suffix (extension).</param>
    /// <returns></returns>
    public static Mri ChartResourceId(string id)
    => FromId($"asset/{id}.mbndc");

    /// <summary>
    /// <para>Creates a new <see cref="Mri"/> from the given id in with the correct path format for quanovel.</para>
    /// <para>
    /// Example: "document/26AB02BA-7F82-4611-B074-09438e8d7baf.mbnd"
    /// </para>
    /// </summary>
    /// <param name="id">The id to use. E.g. '26AB02BA-7F82-4611-B074-09438e8d7baf.mbnd'. It is up to the caller to ensure the id is correct for general use as well as file format regarding ending with the correct file format suffix (extension).</param>
    /// <returns></returns>
    public static Mri DocumentId(string id)
    => FromId($"document/{id}.mbnd");

    /// <summary>
    /// Always validated as a path, so an id containing a character invalid in file names throws
    /// UriFormatException.
    /// </summary>
    private static Mri FromId(string id) => new("quanovel://" + id);

    /// <summary>
    /// Escape a local path.
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    [SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "We need the double escaping")]
    public static string EscapePath(string path)
    {
        ArgumentNullExceptionEx.ThrowIfNull(path, nameof(path));
        var segs = path.Split(PathSeparators);
        var sb = new StringBuilder(path.Length);
        var i = 0;
        var j = 0;
        // A leading drive such as "C:" is copied unescaped together with the separator after it. i
        // tracks the position of each original separator, so '\' and '/' are kept as written.
        // "C:\my dir\a#b" becomes "C:\my%20dir\a%23b".
        if (segs is { Length: >= 1 } && segs[0] is { Length: 2 } && segs[0][1] == ':')
        {
            //C: etc, so no separator to EscapeDataString
            sb.Append(segs[0]);
            i += segs[0].Length;
            sb.Append(path[i]);
            i++;
            j++;
        }
        // A trailing separator leaves an empty last segment, so "a/" comes out as "a/".
        while (j < segs.Length - 1)
        {
            var seg = segs[j];
            sb.Append(Uri.EscapeDataString(seg));
            i += seg.Length;
            sb.Append(path[i]);
            i++;
            j++;
        }
        //The last sep is not included!
        sb.Append(Uri.EscapeDataString(segs[segs.Length - 1]));
        return sb.ToString();
    }

    /// <summary>
    /// Returns the segments unescaped.
    /// </summary>
    /// <returns></returns>
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not simple enough")]
    public IEnumerable<string> UnescapeSegmentNames() => EscapedSegmentNames.Select(Uri.UnescapeDataString);

    /// <summary></summary>
    [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
    [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
    public IReadOnlyList<string> EscapedSegmentNames => this.m_escapedSegmentNames;

    /// <summary></summary>
    public ActionEnum Action => this.m_action;

    /// <summary></summary>
    public Version MinimumVersion => this.m_version;

    [SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "we need a string to split on")]
    private static string[] CreateEscapedSegments(Uri uri)
    {
        // Bare local paths without a "file:" prefix have their segments unescaped here. Explicit
        // file: and quanovel addresses keep the escaping from Uri. CreateNormalizedString escapes
        // both forms the same way afterwards.
        static bool IsImplicitFile(Uri uri) => uri.IsFile && !uri.OriginalString.TrimStart().StartsWithOrdinalIgnoreCase("file:");

        // Empty entries are dropped, so the root has zero segments and doubled slashes add
        // nothing.
        var escaped = uri.AbsolutePath.Split(StringConstants.SlashSeparator, StringSplitOptions.RemoveEmptyEntries);
        if (IsImplicitFile(uri)) //"Unescape"
        {
            for (int i = 0; i < escaped.Length; i++)
            {
                escaped[i] = Uri.UnescapeDataString(escaped[i]);
            }
        }

        return escaped;
    }


    private string CreateNormalizedString()
    {
        //Gives the impression of escaped URL and we need to unescape to escape again to be not double escaped ever (from local file system at least).

        var stringBuilder = StringBuilderCache.GetOrCreate(16)
            .Append(this.m_uri.Scheme).Append(Uri.SchemeDelimiter)
            .Append(this.m_uri.Host);
        int i = 0;

        if (IsFileScheme
            && this.m_escapedSegmentNames is { Length: >= 1 } && this.m_escapedSegmentNames[0] is { Length: 2 } && this.m_escapedSegmentNames[0][1] == ':')
        {
            //C: etc, so no separator to EscapeDataString
            stringBuilder.Append('/').Append(this.m_escapedSegmentNames[0]);
            i++;
        }

        while (i < this.m_escapedSegmentNames.Length)
        {
            stringBuilder.Append('/').Append(Uri.EscapeDataString(Uri.UnescapeDataString(this.m_escapedSegmentNames[i])));
            i++;
        }

        if (this.IsDirectory)
        {
            stringBuilder.Append('/');
        }

        // The query is copied verbatim, so two Mris that differ only in parameter order compare
        // unequal.
        stringBuilder.Append(this.m_uri.Query);

        return StringBuilderCache.GetStringAndReturn(stringBuilder);
    }

    /// <summary>
    /// Returns the Scheme. E.g. "https", "http", "file", "quanovel".
    /// </summary>
    public string Scheme => this.m_uri.Scheme;

    /// <summary>
    /// For scheme quanovel this should be specified as host.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
    public string Host => this.m_uri.Host;

    /// <summary></summary>
    /// <returns></returns>
    public string UnescapedPathComponent
    {
        get
        {
            string result = String.Join("/", this.UnescapeSegmentNames());
            // The root yields "" rather than "/", so ServerPath gives "/" for it.
            if (this.IsDirectory && !string.IsNullOrEmpty(result))
            {//So we do not say this is the root
                result += "/";
            }

            return result;
        }
    }

    /// <summary>
    /// The path part for quanovel services. It includes a front slash and only one escaping. HTTP GET query separators '&amp;', '?' and '/' are escaped.
    /// </summary>
    public string ServerPath
    {
        get
        {
            // File and local quanovel addresses have no server path.
            if (this.IsLocal)
            {
                throw new InvalidOperationException("Not valid for file or local quanovel mris.");
            }

            return "/" + this.UnescapedPathComponent;
        }
    }

    /// <summary>
    /// The path escaped for quanovel services. It includes a front slash and only one escaping. HTTP GET query separators '&amp;', '?' are escaped. space is '+' and identifier (N3333) folders have no trailing '/'.
    /// </summary>
    public string EscapedServerPath
    {
        get
        {
            if (this.IsLocal)
            {
                throw new InvalidOperationException("Not valid for non-path, file: or local quanovel mris.");
            }

            return Uri.EscapeDataString("/" + this.UnescapedPathComponent).Replace("%20", "+").TrimEnd('/');
        }
    }

    /// <summary>
    /// The path escaped for quanovel services. It includes a front slash and only one escaping. HTTP GET query separators '&amp;', '?' are escaped. space is '+' and identifier (N3333) folders have no trailing '/', if <see cref="IsHistoricFile"/> the escaped history id is appended to this as a query with a leading '&amp;'.
    /// </summary>
    public string EscapedServerPathWithHistoryId
    {
        get
        {
            if (this.IsLocal)
            {
                throw new InvalidOperationException("Not valid for non-path, file: or local quanovel mris.");
            }

            // Identifiers are sent as their bare id, which is the file name without extension.
            var path = this.IsId ? this.Id : this.EscapedServerPath;
            // Joined with '&' rather than '?', so the result is meant to follow an existing query.
            // The history id value is escaped.
            return this.m_historyId == null ? path : path + "&" + HistoryIdParameter + "=" + Uri.EscapeDataString(this.m_historyId);
        }
    }

    /// <summary>
    /// Returns the local operating-system representation of the path.</summary>
    [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
    public string LocalPath => this.m_uri.LocalPath;

    /// <summary>
    /// A quanovel path whose host starts with "local". E.g. quanovel://local/
    /// </summary>
    public bool IsQuanovelLocal => this.m_isQuanovelLocal;

    /// <summary>
    /// A path with the quanovel scheme.
    /// </summary>
    public bool IsQuanovel => this.m_uri.Scheme == MriSchemeQuanovel; // Uri.Scheme is fairly slow for this comparison

    /// <summary>
    /// A path in the local file system.
    /// </summary>
    public bool IsFileScheme => this.m_uri.IsFile;//Uri.IsFile is fairly slow for this comparison

    /// <summary>
    /// <see cref="IsQuanovelLocal"/> or <see cref="IsFileScheme"/>
    /// </summary>
    public bool IsLocal => this.IsFileScheme || this.IsQuanovelLocal;

    /// <summary>
    /// Identifies identifiers, e.g. "asset/A28FF243-059E-499C-B8BB-12345ABCD.mbnda"
    /// </summary>
    public bool IsId { get; private init; }

    /// <summary>
    /// Returns the file name without the extension (<see cref="FileExtension"/>).
    /// </summary>
    /// <returns></returns>
    public string Id => this.FileNameWithoutExtension;

    /// <summary>
    /// This is because all directories must end with a '/'.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Uri")]
    public bool IsDirectory { get; }

    /// <summary>
    /// Is true if it has query parameter HistoryId "history_id"
    /// </summary>
    public bool IsHistoricFile => this.m_historyId != null;

    /// <summary>
    /// Returns the history id value, if <see cref="IsHistoricFile"/> is true, otherwise null.
    /// </summary>
    public string HistoryId => this.m_historyId;

    /// <summary>
    /// Returns the string with the query value if it is present; otherwise, null.
    /// </summary>
    public string ChartTitle => this.GetStringValueQueryParameter(ChartTitleParameter);

    /// <summary>
    /// Returns the PresentationId query value from original string if it is present; otherwise, null.
    /// </summary>
    public Guid? PresentationId => this.m_presentationId;

    /// <summary>
    /// Returns the chart id query value from original string if it is present; otherwise, null.
    /// </summary>
    public Guid? ChartId => this.m_chartId;

    /// <summary>
    /// Checks if the path start identifies a quanovel scheme, i.e. quanovel:// .
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static bool IsQuanovelScheme(string path) => path.StartsWith(QuanovelSchemeWithSeparator, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Returns the file extensions, usually this is ".dll" or similar. It includes the dot.
    /// </summary>
    public string FileExtension
    {
        get
        {
            if (this.IsDirectory)
            {
                return string.Empty;
            }

            // Without segments, the extension is empty.
            var uri = this.m_escapedSegmentNames.LastOrDefault();
            return uri != null ? Path.GetExtension(Uri.UnescapeDataString(uri)) : string.Empty;
        }
    }

    /// <summary>
    /// Returns the file name without the extension (compare to <see cref="FileExtension"/>).
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords")]
    public string FileNameWithoutExtension
    {
        get
        {
            if (this.IsDirectory)
            {
                return string.Empty;
            }

            var uri = this.m_escapedSegmentNames.LastOrDefault();
            return uri != null ? Path.GetFileNameWithoutExtension(Uri.UnescapeDataString(uri)) : string.Empty;
        }
    }

    /// <summary>
    /// Gets the file name of the Uniform Resource Identifier (URI) component has segments.
    /// If the <see cref="Mri"/> represents a directory, the file name ends with a slash.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords")]
    [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Uri")]
    public string FileName
    {
        get
        {
            var uri = this.m_escapedSegmentNames.LastOrDefault();
            if (uri != null)
            {
                uri = Uri.UnescapeDataString(uri);
            }

            // For a directory a '/' is appended, so a root directory gives "/". A root that is not
            // a directory has no segment and returns null.
            if (this.IsDirectory)
            {
                return uri + "/";
            }
            else
            {
                return uri;
            }
        }
    }

    /// <summary>
    /// Remaps an <see cref="Mri"/> below <paramref name="oldBase"/> to the same relative location below <paramref name="newBase"/>.
    /// </summary>
    /// <param name="oldBase"></param>
    /// <param name="newBase"></param>
    /// <returns></returns>
    public Mri Rebase(Mri oldBase, Mri newBase)
    {
        ArgumentNullExceptionEx.ThrowIfNull(oldBase, nameof(oldBase));
        ArgumentNullExceptionEx.ThrowIfNull(newBase, nameof(newBase));

        if (!oldBase.IsDirectory)
        {
            throw new ArgumentException("oldBase is not a directory");
        }

        if (!newBase.IsDirectory)
        {
            throw new ArgumentException("newBase is not a directory");
        }

        if (!oldBase.IsParentOfOrSame(this))
        {
            throw new ArgumentException("oldBase is not parent of this mri");
        }

        var relative = this.ToString().Substring(oldBase.ToString().Length);
        return new Mri(newBase.ToString() + relative);
    }

    /// <summary>
    /// <para>Not to be used for historical files without re-appending the <see cref="HistoryId"/>.</para>
    /// </summary>
    /// <param name="pathOrFileName"></param>
    /// <returns></returns>
    public Mri Combine(string pathOrFileName)
    {
        ArgumentNullExceptionEx.ThrowIfNull(pathOrFileName, nameof(pathOrFileName));
        if (string.IsNullOrWhiteSpace(pathOrFileName))
        {
            // A blank name returns this instance unchanged, even for historical paths.
            return this;
        }

        if (this.IsHistoricFile)
        {
            throw new InvalidOperationException("Paths to historical files cannot be combined");
        }

        // The escaping part here is not error free but is used to escape the potential query part in a saved file
        pathOrFileName = EscapePath(pathOrFileName);
        return new Mri(this.m_originalValue.TrimEnd(PathSeparators) + '/' + pathOrFileName.TrimStart(PathSeparators));
    }

    /// <summary>
    /// Add a history id to get a historical version.
    /// If a history is is already present an exception will be thrown.
    /// </summary>
    /// <param name="historyId"></param>
    /// <returns></returns>
    public Mri AddHistoryId(string historyId)
    {
        ArgumentNullExceptionEx.ThrowIfNull(historyId, nameof(historyId));
        if (this.IsHistoricFile)
        {
            throw new InvalidOperationException("History id cannot be added to historical path");
        }

        // Appended with '?', so if any query is already present the constructor rejects the second
        // question mark. historyId is inserted as given.
        return new Mri(this.m_originalValue + "?" + HistoryIdParameter + "=" + historyId);
    }

    /// <summary>
    /// Returns the path to the parent directory or null if there is no parent (top directory).
    /// </summary>
    /// <returns></returns>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "<Pending>")]
    public Mri ParentPath()
    {
        var segs = this.m_escapedSegmentNames;
        if (segs is [] || segs is [{ Length: 2 }] && segs[0][1] == ':')
        {
            return null;
        }

        var stringBuilder = StringBuilderCache.GetOrCreate(16)
            .Append(this.m_uri.Scheme).Append(Uri.SchemeDelimiter)
            .Append(this.m_uri.Host);

        for (int i = 0; i < segs.Length - 1; i++)
        {
            stringBuilder.Append('/').Append(segs[i]);
        }

        stringBuilder.Append('/');

        return new Mri(StringBuilderCache.GetStringAndReturn(stringBuilder));
    }

    /// <summary>
    /// Returns an <see cref="Mri"/> with an <see cref="ActionEnum"/> set
    /// </summary>
    /// <param name="action"></param>
    /// <returns></returns>
    public Mri AddAction(ActionEnum action)
    {
        if (action == ActionEnum.None)
        {
            return this;
        }
        else
        {
            // The name is lowercased, e.g. "action=refresh". Reading it back ignores case.
            return this.AddQueryParameter(ActionParameter, action.ToString().ToLowerInvariant());
        }
    }

    /// <summary>
    /// Returns an <see cref="Mri"/> with a minimum analysis version set
    /// </summary>
    /// <param name="enmVersion"></param>
    /// <returns></returns>
    public Mri AddMinimumAnalysisVersion(AnalysisVersion.Enum enmVersion)
    {
        var version = AnalysisVersion.ToVersion(enmVersion);
        // Version.ToString gives a dotted form such as "1.2", which GetVersionQueryParameter
        // parses back.
        return this.AddQueryParameter(MinimumAnalysisVersionParameter, version.ToString());
    }

    /// <summary>
    /// Returns an <see cref="Mri"/> with a chart id set
    /// </summary>
    /// <param name="chartId"></param>
    /// <returns></returns>
    public Mri AddChart(Guid chartId) => this.AddQueryParameter(ChartIdParameter, chartId.ToString("D"));

    /// <summary>
    /// <para>Successor-Predecessor relation.</para>
    /// <para>For non local paths the identifier is also considered. This means that identifiers are not considered parents of paths.</para>
    /// </summary>
    /// <param name="mri"></param>
    /// <returns></returns>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "mri")]
    public bool IsParentOfOrSame(Mri mri)
    {
        ArgumentNullExceptionEx.ThrowIfNull(mri, nameof(mri));
        // Only directories can be parents, and scheme and host must match exactly.
        if (!this.IsDirectory)
        {
            return false;
        }
        if (this.Scheme != mri.Scheme || this.Host != mri.Host)
        {
            return false;
        }

        // Segments are compared unescaped and ordinally, so escaping differences do not matter. A
        // root directory is the parent of every Mri with the same scheme and host. Queries are
        // ignored.
        using (var otherSegs = mri.UnescapeSegmentNames().GetEnumerator())
        {
            foreach (var seg in this.UnescapeSegmentNames())
            {
                if (!otherSegs.MoveNext())
                {
                    return false;
                }

                if (seg != otherSegs.Current)
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Transform old quanovel schema url to use https.
    /// </summary>
    /// <returns></returns>
    public Uri AsStandardProtocol()
    {
        if (this.m_uri.Scheme.Equals(MriSchemeQuanovel, StringComparison.OrdinalIgnoreCase))
        {
            return new Uri(
                QuanovelExternalBase
                + this.Host
                + "/"
                + string.Join("/", this.EscapedSegmentNames)
                + (this.IsDirectory ? "/" : null)
                + this.m_uri.Query);
        }
        else
        {
            return this.m_uri;
        }
    }

    /// <summary>
    /// Transform old quanovel schema url to use https and getting the link string.
    /// </summary>
    /// <returns></returns>
    public string AsStandardProtocolLink()
    {
        if (this.m_uri.Scheme.Equals(MriSchemeQuanovel, StringComparison.OrdinalIgnoreCase))
        {
            return
                    QuanovelExternalBase
                    + this.Host
                    + "/"
                    + string.Join("/", this.EscapedSegmentNames)
                    + (this.IsDirectory ? "/" : null)
                    + this.m_uri.Query;
        }
        else
        {
            return this.m_uri.ToString();
        }
    }

    /// <summary>
    /// Make an <see cref="Mri"/> out of an old link.
    /// This function can throw exception if the input string was malformed.
    /// </summary>
    /// <param name="link"></param>
    /// <returns></returns>
    public static Mri ExternalUrlToMri(string link)
    {
        if (link.StartsWithOrdinalIgnoreCase(QuanovelExternalBase))
        {
            return new Mri(MriSchemeQuanovel + SchemeDelimiter + link.Remove(0, QuanovelExternalBase.Length), false);
        }

        throw new InvalidOperationException("Must be an external url.");
    }

    /// <summary></summary>
    /// <param name="obj"></param>
    /// <returns>true if <paramref name="obj"/> and the current object are not <see langword="null"/> and refers to the same <see cref="Mri.m_normalizedValue" /> value; otherwise, <see langword="false"/>.</returns>
    public override bool Equals(object obj)
    {
        var mri = obj as Mri;
        if (mri != null)
        {
            if (ReferenceEquals(mri, this))
            {
                return true;
            }

            // Ordinal comparison of normalized strings, consistent with GetHashCode and Compare.
            return this.m_normalizedValue.Equals(mri.m_normalizedValue);
        }

        return false;
    }

    /// <summary>
    /// Compares two normalized values for equality.
    /// </summary>
    /// <returns>
    ///     <paramref name="left"/> and <paramref name="right"/> are not <see langword="null"/> and refers to the same <see cref="Mri.m_normalizedValue" /> value; otherwise, <see langword="false"/>.
    /// </returns>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "0")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "1")]
    [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates")]
    [SuppressMessage("Microsoft.Usage", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Call to base.Equals")]
    public static bool operator ==(Mri left, Mri right)
        => Equals(left, right);

    /// <summary>
    /// Compares two values for inequality. 
    /// </summary>
    /// <returns>
    /// true if <paramref name="left"/> and <paramref name="right"/> are not <see langword="null"/> and refers to the same <see cref="Mri.m_normalizedValue" /> value; otherwise, <see langword="false"/>.
    /// </returns>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "0")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "1")]
    [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates")]
    [SuppressMessage("Microsoft.Usage", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Call to base.Equals")]
    public static bool operator !=(Mri left, Mri right)
        => !Equals(left, right);

    /// <summary>
    /// Indicates whether a specified <see langword="Mri"/> precedes another specified <see langword="Mri"/>.
    /// </summary>
    /// <returns>
    /// true if the value of <paramref name="left"/> is less than the value of <paramref name="right"/> otherwise, <see langword="false"/>.
    /// </returns>
    public static bool operator <(Mri left, Mri right) => left.Compare(right) < 0;

    /// <summary>
    /// Indicates whether a specified <see langword="Mri"/> precedes or is the same as another specified <see langword="Mri"/>.
    /// </summary>
    /// <returns>
    /// true if the value of <paramref name="left"/> is less than or equal to the value of <paramref name="right"/> otherwise, <see langword="false"/>.
    /// </returns>
    public static bool operator <=(Mri left, Mri right) => left.Compare(right) <= 0;

    /// <summary>
    /// Indicates whether a specified <see langword="Mri"/> is greater than another specified <see langword="Mri"/>.
    /// </summary>
    /// <returns>
    /// true if the value of <paramref name="left"/> is greater than the value of <paramref name="right"/> otherwise, <see langword="false"/>.
    /// </returns>
    public static bool operator >(Mri left, Mri right) => left.Compare(right) > 0;

    /// <summary>
    /// Indicates whether a specified <see langword="Mri"/> is greater than or equal to another specified <see langword="Mri"/>.
    /// </summary>
    /// <returns>
    /// true if the value of <paramref name="left"/> is greater than or equal to the value of <paramref name="right"/> otherwise, <see langword="false"/>.
    /// </returns>
    public static bool operator >=(Mri left, Mri right) => left.Compare(right) >= 0;

    /// <summary>Compares this instance to a specified <see cref="Mri"/> object and indicates whether this instance precedes, follows, or appears in the same position in the sort order as the specified <see cref="Mri"/> object.</summary>
    /// <returns>
    /// A negative number if this instance precedes <paramref name="mri"/> or <paramref name="mri"/> is <see langword="null"/>, zero if they are equal, otherwise a positive number.
    /// </returns>
    public int Compare(Mri mri)
    {
        if (mri == null)
        {
            // This instance sorts before null. The null check uses the overloaded ==, which goes
            // through object.Equals and does not recurse.
            return -1;
        }
        return string.CompareOrdinal(this.m_normalizedValue, mri.m_normalizedValue);
    }

    /// <summary></summary>
    /// <returns></returns>
    public override int GetHashCode()
    {
        {
            return this.m_normalizedValue.GetHashCode();
        }
    }

    /// <summary>
    /// Returns a normalized string, not the same as the original value from which this <see cref="Mri"/> is generated (e.g. double escapes are fixed). Useful for debugging.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        return this.m_normalizedValue;
    }

    /// <summary>
    /// Returns an <see cref="Mri"/> without the any query and is of none historical origin (see <see cref="IsHistoricFile"/>).
    /// </summary>
    /// <returns></returns>
    public Mri WithoutQuery()
    {
        // Any query naming history_id is left in place, so a historical version is never turned
        // into the current one here. Both the empty-query case and the history case return this
        // instance.
        if (this.m_uri.Query.Length == 0 || this.m_uri.Query.Contains(HistoryIdParameter))
        {
            // Already no query OR history ID
            return this;
        }
        var stringBuilder = StringBuilderCache.GetOrCreate(16)
            .Append(this.m_uri.Scheme).Append(Uri.SchemeDelimiter)
            .Append(this.m_uri.Host);
        // Escaped segments are copied as stored, and the query is left out.
        foreach (string seg in this.EscapedSegmentNames)
        {
            stringBuilder.Append('/').Append(seg);
        }
        if (this.IsDirectory)
        {
            stringBuilder.Append('/');
        }
        return new Mri(StringBuilderCache.GetStringAndReturn(stringBuilder));
    }

    /// <summary>
    /// Returns an <see cref="Mri"/> without the presentation id if it is an "MRI with presentation id".
    /// </summary>
    /// <returns></returns>
    public Mri WithoutPresentationId()
    {
        if (this.m_presentationId == null)
        {
            return this;
        }
        var uriBuilder = new UriBuilder(this.m_uri);
        // UriBuilder.Query carries a leading '?', which is trimmed before splitting; the setter
        // adds it back.
        var parameters = uriBuilder.Query.TrimStart(StringConstants.QuestionMarkSeparator).Split(StringConstants.AmpersandSeparator);
        // Every "presentation=" entry is removed, and the other parameters keep their order.
        var qparams = parameters.Where(q => !q.StartsWith("presentation=", StringComparison.InvariantCulture));
        uriBuilder.Query = String.Join("&", qparams);
        return new Mri(uriBuilder.ToString());
    }

    /// <summary>Returns this mri as a string with up to one escaping of the path segments.</summary>
    /// <returns></returns>
    [SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", MessageId="unescaped")]
    public string ToUnescapedString()
    {
        var stringBuilder = StringBuilderCache.GetOrCreate(16)
            .Append(this.m_uri.Scheme).Append(Uri.SchemeDelimiter)
            .Append(this.m_uri.Host);
        foreach (string seg in this.UnescapeSegmentNames())
        {
            stringBuilder.Append('/').Append(seg);
        }
        if (this.IsDirectory)
        {
            stringBuilder.Append('/');
        }

        stringBuilder.Append(this.m_uri.Query);

        return StringBuilderCache.GetStringAndReturn(stringBuilder);
    }

    private string GetStringValueQueryParameter(string id)
    {
        var query = this.m_uri.Query?.ToString();
        if (query.IsNullOrEmpty())
        {
            return null;
        }

        // The leading '?' is skipped. Keys match case-sensitively and the first match wins.
        // Entries without '=' or with more than one '=' are skipped. The value is unescaped.
        foreach (var q in query.Substring(1).Split(StringConstants.AmpersandSeparator))
        {
            var qpv = q.Split(StringConstants.EqualSeparator);
            if (qpv.Length == 2 && qpv[0] == id)
            {
                return Uri.UnescapeDataString(qpv[1]);
            }
        }
        return null;
    }

    private Mri AddQueryParameter(string parameter, string value)
    {
        var originalValue = this.m_originalValue;
        var fragmentStart = originalValue.IndexOf('#');
        var fragmentOrEof = (fragmentStart < 0) ? originalValue.Length : fragmentStart;
        var questionMarkSep = originalValue.IndexOf('?', 0, fragmentOrEof) >= 0 ? '&' : '?';
        return new Mri(originalValue.Insert(fragmentOrEof, string.Concat(questionMarkSep.ToString(), parameter, "=", value)));
    }
    private static Guid? GetQueryParameter(string query, string id)
    {
        if (query.IsNullOrEmpty())
        {
            return null;
        }

        foreach (var q in query.Substring(1).Split(StringConstants.AmpersandSeparator))
        {
            var qpv = q.Split(StringConstants.EqualSeparator);
            if (qpv.Length == 2 && qpv[0] == id)
            {
                // A key that is present with a non-Guid value throws InvalidOperationException, so
                // construction fails rather than yielding null.
                if (Guid.TryParse(qpv[1], out var guid))
                {
                    return guid;
                }
                else
                {
                    throw new InvalidOperationException("Invalid format for presentation");
                }
            }
        }
        return null;
    }

    private T? GetEnumQueryParameter<T>(string id) where T : struct, Enum
    {
        var value = this.GetStringValueQueryParameter(id);
        if (value == null)
        {
            return null;
        }

        // Parsing ignores case, matching the lowercase names that AddAction writes. Unknown names
        // throw.
        if (Enum.TryParse(value, true, out T e))
        {
            return e;
        }

        throw new InvalidOperationException("Could not parse query parameter id:" + id + " value:" + value + " to type " + typeof(T).FullName);
    }

    private Version GetVersionQueryParameter()
    {
        var value = this.GetStringValueQueryParameter(MinimumAnalysisVersionParameter);
        if (value == null)
        {
            return null;
        }

        // An unparsable value throws, which makes the constructor fail.
        if (Version.TryParse(value, out var result))
        {
            return result;
        }

        throw new InvalidOperationException("Could not parse query parameter id:min_version value:" + value + " to type Version");
    }

    internal static string ParseHistoryId(string query)
    {
        if (string.IsNullOrEmpty(query))
        {
            return null;
        }

        var queryParameters = query.Substring(1).Split(StringConstants.AmpersandSeparator);

        // A history id is recognized only when it is the only query parameter. "?history_id=7"
        // yields "7", but "?history_id=7&chart=..." yields null. The key must match exactly. An
        // empty value also yields null, because empty entries are removed by the split.
        if (queryParameters.Length != 1)
        {
            return null;
        }

        var keyValuePair = queryParameters[0].Split(StringConstants.EqualSeparator, StringSplitOptions.RemoveEmptyEntries);

        if (keyValuePair.Length != 2)
        {
            return null;
        }

        if (keyValuePair[0] == HistoryIdParameter)
        {
            return Uri.UnescapeDataString(keyValuePair[1]);
        }

        return null;
    }

    private void ValidateAsPath(Uri uri, bool skipDriveLetter, out string historyId)
    {
        void CheckInvalidChars(string value)
        {
            int invIdx = value.IndexOfAny(InvalidFileNameChars);
            if (invIdx >= 0)
            {
                throw new UriFormatException(String.Format(CultureInfo.CurrentCulture, "Invalid character in path, '{0}'.", value[invIdx]));
            }
        }

        historyId = Mri.ParseHistoryId(uri.Query);

        var segNames = this.m_escapedSegmentNames;
        int idx = 0;
        // The drive segment is skipped only for file addresses, since ':' is not a valid file name
        // character.
        if (skipDriveLetter && segNames is { Length: >= 1 } && segNames[0] is { Length: 2 } && segNames[0][1] == ':')
        {
            idx++;
        }

        while (idx < segNames.Length)
        {
            // Each segment is checked after unescaping, so an escaped forbidden character is
            // rejected too.
            CheckInvalidChars(Uri.UnescapeDataString(segNames[idx]));
            idx++;
        }
    }

    private void Validate(Uri uri, bool validateAsPath, out bool isQuanovelLocal, out string historyId,
                        out Guid? presentationId, out Guid? chartId, out ActionEnum action, out Version version)
    {
        isQuanovelLocal = false;
        // Query values are parsed for every scheme before the scheme check. A malformed
        // presentation, chart, action or min_version therefore throws InvalidOperationException
        // first.
        presentationId = GetQueryParameter(uri.Query.ToString(), PresentationIdParameter);
        chartId = GetQueryParameter(uri.Query.ToString(), ChartIdParameter);
        action = this.GetEnumQueryParameter<ActionEnum>(ActionParameter) ?? ActionEnum.None;
        version = this.GetVersionQueryParameter();
        if (string.Equals(uri.Scheme, MriSchemeQuanovel, StringComparison.OrdinalIgnoreCase))
        {//quanovel scheme
            if (string.IsNullOrEmpty(uri.Host))
            {
                throw new ArgumentException("Host is required for quanovel schema.", nameof(uri));
            }

            // Any host beginning with "local", ignoring case, counts as local.
            isQuanovelLocal = uri.Host.StartsWith(QuanovelLocalPrefix, StringComparison.OrdinalIgnoreCase);
            // Local quanovel hosts are always checked as paths; remote ones are checked only when
            // validateAsPath is set. When the check is skipped, the history id stays null even if
            // the query carries one. Mris made by ExternalUrlToMri therefore never report a
            // history.
            if (isQuanovelLocal || validateAsPath)
            {
                this.ValidateAsPath(uri, false, out historyId); //Local path validation
            }
            else
            {
                historyId = null;
            }
        }
        else if (uri.IsFile)
        {
            this.ValidateAsPath(uri, true, out historyId);
        }
        else //Any other scheme than quanovel or file-scheme   
        {
            // http, https and every other scheme are rejected.
            throw new UriFormatException("Must be file or quanovel schema.");
        }
    }

    /// <summary>
    /// Validate a file or folder name
    /// </summary>
    /// <param name="name">to validate</param>
    /// <returns>null if valid or error message if invalid</returns>
    public static string ValidateName(string name)
    {
        // Returns an error message instead of throwing; null means the name passes. Only the first
        // invalid character is reported.
        if (string.IsNullOrWhiteSpace(name))
        {
            return "A name is required";
        }

        if (name.Length > 255)
        {
            return "The specified name is too long";
        }

        int idx = name.IndexOfAny(InvalidFileNameChars);
        if (idx > -1)
        {
            return name[idx].ToString() + " is not a valid character";
        }

        return null;

    }

    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "0")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "1")]
    int IComparable<Mri>.CompareTo(Mri other)
    {
        // Same null ordering as Compare.
        if (other == null)
        {
            return -1;
        }
        return Compare(other);
    }

    /// <summary>
    /// Returns the filename if <see cref="IsDirectory"/> is <see langword="false"/>, or the name of the directory if it is <see langword="true"/>.
    /// </summary>
    public string FileOrFolderName() => this.IsDirectory ? Uri.UnescapeDataString(this.m_escapedSegmentNames.LastOrDefault() ?? string.Empty) : this.FileNameWithoutExtension;

    /// <summary>
    /// Returns the parent path combined with the new name.
    /// </summary>
    /// <param name="newName"></param>
    /// <returns></returns>
    public Mri Rename(string newName)
        => this.ParentPath()?.Combine(newName + (this.IsDirectory ? "/" : null)) ?? throw new InvalidOperationException("Cannot rename root");

    /// <summary>
    /// </summary>
    /// <param name="segmentCount">Number of starting segment included.</param>
    /// <returns></returns>
    public Mri Take(int segmentCount)
    {
        if (m_escapedSegmentNames is [] || m_escapedSegmentNames is [{ Length: 2 }] && m_escapedSegmentNames[0][1] == ':')
        {
            return null;
        }

        var stringBuilder = StringBuilderCache.GetOrCreate(16).Append(this.Scheme).Append(Uri.SchemeDelimiter).Append(this.Host);

        for (int i = 0; i < segmentCount; i++)
        {
            stringBuilder.Append('/').Append(this.m_escapedSegmentNames[i]);
        }

        stringBuilder.Append('/');

        return new Mri(StringBuilderCache.GetStringAndReturn(stringBuilder));
    }

    /// <summary>
    /// A remote path that points to a object in the unknown remote database. For example the root folder, typical input is "quanovel://".
    /// </summary>
    public bool IsQuanovelRemoteRoot() => this.IsQuanovel && !this.IsQuanovelLocal && !this.IsId && this.m_escapedSegmentNames.Length <= 2;

    /// <summary>
    /// A local path that points to a object in the unknown local database. For example the root folder, typical input are: "quanovel://local", "quanovel://local/".
    /// </summary>
    public bool IsQuanovelLocalRoot() => this.IsQuanovelLocal && this.m_escapedSegmentNames.Length == 0;

    /// <summary></summary>
    public enum ActionEnum
    {
        /// <summary></summary>
        None,
        /// <summary></summary>
        Refresh
    }

}
