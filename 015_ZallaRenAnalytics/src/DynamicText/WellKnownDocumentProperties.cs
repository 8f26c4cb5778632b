/*
 * Names the built-in document properties and pairs each name with metadata: a display label, a
 * value type code, and a false flag.
 */
using System;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.DynamicText {

public static class WellKnownDocumentProperties {

	/// <summary>
	/// These constants double as the keys inside the matching metadata objects, so renaming one
	/// changes both.
	/// </summary>
	public const string DocumentSources = "DocumentSources";
	public const string DocumentSourceAbbreviations = "DocumentSourceAbbreviations";
	public const string DocumentDatabases = "DocumentDatabases";
	public const string DocumentLastDataRevision = "DocumentLastDataRevision";
	public const string Now = "Now";
	public const string DocumentName = "DocumentName";

	public static readonly DocumentPropertyMetadata DocumentSourcesMetadata
		= new DocumentPropertyMetadata(DocumentSources, "Document sources", TypeCode.String, false);

	public static readonly DocumentPropertyMetadata DocumentSourceAbbreviationsMetadata
		= new DocumentPropertyMetadata(DocumentSourceAbbreviations, "Document source abbreviations", TypeCode.String, false);

	public static readonly DocumentPropertyMetadata DocumentDatabasesMetadata
		= new DocumentPropertyMetadata(DocumentDatabases, "Document databases", TypeCode.String, false);

	/// <summary>
	/// This and Now are the two DateTime-typed properties; the rest are strings.
	/// </summary>
	public static readonly DocumentPropertyMetadata DocumentLastDataRevisionMetadata
		= new DocumentPropertyMetadata(DocumentLastDataRevision, "Document last data revision", TypeCode.DateTime, false);

	public static readonly DocumentPropertyMetadata NowMetadata
		= new DocumentPropertyMetadata(Now, "Now", TypeCode.DateTime, false);

	public static readonly DocumentPropertyMetadata DocumentNameMetadata
		= new DocumentPropertyMetadata(DocumentName, "Document name", TypeCode.String, false);
}
}
