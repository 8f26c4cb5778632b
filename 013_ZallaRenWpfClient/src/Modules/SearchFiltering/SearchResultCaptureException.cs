/*
 * Holds an exception's type name and message inside a capture.
 */
namespace ZallaRen.WpfClient.Modules.SearchFiltering;

public sealed record SearchResultCaptureException(
	string Type,
	string Message);
